/*
 * Runs a talking, wandering NPC. When the player is close, grounded and above a height line, an
 * interact press starts a conversation through the shared DialogGui singleton. Update then steps
 * through the entries of the current dialog file and handles a yes/no question, and a coroutine
 * returns movement control to the player afterwards. While the player is in a free-moving state,
 * the NPC wanders between its stop points. Start caches the player, input and GUI singletons, so
 * it must run before any Update or StartDialog call. The pl_States state, the pl_Movement enabled
 * flag and DialogGui.objectInDialog are shared with other objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class NpcScript : MonoBehaviour
{
    /// <summary>
    /// Conversations are played in list order, one file per finished conversation. After the last
    /// file, dialogFile stays on the last one, so it repeats. With an empty list, dialogFile keeps
    /// whatever the inspector assigned.
    /// </summary>
    public List<DialogFiles> dialogFiles = new List<DialogFiles>();
    /// <summary>
    /// Position in dialogFiles; it is only ever incremented, never reset in this class.
    /// </summary>
    int currentDialogIndex = 0;
    public DialogFiles dialogFile; //displayed dialog-file

    DialogGui dialogGui;
    pl_Movement plMove;
    GameObject playerGo;
    InputManager inputMng;
    Player rewiredPlayer;
    /// <summary>
    /// Rewired axis and button ids, copied from InputManager in Start.
    /// </summary>
    int verticalInt;
    int dialogNextButton;
    /// <summary>
    /// inputDelay counts down while a question is shown, so a confirm press only counts after 0.1
    /// s.
    /// </summary>
    float distance, inputDelay = 0.1f;

    /// <summary>
    /// Entry within dialogFile; Update advances it only while dialogGui.inDialog is false.
    /// </summary>
    public int dialogIndex = 0;
    /// <summary>
    /// While true, the normal advance branch in Update is blocked and the yes/no handling runs
    /// instead.
    /// </summary>
    public bool answeringQuestion;
    /// <summary>
    /// 0 selects the yes answer and 1 the no answer; it decides which answer event fires.
    /// </summary>
    int questionIndex = 0;

    public GameObject interactionPrompt;
    public GameObject myInteractionPrompt;
    /// <summary>
    /// Height in world units above the NPC at which the prompt is spawned.
    /// </summary>
    [SerializeField] private float interactionPromptOffsetY = 2.3f;
    public Vector2 dialogPositionOnScreen;

    [Header("Movement")]
    public float playerHeightPosition;
    /// <summary>
    /// Swaps the side the player is placed on and which way the player faces after arriving.
    /// </summary>
    public bool invertPlayerPosition;
    [SerializeField] private bool makePlayerLookAtNpc;
    /// <summary>
    /// Wandering needs at least two stop points; with fewer, WalkAround is never called.
    /// </summary>
    public Transform[] stopPoints;
    public Animator anim;
    /// <summary>
    /// Recorded in Start; MoveNpc walks back to startPos and restores startScale.
    /// </summary>
    public Vector2 startPos, startScale;
    /// <summary>
    /// Random wait between 1.1 and 3.2 s before picking the next stop point.
    /// </summary>
    float nextPositionDelay;
    float nextPositionTimer;
    float positionDistance;
    public float walkSpeed = 4;
    Transform goalPoint;
    /// <summary>
    /// Uses the x of the chosen stop point but keeps the NPC's own y, so walking stays horizontal.
    /// </summary>
    public Vector2 endPos;
    Vector2 playerPlacement;
    /// <summary>
    /// If this is left empty, Start creates a separate GameObject 5 units beside the NPC.
    /// </summary>
    public Transform playerPlacementPosition;
    bool walkRight;

    /// <summary>
    /// Passed to StartDialog by Update; if true, the NPC also walks back to startPos when talking
    /// starts.
    /// </summary>
    public bool adjustNpcPositionAtStart = true;

    enum States { idle, walk, }
    States npcState;
    /// <summary>
    /// Kept so StopMovePlayer can cancel the walk-in.
    /// </summary>
    Coroutine movePlayerCoroutine;

    /// <summary>
    /// Chooses whether DelayPlayerMovementBack sets the player state before or after its wait. It
    /// is cleared after every use.
    /// </summary>
    public bool delayPlayerStateAfterDialog;

    //Event stuff
    [Header("Events")]
    [SerializeField] EventBase eventDuringDialouge;
    public EventBase eventAfterDialog; //the event that triggers after usercontrols are given back
    public EventBase eventOnYesAnswer; //the event that triggers when user choose yes
    public EventBase eventOnNoAnswer; //the event that triggers when user choose no

    [SerializeField] AudioFiles [] audioFiles;
    bool lastFramePlayerPressedUp = false;
    
    /// <summary>
    /// Public but hidden, so other objects can set it. When true, the dialog ends in eventState
    /// instead of navigating.
    /// </summary>
    [HideInInspector] public bool changePlayerStateToEventAfterDialouge;
    //END event stuff

    void Start()
    {
        // Cleared so a serialized value cannot carry over into the first conversation.
        changePlayerStateToEventAfterDialouge = false;  
        // These singletons must already exist; they are cached once and not looked up again.
        dialogGui = DialogGui.instance;
        plMove = pl_Movement.instance;
        playerGo = plMove.gameObject;
        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        verticalInt = inputMng.verticalInt;
        dialogNextButton = inputMng.aButton;
        GetComponent<SpriteRenderer>().sortingOrder = -2; //Testar att fixa sorting i nämnd ordning

        if (GetComponent<Animator>() != null)
        {
            anim = GetComponent<Animator>();
        }

        // The first wander pause is randomized here, since SetIdleState has not run yet.
        nextPositionDelay = Random.Range(1.1f, 3.2f);
        startPos = transform.position;
        startScale = transform.localScale;

        Vector2 promptPositon = new Vector2(transform.position.x, transform.position.y + interactionPromptOffsetY);

        if (interactionPrompt != null)
        {
            // The prompt is parented to the NPC so it follows it while wandering.
            myInteractionPrompt = Instantiate(interactionPrompt, promptPositon, Quaternion.identity);
            myInteractionPrompt.transform.parent = transform;
        }

        // This runs before any dialog, so the player target exists when StartDialog first moves
        // the player.
        PlacePlayerInfrontOfNpc();

        // Only the first file is selected; later files are picked as conversations finish.
        if(dialogFiles.Count > 0)  //Betyder vi har filer i listan
        {
            dialogFile = dialogFiles[0]; //Sätt den första i listen som aktiv
        }
    }

    void Update()
    {
        // Recomputed every frame, and used by both the interaction check and the prompt.
        distance = Vector2.Distance(transform.position, playerGo.transform.position);

        Vector2 npcPos = transform.position;
        Vector2 plPos = playerGo.transform.position;
        // Read from the vertical axis: above 0.5 selects yes, below -0.5 selects no.
        float inputHor = rewiredPlayer.GetAxis(verticalInt);

        //Starta en dialog
        if (inputMng.TryToInteract() 
            && distance < 3.5f 
            && npcPos.y - playerHeightPosition < plPos.y 
            && pl_Movement.instance.grounded)
        {
            StartDialog(adjustNpcPositionAtStart);
        }

        // The show and hide conditions are not exact opposites. At a distance of exactly 3.5, with
        // everything else allowing it, neither branch runs and the prompt keeps its last state.
        if (myInteractionPrompt != null)
        {
            if (distance < 3.5f 
                && !DialogGui.instance.inDialog 
                && pl_States.instance.state != pl_States.ZoeStates.dialog
                && pl_States.instance.state != pl_States.ZoeStates.eventState
                && npcPos.y - playerHeightPosition < plPos.y 
                && pl_Movement.instance.grounded)
            {
                myInteractionPrompt.SetActive(true);
            }
            else if(distance > 3.5f 
                || npcPos.y - playerHeightPosition >= plPos.y 
                || DialogGui.instance.inDialog
                || pl_States.instance.state == pl_States.ZoeStates.eventState
                || pl_States.instance.state == pl_States.ZoeStates.dialog
                || !pl_Movement.instance.grounded)
            {
                myInteractionPrompt.SetActive(false);
            }
        }

        // Read once so that both the advance branch and the answer branch see the same press.
        bool dialogNext = rewiredPlayer.GetButtonDown(dialogNextButton);
        
        // Only the NPC registered as objectInDialog reacts. While answering or while the GUI is
        // scaling, presses are ignored here.
        if (dialogGui.objectInDialog == this.gameObject
            && dialogNext
            && pl_States.instance.state == pl_States.ZoeStates.dialog
            && !answeringQuestion && !dialogGui.scaling)
        {
            // When inDialog is true, the press does not move the index, and WriteText is called
            // again with the same entry.
            if (!dialogGui.inDialog) //Increase the index if a dialog is not running
            {
                dialogIndex++;
            }
            
            // Example: a file with 3 entries writes indices 0, 1 and 2, and the next press makes 3
            // equal Count. If the file ends with a question, nothing happens in this branch;
            // answering starts once BringUpTheQuestions sets answeringQuestion.
            if (dialogIndex == dialogFile.dialogs.Count) //at end of a certaint dialog file
            {
                if (!dialogFile.endWithQuestion)
                {
                    dialogGui.EndDialog();
                    currentDialogIndex++;

                    if (dialogFiles.Count > 0 && currentDialogIndex <= dialogFiles.Count - 1)
                    {
                        dialogFile = dialogFiles[currentDialogIndex];
                    }

                    //detta startar coroutinen med en liten delay
                    StartCoroutine("DelayPlayerMovementBack", 0.05f);
                    // Fires at once, before the coroutine's wait has finished.
                    TriggerEventAfter();
                }
            }
            else
            {
                dialogGui.WriteText(dialogFile, dialogIndex, this);
            }
        }
        
        if (answeringQuestion)
        {
            // Decreases every frame, and only while a question is shown.
            inputDelay -= Time.deltaTime;
            // ManageQuestion is called every frame the stick is held. The navigation sound plays
            // only when the selection actually changes.
            if (inputHor > 0.5f)
            {
                if(questionIndex != 0)
                {
                    SoundEffectManager.instance.PlaySound(SettingsManager.instance.navigationAudio, SettingsManager.instance.soundEffectVolume);
                }      
                
                questionIndex = 0;
                dialogGui.ManageQuestion(questionIndex);
            }
            if (inputHor < -0.5f)
            {
                if(questionIndex != 1)
                {
                    SoundEffectManager.instance.PlaySound(SettingsManager.instance.navigationAudio, SettingsManager.instance.soundEffectVolume);
                }
                
                questionIndex = 1;
                dialogGui.ManageQuestion(questionIndex);
            }
            // Confirming ends the dialog the same way as a file without a question, then fires the
            // chosen answer's event.
            if (dialogNext && inputDelay < 0f)
            {
                dialogGui.EndDialog();
                currentDialogIndex++;
                if (dialogFiles.Count > 0 && currentDialogIndex <= dialogFiles.Count - 1)
                {
                    dialogFile = dialogFiles[currentDialogIndex];
                }

                StartCoroutine("DelayPlayerMovementBack", 0.05f);

                // The confirm sound plays only if the chosen answer has an event assigned.
                if (questionIndex == 0 && eventOnYesAnswer != null)
                {
                    eventOnYesAnswer.Trigger();
                    SoundEffectManager.instance.PlaySound(SettingsManager.instance.confirmAudio, SettingsManager.instance.soundEffectVolume);
                }
                if (questionIndex == 1 && eventOnNoAnswer != null)
                {
                    eventOnNoAnswer.Trigger();
                    SoundEffectManager.instance.PlaySound(SettingsManager.instance.confirmAudio, SettingsManager.instance.soundEffectVolume);
                }
                // Cleared last, so the answer branch does not run again on later frames.
                answeringQuestion = false;
            }
        }

        // Wandering only happens in these player states, so the NPC stands still during dialogs
        // and events.
        if (pl_States.instance.state == pl_States.ZoeStates.navigating 
            || pl_States.instance.state == pl_States.ZoeStates.climbing 
            || pl_States.instance.state == pl_States.ZoeStates.circleMagic 
            || pl_States.instance.state == pl_States.ZoeStates.usingStaff
            || pl_States.instance.state == pl_States.ZoeStates.usingMagic)
        {
            if (stopPoints.Length > 1)
            {
                WalkAround();
            }
        }            
    }

    public void BringUpTheQuestions()
    {
        // Restarts the confirm delay. questionIndex is not reset here, so the selection set by
        // StartDialog (yes) is preselected.
        inputDelay = 0.1f;
        answeringQuestion = true;
        dialogGui.ManageQuestion(questionIndex);
    }

    /// <summary>
    /// Order matters: the player state becomes dialog and the first entry is written before any
    /// walking starts. Update's advance branch depends on that state.
    /// </summary>
    public void StartDialog(bool adjustPlayerPos)
    {
        //Trigger event in the middle of the conversation
        if(eventDuringDialouge != null)
        {
            Debug.Log("Starting during dialouge-event");
            // Fires before the player state changes and before any text is shown.
            eventDuringDialouge.Trigger();
        }
        
        answeringQuestion = false;
        pl_States.instance.ChangeState(pl_States.ZoeStates.dialog);
        dialogIndex = 0;
        questionIndex = 0;
        dialogGui.parentNode.GetComponent<RectTransform>().localPosition = dialogPositionOnScreen;
        // Must run before MoveNpc, because it reads the NPC's current scale, which MoveNpc then
        // changes.
        TellGuiWherePlayerIs();
        dialogGui.WriteText(dialogFile, dialogIndex, this);
        dialogGui.objectInDialog = this.gameObject;

        // With adjustment, both the player and the NPC walk. Without it, only the player walks,
        // and only if a placement target exists.
        if (adjustPlayerPos)
        {
            movePlayerCoroutine = StartCoroutine(MovePlayer());
            StartCoroutine(MoveNpc());
        }
        else if (playerPlacementPosition != null)
        {
            movePlayerCoroutine = StartCoroutine(MovePlayer());
        }
        
        // After 0.01 s, SetIdleState resets the wander timer, so wandering resumes with a fresh
        // pause after the dialog.
        StartCoroutine("Delay", 0.01f);
    }

    IEnumerator Delay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        SetIdleState();
    }

    void TriggerEventAfter()
    {
        if (eventAfterDialog != null)
        {
            Debug.Log("Trigger after dialog");
            eventAfterDialog.Trigger();
        }
    }

    /// <summary>
    /// Each call draws a new pause of 1.1 to 3.2 s and restarts the timer from zero.
    /// </summary>
    void SetIdleState()
    {
        npcState = States.idle;
        nextPositionTimer = 0;
        nextPositionDelay = Random.Range(1.1f, 3.2f);
        if (anim != null)
        {
            anim.SetTrigger("TriggerIdle");
        }
    }

    /// <summary>
    /// Two-state machine driven once per frame from Update. The idle state waits and then picks a
    /// target; the walk state moves until the target is reached.
    /// </summary>
    void WalkAround()
    {
        switch (npcState)
        {
            case (States.idle):
                //Idle code
                if (anim != null)
                {
                    // The trigger is set every idle frame, not just once on entering the state.
                    anim.SetTrigger("TriggerIdle");
                }
 
                nextPositionTimer += Time.deltaTime;

                if (nextPositionTimer > nextPositionDelay)
                {
                    
                    // The integer Random.Range excludes its upper bound, so any stop point can be
                    // chosen. If the pick is within 0.4 units, the timer stays over the delay and
                    // a new pick is tried next frame.
                    int randInt = Random.Range(0, stopPoints.Length);
                    goalPoint = stopPoints[randInt];
                    endPos = new Vector2(goalPoint.transform.position.x, transform.position.y);
                    float randDis = Vector2.Distance(transform.position, endPos);

                    if (randDis > 0.4f)
                    {
                        npcState = States.walk;
                        if (anim != null)
                        {
                            anim.SetTrigger("TriggerWalk");
                        }

                        CheckDirection();
                    }
                }

                break;

            case (States.walk):
                //Walk code
                if (anim != null)
                {
                    anim.SetTrigger("TriggerWalk");
                }

                if (walkRight)
                {
                    // Scale flipping does not turn transform.right, so the direction sign must
                    // come from walkRight.
                    transform.position += transform.right * walkSpeed * Time.deltaTime;
                }
                else
                {
                    transform.position -= transform.right * walkSpeed * Time.deltaTime;
                }

                // endPos shares the NPC's y, so this is a horizontal distance. At walkSpeed 4 and
                // 60 fps, a step is about 0.067 units, well inside the 0.3 stop radius.
                positionDistance = Vector2.Distance(transform.position, endPos);
                if (positionDistance < 0.3f)
                {
                    SetIdleState();
                }

                break;
        }
    }

    /// <summary>
    /// Faces the NPC by setting its x scale to plus or minus 1. An equal x counts as walking left.
    /// </summary>
    void CheckDirection()
    {
        if (endPos.x > transform.position.x)
        {
            transform.localScale = new Vector2(1, 1);
            walkRight = true;
        }
        else
        {
            transform.localScale = new Vector2(-1, 1);
            walkRight = false;
        }
    }

    void PlacePlayerInfrontOfNpc()
    {
        //Place playerPlacementPosition in front of Npc, 5 units in x-axis from transform position. Method is being initiated in start
        if (playerPlacementPosition == null)
        {
            SetPlayerPlacementPositionToInFrontOfNPC();
        }
    }

    /// <summary>
    /// A scale x of exactly -1 puts the target 5 units to the left, otherwise 5 to the right;
    /// invertPlayerPosition swaps the side. Example: an NPC at x 10 with scale 1 gives x 15, or 5
    /// if inverted. Every call creates a new, unparented GameObject.
    /// </summary>
    public void SetPlayerPlacementPositionToInFrontOfNPC()
    {
        if (transform.localScale.x == -1)
        {
            playerPlacement = new Vector2(transform.position.x - 5, transform.position.y);

            if (invertPlayerPosition)
            {
                playerPlacement = new Vector2(transform.position.x + 5, transform.position.y);
            }
        }
        else
        {
            playerPlacement = new Vector2(transform.position.x + 5, transform.position.y);

            if (invertPlayerPosition)
            {
                playerPlacement = new Vector2(transform.position.x - 5, transform.position.y);
            }
        }
        
        GameObject playerPosObj = new GameObject();
        playerPosObj.name = this.gameObject.name + " playerPosition";
        playerPlacementPosition = playerPosObj.transform;
        playerPlacementPosition.position = playerPlacement;
    }

    /// <summary>
    /// An x scale of exactly -1 reports the player as being on the left.
    /// </summary>
    void TellGuiWherePlayerIs()
    {
        //Let dialog gui know if player is to the right or left of Npc
        if (transform.localScale.x == -1)
        {
            dialogGui.playerToTheRight = false;
        }
        else
        {
            dialogGui.playerToTheRight = true;
        }
    }

    public void StopMovePlayer()
    {
        if(movePlayerCoroutine != null)
        {
            StopCoroutine(movePlayerCoroutine);
        }
    }

    /// <summary>
    /// Picks the walking direction from the target's x relative to the player. It disables
    /// pl_Movement so player input cannot fight the scripted walk. Only DelayPlayerMovementBack
    /// enables it again.
    /// </summary>
    IEnumerator MovePlayer()
    {
        bool moveRightPlayer;

        if (playerPlacementPosition.position.x < pl_States.instance.gameObject.transform.position.x)
        {
            moveRightPlayer = false;
            pl_States.instance.gameObject.transform.localScale = new Vector2(-1, 1);

        }
        else
        {
            moveRightPlayer = true;
            pl_States.instance.gameObject.transform.localScale = new Vector2(1, 1);
        }

        //Stop player from moving
        pl_Movement.instance.crouching = false;
        pl_Movement.instance.jumping = false;
        pl_Movement.instance.grounded = true;
        pl_Movement.instance.verMove = 0;
        pl_Movement.instance.horMove = 0;
        pl_Movement.instance.enabled = false;

        //Set running animation
        pl_States.instance.GetComponent<Animator>().SetFloat("Movement", 1);
        pl_States.instance.GetComponent<Animator>().SetBool("Grounded", true);

        while (true)
        {
            // The target's y is reused, so only the horizontal gap is measured; the player stops
            // within 0.9 units.
            Vector2 plX = new Vector2(pl_States.instance.gameObject.transform.position.x, playerPlacementPosition.position.y);
            
            float plDis = Vector2.Distance(plX, playerPlacementPosition.position);

            if (plDis < 0.9f)
            {
                pl_States.instance.GetComponent<Animator>().SetFloat("Movement", 0);
                // The player faces opposite the NPC's start facing: a startScale.x of 1 gives the
                // player a scale of -1, or 1 if inverted.
                pl_States.instance.gameObject.transform.localScale = new Vector2(startScale.x * -1, 1);

                if (invertPlayerPosition)
                {
                    pl_States.instance.gameObject.transform.localScale = new Vector2(startScale.x, 1);
                }

                if (makePlayerLookAtNpc)
                {
                    FlipPlayerToNpc();
                }

                break;
            }

            //Move player
            if (!moveRightPlayer)
            {
                // Moves along the NPC's right vector at the player's own movement speed.
                pl_States.instance.gameObject.transform.position -= transform.right * pl_Movement.instance.movementSpeed * Time.deltaTime;
            }
            else
            {
                pl_States.instance.gameObject.transform.position += transform.right * pl_Movement.instance.movementSpeed * Time.deltaTime;
            }
            
            yield return null;
        }
    }

    /// <summary>
    /// A positive dirX means the target is right of the NPC, so the player should face left.
    /// Example: target at 15, NPC at 10, player scale 1 flips to -1.
    /// </summary>
    public void FlipPlayerToNpc()
    {
        float dirX = playerPlacementPosition.position.x - transform.position.x;

        if(dirX > 0 && pl_States.instance.gameObject.transform.localScale.x > 0 ||
            dirX < 0 && pl_States.instance.gameObject.transform.localScale.x < 0)
        {
            pl_States.instance.gameObject.transform.localScale = new Vector2(pl_States.instance.gameObject.transform.localScale.x * -1, 1);
        }
    }

    /// <summary>
    /// Walks the NPC back to startPos. The walk state and animation are set only when it is more
    /// than 0.1 units away and an Animator exists.
    /// </summary>
    IEnumerator MoveNpc()
    {
        Debug.Log("MoveNpc");
        bool moveRightNpc;

        if (startPos.x < transform.position.x)
        {
            moveRightNpc = false;
            transform.localScale = new Vector2(-1, 1);

        }
        else
        {
            moveRightNpc = true;
            transform.localScale = new Vector2(1, 1);
        }

        //Set running animation
        float plDisCheck = Vector2.Distance(transform.position, startPos);
        if (anim != null && plDisCheck > 0.1f)
        {
            npcState = States.walk;
            anim.SetTrigger("TriggerWalk");
        }
        
        while(true)
        {
            float plDis = Vector2.Distance(transform.position, startPos);

            // The overshoot test ends the loop even when one frame steps past startPos without
            // coming within 0.1.
            if (plDis < 0.1f || (moveRightNpc ? transform.position.x > startPos.x : transform.position.x < startPos.x))
            {
                if (anim != null)
                {
                    SetIdleState();
                }
                // Restores the facing recorded in Start once the NPC has arrived.
                transform.localScale = startScale;

                break;
            }

            //Move npc
            if (!moveRightNpc)
            {
                transform.position -= transform.right * walkSpeed * Time.deltaTime;
            }
            else
            {
                transform.position += transform.right * walkSpeed * Time.deltaTime;
            }

            yield return null;
        }
    }

    /// <summary>
    /// The target state is eventState or navigating, depending on
    /// changePlayerStateToEventAfterDialouge. delayPlayerStateAfterDialog only decides whether that
    /// state is set before or after the wait. In both cases movement is enabled only after the
    /// wait.
    /// </summary>
    IEnumerator DelayPlayerMovementBack(float waitTime)
    {
        if (changePlayerStateToEventAfterDialouge)
        {
            if (!delayPlayerStateAfterDialog) //If you want to decide delay to start another event after dialog
            {
                pl_States.instance.state = pl_States.ZoeStates.eventState;
            }
            yield return new WaitForSeconds(waitTime);

            if (delayPlayerStateAfterDialog) //If you want to decide delay to start another event after dialog
            {
                pl_States.instance.state = pl_States.ZoeStates.eventState;
            }

            delayPlayerStateAfterDialog = false; //Set to false if we have a loading level or something

            pl_Movement.instance.enabled = true;
        }
        else
        {
            if (!delayPlayerStateAfterDialog) //If you want to decide delay to start another event after dialog
            {
                pl_States.instance.state = pl_States.ZoeStates.navigating;
            }
            yield return new WaitForSeconds(waitTime);

            if (delayPlayerStateAfterDialog) //If you want to decide delay to start another event after dialog
            {
                pl_States.instance.state = pl_States.ZoeStates.navigating;
            }

            delayPlayerStateAfterDialog = false; //Set to false if we have a loading level or something

            pl_Movement.instance.enabled = true;
        }     
    }

    /// <summary>
    /// Public coroutine that walks to endPos, which must be set before it starts. The distance uses
    /// endPos.y for both points, so only x counts. The walk trigger is re-sent whenever the
    /// Animator is not in npc_walk.
    /// </summary>
    public IEnumerator TriggerWalk()
    {
        npcState = NpcScript.States.walk;
        CheckDirection();

        while (true)
        {
            if (anim != null)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("npc_walk"))
                {
                    anim.SetTrigger("TriggerWalk");
                }
            }

            Vector2 myPos = new Vector2(transform.position.x, endPos.y);
            Vector2 myEnd = new Vector2(endPos.x, endPos.y);

            positionDistance = Vector2.Distance(myPos, endPos);
            if (positionDistance < 0.3f)
            {
                SetIdleState();
                break;
            }

            if (walkRight)
            {
                transform.position += transform.right * walkSpeed * Time.deltaTime;
            }
            else
            {
                transform.position -= transform.right * walkSpeed * Time.deltaTime;
            }

            yield return null;
        }         
    }

    /// <summary>
    /// Draws a 2-unit cyan line at playerHeightPosition above the NPC in the editor.
    /// </summary>
    void OnDrawGizmos()
    {
        Vector2 lineStart = new Vector2(transform.position.x - 1, transform.position.y + playerHeightPosition); //Set to NPC middle position
        Vector2 lineEnd = new Vector2(transform.position.x + 1, transform.position.y + playerHeightPosition);

        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(lineStart, lineEnd);
    }

    /// <summary>
    /// Plays the clip at this index if it is set; the index must lie within audioFiles.
    /// </summary>
    void PlaySound(int index)
    {
        if (audioFiles[index] != null)
        {
            SoundEffectManager.instance.PlaySound(audioFiles[index], SettingsManager.instance.soundEffectVolume);
        }
    }
}
