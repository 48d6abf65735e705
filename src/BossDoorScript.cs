/*
 * Drives a two-piece door that splits open when the player comes near and can later be slid shut
 * again. Update does work only in the awaitOpen state: once the player is within 8 units it
 * switches to open and starts OpenDoor. OpenDoor plays an eye sprite sequence, then slides the top
 * piece up and the bottom piece down until the top passes endPos, and sets awaitClose. CloseDoor
 * is public and reverses the slide, restores the recorded start positions and replays the eye
 * sequence more slowly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossDoorScript : MonoBehaviour {

    public enum DoorStates { awaitOpen, open, awaitClose, close }

    public DoorStates doorState;

    Vector2 startPos, endPos, myScreenPos, botPieceStartPos;

    public GameObject fullDoorPiece, topPiece, bottomPiece;
    GameObject playerGO;

    float distanceToPlayer;

    bool insideScreen;

    public SpriteRenderer eyeLeftSide, eyeRightSide;

    public Sprite[] leftEyes, rightEyes;

    [Header("Audio Files")]
    public AudioFiles openedAudio;
    public AudioFiles closedAudio;

	void Start () {
        playerGO = pl_States.instance.gameObject;
        startPos = topPiece.transform.position;
        botPieceStartPos = bottomPiece.transform.position;
        // endPos is 3 units above the top piece's start, and the coroutines compare only its y.
        // With a start y of 2, for example, the door counts as open once the top piece passes y 5.
        endPos = new Vector2(startPos.x, startPos.y + 3.0f);
        switch (doorState) {
            case DoorStates.awaitOpen:
                break;
            // A door set to awaitClose in the inspector starts with both pieces already 3 units
            // apart, which is about where OpenDoor leaves them.
            case DoorStates.awaitClose:
                topPiece.transform.position = new Vector2(endPos.x, endPos.y);
                bottomPiece.transform.position = new Vector2(endPos.x, bottomPiece.transform.position.y - 3.0f);
                break;
        }
    }
	
	void Update () {

		switch (doorState) {
            case DoorStates.awaitOpen:
                CheckIfInsideCamera();
                distanceToPlayer = Vector2.Distance(playerGO.transform.position, transform.position);
                if (distanceToPlayer < 8.0f) {
                    // Leaving awaitOpen before starting the coroutine keeps this branch from
                    // starting a second OpenDoor on the next frame.
                    doorState = DoorStates.open;
                    StartCoroutine(OpenDoor());
                }
                break;
            case DoorStates.open:
                break;
            case DoorStates.awaitClose:
                break;
            case DoorStates.close:
                break;
        }
	}

    void CheckIfInsideCamera() {
        myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
        float widthX = Screen.width;
        float heightY = Screen.height;
        if (myScreenPos.x < 0 || myScreenPos.x > widthX || myScreenPos.y < 0 || myScreenPos.y > heightY) {
            insideScreen = true;
        } else {
            insideScreen = false;
        }
    }

    public IEnumerator OpenDoor() {
        SoundEffectManager.instance.PlaySound(openedAudio, SettingsManager.instance.soundEffectVolume);
        // The bottom collider goes off first, so it stops blocking during the eye animation,
        // before any piece moves.
        bottomPiece.GetComponent<BoxCollider2D>().enabled = false;
        // Steps through leftEyes at 0.05 s per sprite; rightEyes is read with the same index, so
        // it needs at least as many sprites.
        for(int i = 0; i < leftEyes.Length; i++) {
            eyeLeftSide.sprite = leftEyes[i];
            eyeRightSide.sprite = rightEyes[i];
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(0.1f);
        while (true) {
            if (topPiece.transform.position.y > endPos.y) {
                topPiece.GetComponent<BoxCollider2D>().enabled = false;
                bottomPiece.GetComponent<BoxCollider2D>().enabled = false;
                doorState = DoorStates.awaitClose;
                break;
            }
            // Both pieces move 3 units per second along the door's up axis, so the 3-unit travel
            // takes about one second at a steady frame rate.
            topPiece.transform.position += transform.up * 3.0f * Time.deltaTime;
            bottomPiece.transform.position -= transform.up * 3.0f * Time.deltaTime;
            yield return null;
        }
    }

    public IEnumerator CloseDoor() {
        // Closing stops the music and turns the bottom collider back on at once, before either
        // piece starts moving.
        MusicManager.instance.StopMusic();
        SoundEffectManager.instance.PlaySound(closedAudio, SettingsManager.instance.soundEffectVolume);
        bottomPiece.GetComponent<BoxCollider2D>().enabled = true;
        while (true) {
            // The loop exits only after the top piece has dropped below its start, so it can
            // overshoot by one frame's step; both pieces are snapped back to their recorded starts
            // right after the loop.
            if (topPiece.transform.position.y < startPos.y) {
                doorState = DoorStates.close;
                topPiece.GetComponent<BoxCollider2D>().enabled = true;
                bottomPiece.GetComponent<BoxCollider2D>().enabled = true;
                break;
            }
            topPiece.transform.position -= transform.up * 3.0f * Time.deltaTime;
            bottomPiece.transform.position += transform.up * 3.0f * Time.deltaTime;
            yield return null;
        }
        topPiece.transform.position = startPos;
        bottomPiece.transform.position = botPieceStartPos;
        yield return new WaitForSeconds(0.1f);
        // The eye sequence replays in the same order as on opening, but at 0.1 s per sprite.
        for (int i = 0; i < leftEyes.Length; i++) {
            eyeLeftSide.sprite = leftEyes[i];
            eyeRightSide.sprite = rightEyes[i];
            yield return new WaitForSeconds(0.1f);
        }
    }
}
