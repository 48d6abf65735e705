/*
 * Moves a target object vertically to a marker's height as a short cutscene. UpOrDown picks the
 * direction and starts RaiseWater, which saves the target height, freezes magic objects and
 * enemies, optionally locks the player and shows borders, and shakes the camera. It then steps the
 * object until the positions cached by Update cross, and snaps it to the exact height. Log heights
 * are saved afterwards unless the move began within half a second of Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaiseObject : MonoBehaviour {
    public enum movingDirections { up, down, none }
    /// <summary>
    /// Set to up or down by UpOrDown and reset to none at the end of each move.
    /// </summary>
    [HideInInspector] public movingDirections myDirection;

    public GameObject objectToRaise;
    public Transform elevationPosition;
    /// <summary>
    /// SaveLogPositions reads indexes 0 to 6, so seven logs are required.
    /// </summary>
    [SerializeField] GameObject[] floatableLogs;
    [Space]
    public bool allowedToMove = true;
    public float movingSpeed = 3;
    /// <summary>
    /// True for the first 0.5 seconds after Start, through DontSaveLogAtStartDelay.
    /// </summary>
    bool activeDuringStartDontSaveLogs = true;
    bool triggered;
    /// <summary>
    /// When false, borders, player state changes, camera disabling and the shake are all skipped.
    /// </summary>
    [SerializeField] bool controlCameraAndPlayer = true;
    Vector2 objectToMovePos;
    Vector2 elevPos;

    void Start() {
        activeDuringStartDontSaveLogs = true;
        StartCoroutine(DontSaveLogAtStartDelay());
    }

    /// <summary>
    /// The movement loops compare these cached values rather than the transforms. elevPos takes the
    /// target's own x with the marker's y, so only height differs.
    /// </summary>
    void Update() {
        objectToMovePos = new Vector2(objectToRaise.transform.position.x, objectToRaise.transform.position.y);
        elevPos = new Vector2(objectToRaise.transform.position.x, elevationPosition.position.y);
    }

    public void UpOrDown() {
        // Exact float comparison: an object already at the marker height is left alone.
        if (objectToRaise.transform.position.y == elevationPosition.position.y) { return; } // If I am already on the height I want
        if (objectToRaise.transform.position.y > elevationPosition.position.y) { myDirection = movingDirections.down; }
        if (objectToRaise.transform.position.y < elevationPosition.position.y) { myDirection = movingDirections.up; }
        // A move already in progress has allowedToMove false, so the call does nothing.
        if (allowedToMove && myDirection != movingDirections.none) {
            StartCoroutine(RaiseWater());
        }
        else if (myDirection == movingDirections.none) {
            objectToRaise.transform.position = new Vector2(objectToRaise.transform.position.x, elevationPosition.transform.position.y);
            pl_Health.instance.waterIsMoving = false;
            if (controlCameraAndPlayer) { pl_States.instance.ChangeState(pl_States.ZoeStates.navigating); }
            myDirection = movingDirections.none;
            StopCoroutine(ShakeCamera());
            if (controlCameraAndPlayer) { CameraScript.instance.enabled = true; }
            allowedToMove = true;
            pl_AttackMagic.instance.UnFreezeMagicObjects();
        }
    }

    IEnumerator RaiseWater() {
        SaveManager.instance.dTwoWaterHeight = elevationPosition.transform.position.y;
        // Captured before the waits, so a move started during startup skips the log save even if
        // it ends later.
        bool startedDuringStart = activeDuringStartDontSaveLogs;
        allowedToMove = false;
        pl_AttackMagic.instance.FreezeMagicObjects();
        if (controlCameraAndPlayer) { CutsceneBorders.instance.ShowBorders(); }
        yield return new WaitForSeconds(0.1f);
        pl_Health.instance.waterIsMoving = true;
        if (controlCameraAndPlayer) { pl_Movement.instance.StopMovement(); pl_States.instance.ChangeState(pl_States.ZoeStates.dialog); }
        StartCoroutine(ShakeCamera());
        CameraScript.instance.FreezeAllEnemies(true);
        switch (myDirection) {
            case movingDirections.down:
                // A far-off start is jumped to 15 units from the target so the visible move stays
                // short. Example: camera at y 0, object at 40 and target at 5: since 40 exceeds
                // 15, the object jumps to 20.
                if (objectToRaise.transform.position.y > CameraScript.instance.transform.position.y + 15) {
                    objectToRaise.transform.position = new Vector2(objectToRaise.transform.position.x, elevPos.y + 15);
                }
                // Each frame steps movingSpeed units per second along this component's up axis,
                // not the moved object's.
                while (objectToMovePos.y > elevPos.y) {
                    objectToRaise.transform.position -= transform.up * movingSpeed * Time.deltaTime;
                    yield return null;
                }
                break;
            case movingDirections.up:
                if (objectToRaise.transform.position.y < CameraScript.instance.transform.position.y - 15) {
                    objectToRaise.transform.position = new Vector2(objectToRaise.transform.position.x, elevPos.y - 15);
                }
                while (objectToMovePos.y < elevPos.y) {
                    objectToRaise.transform.position += transform.up * movingSpeed * Time.deltaTime;
                    yield return null;
                }
                break;
        }
        if (controlCameraAndPlayer) { CutsceneBorders.instance.HideBorders(); }
        yield return new WaitForSeconds(0.5f);
        // After the 0.5 second pause the object snaps to the exact marker height, removing any
        // overshoot from the last step.
        objectToRaise.transform.position = new Vector2(objectToRaise.transform.position.x, elevationPosition.transform.position.y);
        pl_Health.instance.waterIsMoving = false;
        if (controlCameraAndPlayer) { pl_States.instance.ChangeState(pl_States.ZoeStates.navigating); }
        myDirection = movingDirections.none;
        StopCoroutine(ShakeCamera());
        CameraScript.instance.FreezeAllEnemies(false);
        if (controlCameraAndPlayer) { CameraScript.instance.enabled = true; }
        allowedToMove = true;
        pl_AttackMagic.instance.UnFreezeMagicObjects();
        // Logs are saved only for moves begun after the startup window.
        if (startedDuringStart == false) {
            SaveLogPositions();
        }
    }

    /// <summary>
    /// Writes the current heights of the seven logs into SaveManager's seven log fields, in array
    /// order.
    /// </summary>
    void SaveLogPositions() {
        var sm = SaveManager.instance;
        sm.dTwoLogHeight1 = floatableLogs[0].transform.position.y;
        sm.dTwoLogHeight2 = floatableLogs[1].transform.position.y;
        sm.dTwoLogHeight3 = floatableLogs[2].transform.position.y;
        sm.dTwoLogHeight4 = floatableLogs[3].transform.position.y;
        sm.dTwoLogHeight5 = floatableLogs[4].transform.position.y;
        sm.dTwoLogHeight6 = floatableLogs[5].transform.position.y;
        sm.dTwoLogHeight7 = floatableLogs[6].transform.position.y;
    }

    IEnumerator DontSaveLogAtStartDelay() {
        yield return new WaitForSeconds(0.5f);
        activeDuringStartDontSaveLogs = false;
    }

    /// <summary>
    /// Ten cycles of moving up 0.1, back to nextCamPos, down 0.1 and back again, with 0.1 second
    /// waits, about 3 seconds in all. Camera z is kept at -10, and CameraScript is disabled so it
    /// does not override the offsets.
    /// </summary>
    IEnumerator ShakeCamera() {
        if (controlCameraAndPlayer) {
            CameraScript.instance.enabled = false;
            var numberOfShakes = 10;
            for (int i = 0; i < numberOfShakes; i++) {
                float topHeight = 0.1f;
                Vector2 ranPos = new Vector2(CameraScript.instance.gameObject.transform.position.x, CameraScript.instance.gameObject.transform.position.y + topHeight);
                CameraScript.instance.gameObject.transform.position = new Vector3(ranPos.x, ranPos.y, -10);
                yield return new WaitForSeconds(0.1f);
                CameraScript.instance.gameObject.transform.position = new Vector3(CameraScript.instance.nextCamPos.x, CameraScript.instance.nextCamPos.y, -10);
                yield return new WaitForSeconds(0.1f);
                float botHeight = -0.1f;
                Vector2 ranPos2 = new Vector2(CameraScript.instance.gameObject.transform.position.x, CameraScript.instance.gameObject.transform.position.y + botHeight);
                CameraScript.instance.gameObject.transform.position = new Vector3(ranPos2.x, ranPos2.y, -10);
                yield return new WaitForSeconds(0.1f);
                CameraScript.instance.gameObject.transform.position = new Vector3(CameraScript.instance.nextCamPos.x, CameraScript.instance.nextCamPos.y, -10);
            }
        }
    }
}
