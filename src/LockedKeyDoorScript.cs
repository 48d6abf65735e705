/*
 * A key-locked door. Touching it from layer 11 while holding a key spends the key, saves the
 * door's puzzle id and starts a coroutine that slides the two leaves apart. On later loads, Start
 * finds that id already saved and deactivates the whole door.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LockedKeyDoorScript : MonoBehaviour
{
   
    private Vector2 endPos;
    private Vector2 startPos;
    public GameObject[] horizontalDoors;
    private bool opened;
    public GameObject lockAnimation;
    public GameObject lockObject;
    [Space]
    public int puzzleId;

    [Header("Audio Files")]
    public AudioFiles openDoorAudio;
    void Start()
    {
        startPos = transform.position;
        // The slide ends 3.5 units above the door's own position at Start, not above a leaf's
        // position.
        endPos = new Vector2(startPos.x, startPos.y + 3.5f);

        if (SaveManager.instance.savedPuzzleVariables.Contains(puzzleId))
        {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// After a one-second pause, each frame moves leaf 0 up and leaf 1 down at 3 units per second
    /// until leaf 0 passes endPos.y. A leaf that starts level with the door takes about 1.17
    /// seconds. horizontalDoors needs at least two entries.
    /// </summary>
    public IEnumerator OpenDoor()
    {
        SoundEffectManager.instance.PlaySound(openDoorAudio, SettingsManager.instance.soundEffectVolume);
        Instantiate(lockAnimation, transform.position, Quaternion.identity);
        lockObject.SetActive(false);
      
        yield return new WaitForSeconds(1f);
        while(true)
        {
            if(horizontalDoors[0].transform.position.y > endPos.y)
            {
                GetComponent<BoxCollider2D>().enabled = false;
                horizontalDoors[0].SetActive(false);
                horizontalDoors[1].SetActive(false);
                break;
            }
            horizontalDoors[0].transform.position += transform.up * 3 * Time.deltaTime;
            horizontalDoors[1].transform.position -= transform.up * 3 * Time.deltaTime;
            yield return null;
        }

       
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.layer == 11 && InventoryManager.instance.keys > 0)
        {
            // The collider stays enabled until the slide ends, so without this flag a second touch
            // during the animation would spend another key.
            if(!opened)
            {
                InventoryManager.instance.keys--;
                SaveManager.instance.keys = InventoryManager.instance.keys;
                StartCoroutine(OpenDoor());
                InfoPopup.instance.ShowMessage("InfoPopup_KeyUse", 2f, 2);
                SaveManager.instance.savedPuzzleVariables.Add(puzzleId);
                opened = true;
                PauseManager.instance.CollectibleAchievementCheck();
            }
        }
    }

}
