/*
 * Drives a talking NPC. When sagaGo is within 3.5 units and the player interacts, it opens the
 * shared DialogGuiSaga on the current dialog file, and the next button pages through it. Dialog
 * files are used in order, one per finished conversation, and the last one repeats. Files that end
 * in a question wait for BringUpTheQuestions. After that, vertical input picks yes or no, and
 * confirming fires the matching event. TriggerWalk is a coroutine that walks the NPC horizontally
 * to endPos, and SetIdleState returns it to idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public class NpcScriptSaga : MonoBehaviour
{
    public List<DialogFiles> dialogFiles = new List<DialogFiles>();
    /// <summary>
    /// Index into dialogFiles. Once it passes the last entry, dialogFile stays on the final file.
    /// </summary>
    int currentDialogIndex = 0;
    public DialogFiles dialogFile;
    DialogGuiSaga dialogGui;

    InputManager inputMng;
    Rewired.Player rewiredPlayer;
    int verticalInt;
    int dialogNextButton;

    /// <summary>
    /// While a question is open, confirm presses are ignored until this 0.1 s countdown runs out.
    /// </summary>
    float inputDelay = 0.1f;
    float distance = 0;
    public int dialogIndex = 0;

    public bool answeringQuestion = false;
    /// <summary>
    /// 0 selects yes (stick up) and 1 selects no (stick down); the answer events follow that
    /// mapping.
    /// </summary>
    int questionIndex;

    [SerializeField] private float interactionPromptOffsetY = 2.3f;
    public GameObject interactionPrompt;
    GameObject myInteractionPrompt;
    public Vector2 dialogPositionOnScreen;

    public bool adjustNpcPositionAtStart = true;
    [Header("Movement")]
    public float playerHeightPosition = 0;
    public bool invertPlayerPosition;
    [SerializeField] private bool makePlayerLookAtNpc;
    public Transform[] stopPoints;
    public Animator anim;
    public float walkSpeed = 4;
    public Vector2 startPos, startScale, endPos;
    Vector2 playerPlacement;
    public Transform playerPlacementPosition;

    //AI
    float nextPositionDelay = 0;
    float nextPositionTimer = 0;

    bool walkRight;
    float positionDistance;
    Transform goalPoint;
    States npcState = States.idle;
    enum States { idle, walk };

    public bool delayPlayerStateAfterDialog = false;

    [Header("Events")]
    [SerializeField] private EventBase eventDuringDialouge;
    public EventBase eventAfterDialog;
    public EventBase eventOnYesAnswer;
    public EventBase eventOnNoAnswer;

    [SerializeField] private GameObject sagaGo;
    bool lastFramePlayerPressedUp;

    [SerializeField] private bool endDialogWithThisNPC = true;

    private void Start()
    {
        dialogGui = DialogGuiSaga.instance;

        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        verticalInt = inputMng.verticalInt;

        dialogNextButton = inputMng.aButton;

        gameObject.GetComponent<SpriteRenderer>().sortingOrder = -2;

        if (gameObject.GetComponent<Animator>() != null)
        {
            anim = GetComponent<Animator>();
        }

        nextPositionDelay = Random.Range(1.1f, 3.2f);

        startPos = transform.position;
        startScale = transform.localScale;

        Vector2 offsetPos = new Vector2(this.transform.position.x, this.transform.position.y + interactionPromptOffsetY);

        if (interactionPrompt != null)
        {
            myInteractionPrompt = Instantiate(interactionPrompt, offsetPos, Quaternion.identity);
            // Parented so the prompt moves with the NPC.
            myInteractionPrompt.transform.parent = this.gameObject.transform;
        }

        PlacePlayerInfrontOfNpc();

        // With an empty list, dialogFile keeps its inspector value.
        if(dialogFiles.Count > 0)
        {
            dialogFile = dialogFiles[0];
        }
    }

    void Update()
    {
        distance = Vector2.Distance(transform.position, sagaGo.transform.position);

        Vector2 npcPos = this.transform.position;
        Vector2 playerPos = sagaGo.transform.position;

        float verticalAxis = rewiredPlayer.GetAxis(verticalInt);

        // Every qualifying interact press calls StartDialog, which resets the dialog to page 0.
        if (inputMng.TryToInteractAsSaga() && distance < 3.5f)
        {
            bool adjustPlayerPos = adjustNpcPositionAtStart;
            StartDialog(adjustPlayerPos);
        }

        if (myInteractionPrompt != null)
        {
            // At exactly 3.5 units neither distance test matches, so the height and dialog checks
            // alone decide whether the prompt hides.
            if (distance < 3.5f && !DialogGui.instance.inDialog)
            {
                myInteractionPrompt.SetActive(true);
            }
            else if (distance > 3.5f || npcPos.y - playerHeightPosition >= playerPos.y || DialogGui.instance.inDialog)
            {
                myInteractionPrompt.SetActive(false);
            }
        }

        bool dialogNextButtonPressed = rewiredPlayer.GetButtonDown(dialogNextButton);

        //Loop through dialogFile
        if (dialogGui.objectInDialog == gameObject && dialogNextButtonPressed && !answeringQuestion && !dialogGui.scaling)
        {
            // While the GUI reports inDialog, the press leaves the index unchanged, so WriteText
            // redraws the same page.
            if (!dialogGui.inDialog)
            {
                dialogIndex++;
            }

            // Past the last page: files ending in a question stay open here, and
            // the GUI hands the question over through BringUpTheQuestions.
            if (dialogIndex == dialogFile.dialogs.Count)
            {
                // With three pages, the index reaches 3 here; a file without a question then
                // closes and moves to the next file.
                if (!dialogFile.endWithQuestion)
                {
                    dialogGui.EndDialog();
                    // With two files, the first conversation loads file 1. After the second, the
                    // index is 2 and fails the bounds check, so file 1 is reused.
                    currentDialogIndex++;
					if(dialogFiles.Count>0 && currentDialogIndex <= dialogFiles.Count - 1)
					{
						dialogFile = dialogFiles[currentDialogIndex];
					}
                    TriggerEventAfter();
                }
            }
            else
            {
                dialogGui.WriteText(dialogFile, dialogIndex);
            }
        }

        if (answeringQuestion)
        {
            inputDelay -= Time.deltaTime;
            // Each frame the stick is held, ManageQuestion is called again, but the navigation
            // sound plays only when the selection changes.
            if (verticalAxis > 0.5f)
            {
                if (questionIndex != 0)
                {
                    SoundEffectManager.instance.PlaySound(SettingsManager.instance.navigationAudio, SettingsManager.instance.soundEffectVolume);
                }
                questionIndex = 0;
                dialogGui.ManageQuestion(questionIndex);
            }

            if (verticalAxis < -0.5f)
            {
                if (questionIndex != 1)
                {
                    SoundEffectManager.instance.PlaySound(SettingsManager.instance.navigationAudio, SettingsManager.instance.soundEffectVolume);
                }
                questionIndex = 1;
                dialogGui.ManageQuestion(questionIndex);
            }

            if (dialogNextButtonPressed && inputDelay < 0)
            {
                // The next file is selected before the answer event fires. On this path
                // eventAfterDialog is not triggered.
                dialogGui.EndDialog();
                currentDialogIndex++;
				if(dialogFiles.Count>0 && currentDialogIndex <= dialogFiles.Count - 1)
				{
					dialogFile = dialogFiles[currentDialogIndex];
				}

                if (questionIndex == 0 && eventOnYesAnswer != null)
                {
                    eventOnYesAnswer.Trigger();

                    //play yes answerSound
                    SoundEffectManager.instance.PlaySound(SettingsManager.instance.confirmAudio, SettingsManager.instance.soundEffectVolume);
                }

                if (questionIndex == 1 && eventOnNoAnswer != null)
                {
                    eventOnNoAnswer.Trigger();

                    //play no answerSound
                    SoundEffectManager.instance.PlaySound(SettingsManager.instance.confirmAudio, SettingsManager.instance.soundEffectVolume);
                }

                answeringQuestion = false;
            }
        }
    }

    public void BringUpTheQuestions()
    {
        // StartDialog resets questionIndex, so the highlight starts on yes.
        inputDelay = 0.1f;
        answeringQuestion = true;
        dialogGui.ManageQuestion(questionIndex);
    }

    public void StartDialog(bool adjustPlayerPos)
	{
        if (eventDuringDialouge != null)
        {
            Debug.Log("Starting during dialouge-event");
            eventDuringDialouge.Trigger();
        }

        answeringQuestion = false;
        dialogIndex = 0;
        questionIndex = 0;

        dialogGui.parentNode.GetComponent<RectTransform>().localPosition = dialogPositionOnScreen;

        TellGuiWherePlayerIs();

        dialogGui.WriteText(dialogFile, dialogIndex);

        dialogGui.objectInDialog = this.gameObject;

        // After a 0.01 s wait, Delay calls SetIdleState, which sets the idle state and plays the
        // idle animation.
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

    void CheckDirection()
    {
        // The sign of the x scale decides the facing: endPos to the right gives 1, anything else
        // gives -1.
        if (endPos.x > transform.position.x)
        {
            transform.localScale = new Vector2(1, 1); //Look right
            walkRight = true;
        }
        else
        {
            transform.localScale = new Vector2(-1, 1); //Look left
            walkRight = false;
        }
    }

    void PlacePlayerInfrontOfNpc()
    {
    }

    void TellGuiWherePlayerIs()
    {
        // A facing of -1 means the player is on the left; any other x scale reports the player to
        // the right.
        if (transform.localScale.x == -1)
        {
            dialogGui.playerToTheRight = false;
        }
        else
        {
            dialogGui.playerToTheRight = true;
        }
    }

    public void FlipPlayerToNpc()
    {
    }

    /// <summary>
    /// Each frame this starts the walk animation if it isn't playing and measures the gap to
    /// endPos. It stops within 0.3 units and otherwise steps along transform.right. At walkSpeed 4
    /// and 60 fps a step is about 0.067, so the stop window isn't skipped.
    /// </summary>
    public IEnumerator TriggerWalk()
    {
        npcState = States.walk;

        CheckDirection();

        while (true)
        {

            if (anim != null)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("npc_walk") == false)
                {
                    anim.SetTrigger("TriggerWalk");
                }
            }

            // Using endPos.y for both points makes the distance purely horizontal.
            Vector2 myPos = new Vector2(this.transform.position.x, endPos.y);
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

    private void OnDrawGizmos()
    {
        // Draws a 2-unit cyan line at playerHeightPosition above the NPC. This is the height used
        // in the prompt's visibility check.
        Vector2 leftHold = new Vector2(this.transform.position.x - 1, this.transform.position.y + playerHeightPosition);
        Vector2 rightHold = new Vector2(this.transform.position.x + 1, this.transform.position.y + playerHeightPosition);
        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(leftHold, rightHold);
    }
}
