/*
 * A plate the player stands at to steer a group of DirectionalBlocks together. When the player is
 * within 2 units and interacts, Update switches them to the dialog state, plants them at the plate
 * with the staff animation, starts a looping sound and switches the blocks' animators on. After a
 * 0.5 s delay, ManageBlocks reads the stick each frame. Only when every block is still or off
 * screen does it give every on-screen block the same Direction, which DirectionalBlock then
 * carries out. The cancel button reverses this, returning the player to navigating via DelayLeave.
 * TurnMeOff does the same and also blocks further use. The plate's sprite mirrors the first
 * block's direction.
 */
using UnityEngine;
using Rewired;

public class DirectionalPlatformsPlate : MonoBehaviour
{
    private Player rewiredPlayer;

    /// <summary>
    /// Action ids copied from InputManager and passed to the Rewired player's GetAxis and
    /// GetButtonDown.
    /// </summary>
    private int circleButtonInt;
    private int verticalInt;
    private int horizontalInt;

    private InputManager inputMng;

    public DirectionalBlock[] directionalBlocks;
    /// <summary>
    /// Recounted at the start of every ManageBlocks call.
    /// </summary>
    private int amountOfBlocksAreStill;

    /// <summary>
    /// Cleared only by TurnMeOff; nothing in this class sets it back.
    /// </summary>
    private bool allowedToUseMe = true;

    private pl_States plState;

    private GameObject playerGO;
    private float distance;
    /// <summary>
    /// Counts down every frame. Entering and ManageBlocks both require it below zero, and each
    /// enter, leave or TurnMeOff sets it to 0.5 s.
    /// </summary>
    private float inputDelay;

    private bool playerUsingMe;

    private Animator plAnim;

    private float screenWidth;
    private float screenHeight;

    public GameObject interactionPrompt;
    private GameObject myInteractionPrompt;
    private Vector2 interactionPos;

    [Space]
    public Sprite[] directionalSprites;
    public SpriteRenderer dirSprRen;
    [Space]
    public Transform guiNode;

    [Header("Audio Files")]
    public AudioFiles activationSoundEffect;
    public AudioFiles leaveSoundEffect;
    public AudioFiles activeLoopSoundEffect;

    private AudioSource activeSound;


    // Start is called before the first frame update
    void Start()
    {
        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;

        circleButtonInt = inputMng.bButton;
        verticalInt = inputMng.verticalInt;
        horizontalInt = inputMng.horizontalInt;


        plState = pl_States.instance;

        playerGO = plState.gameObject;

        screenWidth = Screen.width;
        screenHeight = Screen.height;


        // The prompt is spawned 2.3 units above the plate and parented to it; Update later moves
        // it above the player.
        Vector2 pos = new Vector2(transform.position.x, transform.position.y + 2.3f);

        if (interactionPrompt != null)
        {
            myInteractionPrompt = Instantiate(interactionPrompt, pos, Quaternion.identity);
            myInteractionPrompt.transform.parent = transform;
        }
    }



