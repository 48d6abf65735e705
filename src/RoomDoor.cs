/*
 * A door that moves the player to a paired spawnDoor in the same scene. The player presses
 * interact within one unit, the screen fades out, and the player and camera are moved to the
 * paired door and camera position. The screen then fades back in. Scene-change doors skip the move
 * and rely on eventOnUse. The door also keeps a static copy of its animation prefab as the visible
 * closed door and swaps it out while the door is in use.
 */
using Rewired;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(BoxCollider2D))]
public class RoomDoor : MonoBehaviour
{
    private Rewired.Player rewiredPlayer;
    private int verticalInt;

    private InputManager inputMng;
    private float distance;
    private float inputDelay;
    private GameObject playerGO;
    public RoomDoor spawnDoor;
    private ScrollCamRoom myRoom;
    public bool canBeUsed = true;
    public GameObject doorAnimation;
    private GameObject fakeDoor;
    public GameObject interactionPrompt;
    public GameObject myInteractionPrompt;
    private Vector2 interactionPos;
    public GameObject parallaxObject;
    public enum Locations
    {
        hide,
        show
    }
    public Locations backgroundState;

    public Vector3 newCamPos;
    public EventBase eventOnUse;

    [SerializeField] private bool sceneChangeDoor;

    [Header("Audio Files")]
    public AudioFiles enterDoorSfx;
    private Transform topLevelNode;
    private List <Transform> levelGO = new List <Transform>();
    [Space]
    public Color roomColor;
    void Start()
    {
        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        verticalInt = inputMng.verticalInt;
        playerGO = pl_States.instance.gameObject;
        GetComponent<BoxCollider2D>().isTrigger = true;
        // Layer 2 is Unity's built-in Ignore Raycast layer.
        gameObject.layer = 2;
        Vector2 pos = new Vector2(transform.position.x, transform.position.y + 2.3f);

        if(interactionPrompt!=null)
        {
            myInteractionPrompt = Instantiate(interactionPrompt, pos, Quaternion.identity);
            myInteractionPrompt.transform.parent = transform;
        }
     

        if(doorAnimation !=null)
        {
            GameObject inst = Instantiate(doorAnimation, transform.position, Quaternion.identity);
            fakeDoor = inst;
            // The copy has its animation disabled, so it stays a still picture of the door. In the
            // scenes named Garden or Village it is sorted further back.
            fakeDoor.GetComponent<OneClipSpriteAnimationScript>().enabled = false;
            fakeDoor.GetComponent<SpriteRenderer>().sortingOrder = -2;

            string sceneName = SceneManager.GetActiveScene().name;

            if (sceneName == "Garden" || sceneName == "Village")
            {
                fakeDoor.GetComponent<SpriteRenderer>().sortingOrder = -10;
            }

        }
           

    }
    void Update()
    {
        
        distance = Vector2.Distance(transform.position, playerGO.transform.position);
        // inputDelay counts down every frame. EnterDoor and ReceivePlayer set it to one second, so
        // one press cannot trigger the same door again, or the door the player arrives at.
        inputDelay -= Time.deltaTime;
        if(inputMng.TryToInteract() && distance < 1f && inputDelay <0f && canBeUsed)
        {
           
                // The coroutine is started by its string name, so renaming EnterDoor breaks this
                // call without a compile error.
                StartCoroutine("EnterDoor", 0.7f);
           
        }
        if(myInteractionPrompt != null)
        {
            // The prompt follows the player's position, not the door's. At a distance of exactly 1
            // neither branch runs, so the prompt keeps its last state.
            if (distance < 1f && pl_States.instance.state != pl_States.ZoeStates.dialog&&pl_States.instance.state != pl_States.ZoeStates.menu)
            {
                interactionPos = new Vector2(playerGO.transform.position.x, playerGO.transform.position.y+2.3f);
                myInteractionPrompt.transform.position = interactionPos;
                myInteractionPrompt.SetActive(true);

            }
            else if(distance > 1f || DialogGui.instance.inDialog)
            {
                myInteractionPrompt.SetActive(false);
            }
        }
    }
    