    // Update is called once per frame
    void Update()
    {
        float directionalVertical = rewiredPlayer.GetAxis(verticalInt);

        inputDelay -= Time.deltaTime;

        distance = Vector2.Distance(transform.position, playerGO.transform.position);
                
        if (distance < 2 && inputMng.TryToInteract() && !playerUsingMe && inputDelay < 0 && allowedToUseMe)
        {
            plState.state = pl_States.ZoeStates.dialog;
            playerUsingMe = true;

            // Looked up on first use only, which is why TurnMeOff checks it for null.
            if (plAnim == null)
            {
                plAnim = playerGO.GetComponent<Animator>();
            }

            plAnim.SetFloat("Movement", 0);
            plAnim.SetBool("StaffInGround", true);
            plAnim.Play("StaffInGround", -1, 0f);

            guiNode.transform.localPosition = Vector2.zero;

            // Snaps the player's x onto the plate, keeps their height, and resets their scale to
            // (1, 1).
            playerGO.transform.position = new Vector2(transform.position.x, playerGO.transform.position.y);
            playerGO.transform.localScale = new Vector2(1, 1);

            inputDelay = 0.5f;

            SoundEffectManager.instance.PlaySound(activationSoundEffect, SettingsManager.instance.soundEffectVolume);


            // Holds the loop source so leaving or TurnMeOff can stop it; a second loop is not
            // started while one is held.
            if (activeSound == null)
            {
                 activeSound = SoundEffectManager.instance.PlaySound(activeLoopSoundEffect, SettingsManager.instance.soundEffectVolume);
            }
         

            for (int i = 0; i < directionalBlocks.Length; i++)
            {
                directionalBlocks[i].ActivateDeactivateMe(true);
            }
        }

        // Steering begins only 0.5 s after entering, once inputDelay runs out.
        if (playerUsingMe && inputDelay < 0)
        {
            ManageBlocks();
        }

        // Runs every frame whether or not the plate is in use.
        ManageDirectionalSprites();


        if (myInteractionPrompt != null)
        {
            // Shown while the player is near, out of dialog and the plate is usable. The else
            // branch hides it when they walk away, when a dialog is open or while the plate is in
            // use.
            if (distance < 2 && pl_States.instance.state != pl_States.ZoeStates.dialog && allowedToUseMe)
            {
                interactionPos = new Vector2(playerGO.transform.position.x, playerGO.transform.position.y + 2.3f);

                myInteractionPrompt.transform.position = interactionPos;

                myInteractionPrompt.SetActive(true);
            }
            else if(distance > 2 || DialogGui.instance.inDialog || playerUsingMe)
            {
                myInteractionPrompt.SetActive(false);
            }           
        }
    }

    /// <summary>
    /// A block counts as still if its Direction is none or it lies outside the screen. Example:
    /// with three blocks and one still sliding on screen, the count is 2 against a length of 3, so
    /// stick input is ignored until that block stops. Off-screen blocks never block input and are
    /// never given a new Direction.
    /// </summary>
    void ManageBlocks()
    {
        float directionalVertical = rewiredPlayer.GetAxis(verticalInt);
        float directionalHorizontal = rewiredPlayer.GetAxis(horizontalInt);


        amountOfBlocksAreStill = 0;

        for (int i = 0; i < directionalBlocks.Length; i++)
        {
            Vector2 screenPos = Camera.main.WorldToScreenPoint(directionalBlocks[i].transform.position);

            if (directionalBlocks[i].Direction == DirectionalBlock.Directions.none || screenPos.x < 0 || screenPos.x > screenWidth || screenPos.y < 0 || screenPos.y > screenHeight)
            {
                amountOfBlocksAreStill++;
            }  
        }


        // The four checks are not exclusive and all compare against the count taken above.
        // Diagonal input past 0.1 on both axes therefore sets left or right first, and then up or
        // down overwrites it, so the vertical axis wins.
        if (directionalHorizontal > 0.1f && amountOfBlocksAreStill == directionalBlocks.Length)
        {
            for (int i = 0; i < directionalBlocks.Length; i++)
            {
                Vector2 screenPos = Camera.main.WorldToScreenPoint(directionalBlocks[i].transform.position);

                // Strict bounds here against the non-strict test above: a block exactly on a
                // screen edge counts as still but is not steered.
                if (screenPos.x > 0 && screenPos.x < screenWidth && screenPos.y > 0 && screenPos.y < screenHeight)
                {
                    directionalBlocks[i].Direction = DirectionalBlock.Directions.right;
                }
            }
        }

        if (directionalHorizontal < -0.1f && amountOfBlocksAreStill == directionalBlocks.Length)
        {
            for (int i = 0; i < directionalBlocks.Length; i++)
            {
                Vector2 screenPos = Camera.main.WorldToScreenPoint(directionalBlocks[i].transform.position);

                if (screenPos.x > 0 && screenPos.x < screenWidth && screenPos.y > 0 && screenPos.y < screenHeight)
                {
                    directionalBlocks[i].Direction = DirectionalBlock.Directions.left;
                }
            }
        }

        if (directionalVertical > 0.1f && amountOfBlocksAreStill == directionalBlocks.Length)
        {
            for (int i = 0; i < directionalBlocks.Length; i++)
            {
                Vector2 screenPos = Camera.main.WorldToScreenPoint(directionalBlocks[i].transform.position);

                if (screenPos.x > 0 && screenPos.x < screenWidth && screenPos.y > 0 && screenPos.y < screenHeight)
                {
                    directionalBlocks[i].Direction = DirectionalBlock.Directions.up;
                }
            }
        }

        if (directionalVertical < -0.1f && amountOfBlocksAreStill == directionalBlocks.Length)
        {
            for (int i = 0; i < directionalBlocks.Length; i++)
            {
                Vector2 screenPos = Camera.main.WorldToScreenPoint(directionalBlocks[i].transform.position);

                if (screenPos.x > 0 && screenPos.x < screenWidth && screenPos.y > 0 && screenPos.y < screenHeight)
                {
                    directionalBlocks[i].Direction = DirectionalBlock.Directions.down;
                }
            }
        }

        // Leaving restores the player animation and guiNode position, switches the blocks off,
        // plays the leave sound and stops the loop. The state change back to navigating is
        // deferred 0.1 s to DelayLeave.
        bool circleButton = rewiredPlayer.GetButtonDown(circleButtonInt);

        if (circleButton)
        {
            plState.StartTimedDisableInputAfterDialog(0.25f);
            playerUsingMe = false;
            guiNode.transform.localPosition = new Vector2(0, 360);
            plAnim.SetBool("StaffInGround", false);
            Invoke("DelayLeave", 0.1f);
            inputDelay = 0.5f;

            for (int i = 0; i < directionalBlocks.Length; i++)
            {
                directionalBlocks[i].ActivateDeactivateMe(false);
            }

            SoundEffectManager.instance.PlaySound(leaveSoundEffect, SettingsManager.instance.soundEffectVolume);

            if (activeSound != null)
            {
                activeSound.Stop();
                activeSound = null;
            }
        }
    }