    private IEnumerator EnterDoor(float waitTime)
    {
        if (InventoryManager.instance.ring == 1
            || InventoryManager.instance.medallion == 1
            || InventoryManager.instance.necklace == 1
            || InventoryManager.instance.slowdown == 1)
        {
            // Owning any one of the four items refills an uncharged magic circle before the
            // transition.
            if(!pl_MagicCircle.instance.recharged)
            {
                pl_MagicCircle.instance.InstantRecharge(false);
            }

        }

        // The dialog state blocks normal control during the fade. Only the same-scene branch below
        // sets it back to navigating.
        pl_States.instance.state = pl_States.ZoeStates.dialog;
        inputDelay = 1f;
        PauseManager.instance.ignorePauseTimer = 1.5f;
        playerGO.GetComponent<Animator>().SetBool("EnterDoor", true);
        CameraScript.instance.ResetSpells();
        StartCoroutine(FadeManager.instance.FadeToBlack());
         
        if(doorAnimation != null)
        {
            fakeDoor.GetComponent<SpriteRenderer>().enabled = false;

        }
        
        if (doorAnimation != null)
        {
            Instantiate(doorAnimation, transform.position, Quaternion.identity);
           
        }

        if (enterDoorSfx != null)
        {
            SoundEffectManager.instance.PlaySound(enterDoorSfx, SettingsManager.instance.soundEffectVolume);
        }


        yield return new WaitForSeconds(waitTime);

        if(!sceneChangeDoor)
        {
            // The destination door's backgroundState decides whether this door's parallaxObject is
            // shown.
            switch (spawnDoor.backgroundState)
            {
                case Locations.hide:
                    if (parallaxObject != null)
                    {
                        parallaxObject.SetActive(false);

                    }

                    break;
                case Locations.show:
                    if (parallaxObject != null)
                    {
                        parallaxObject.SetActive(true);

                    }

                    break;
            }

            // ReceivePlayer must run before the teleport so the arrival door ignores input for one
            // second.
            spawnDoor.ReceivePlayer();
            playerGO.transform.position = spawnDoor.transform.position;
           
            CameraScript.instance.InstantlyMoveCamera(newCamPos.x, newCamPos.y);
            yield return new WaitForSeconds(0.1f);
            playerGO.GetComponent<Animator>().SetBool("EnterDoor", false);
            StartCoroutine(FadeManager.instance.FadeToClear());

            if(doorAnimation != null)
            {
                fakeDoor.GetComponent<SpriteRenderer>().enabled = true;

            }
            pl_States.instance.state = pl_States.ZoeStates.navigating;

            CameraScript.instance.ResetObjectsDuringSwipe();
        }




        // This runs for both kinds of door. On a scene-change door it is the only step after the
        // fade, and the player is left in the dialog state.
        if(eventOnUse!=null)
        {
            eventOnUse.Trigger();
        }
    }
    public void ReceivePlayer()
    {
        inputDelay = 1f;

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The first ScrollCamRoom this door overlaps is stored as its room. The collider is then
        // disabled, so later touches are not checked.
        if(myRoom == null)
        {
            if (collision.gameObject.GetComponent<ScrollCamRoom>() != null)
            {
                myRoom = collision.gameObject.GetComponent<ScrollCamRoom>();
                GetComponent<BoxCollider2D>().enabled = false;
            }
        }

    }

    /// <summary>
    /// Draws the door as a magenta box the size of its scale. It also draws two outlines at
    /// newCamPos in roomColor, 40 by 22 and 39 by 21.
    /// </summary>
    private void OnDrawGizmos()
    {
        Color newColor = Color.magenta;
        newColor.a = 0.8f;


        Gizmos.color = newColor;
        Vector3 selfSize = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
        Gizmos.DrawCube(transform.position, selfSize);


        Gizmos.color = roomColor;
        Vector3 newRoomSize = new Vector3(40f, 22, 0);
        Gizmos.DrawWireCube(newCamPos, newRoomSize);

        Vector3 actualRoomSize = new Vector3(39f, 21, 0);
        Gizmos.DrawWireCube(newCamPos, actualRoomSize);

    }
}