    /// <summary>
    /// Changes the state only if it is still dialog, so any state set during the 0.1 s delay is
    /// left alone.
    /// </summary>
    void DelayLeave()
    {
        if(plState.state == pl_States.ZoeStates.dialog)
        {
            plState.state = pl_States.ZoeStates.navigating;
        }
        
    }

    /// <summary>
    /// Needs at least one block and five sprites. The sprite order is none, up, right, down, left,
    /// which differs from the enum's order.
    /// </summary>
    void ManageDirectionalSprites()
    {

        switch (directionalBlocks[0].Direction)
        {
            case DirectionalBlock.Directions.none:
                dirSprRen.sprite = directionalSprites[0];
                break;
            case DirectionalBlock.Directions.up:
                dirSprRen.sprite = directionalSprites[1];
                break;
            case DirectionalBlock.Directions.right:
                dirSprRen.sprite = directionalSprites[2];
                break;
            case DirectionalBlock.Directions.down:
                dirSprRen.sprite = directionalSprites[3];
                break;
            case DirectionalBlock.Directions.left:
                dirSprRen.sprite = directionalSprites[4];
                break;
        }
    }

    /// <summary>
    /// Permanently disables the plate: it hides the direction sprite, releases the player if they
    /// are in dialog, and switches the blocks and the loop off.
    /// </summary>
    public void TurnMeOff()
    {
        dirSprRen.gameObject.SetActive(false);
        playerUsingMe = false;
        guiNode.transform.localPosition = new Vector2(0, 360);
        if(plAnim != null)
        {
            plAnim.SetBool("StaffInGround", false);
        }

        // Fetched here when still null, as when this runs before Start.
        if(plState == null)
        {
            plState = pl_States.instance;
        }

        if (plState.state == pl_States.ZoeStates.dialog)
        {
            plState.state = pl_States.ZoeStates.navigating;

            if(SoundEffectManager.instance != null)
            {
                SoundEffectManager.instance.PlaySound(leaveSoundEffect, SettingsManager.instance.soundEffectVolume);
            }
        }

        allowedToUseMe = false;
        inputDelay = 0.5f;

        for (int i = 0; i < directionalBlocks.Length; i++)
        {
            directionalBlocks[i].ActivateDeactivateMe(false);
        }

        if (activeSound != null)
        {
            activeSound.Stop();
            activeSound = null;
        }
    }
}
