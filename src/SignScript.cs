/*
 * A readable sign. Within 3.5 units, in the navigating state and on the ground, an interact press
 * opens its dialog at a set screen position. Each dialogNext press then writes the next line.
 * After the last line the dialog closes, player movement is turned back on after 0.2 seconds, and
 * the optional eventAfterDialog fires.
 */
using Rewired;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SignScript : MonoBehaviour
{
    public DialogFiles dialogFile;
    private DialogGui dialogGui;
    private pl_Movement plMove;
    private GameObject playerGo;
    private InputManager inputMng;
    private Rewired.Player rewiredPlayer;
    private int dialogNextButton;
    private float distance;
    public int dialogIndex = 0;
    private int questionIndex = 0;
    public GameObject interactionPrompt;
    private GameObject myInteractionPrompt;
    public Vector2 dialogPositionOnScreen;
    [SerializeField] private bool underWater;

    [Header("Events")]
    public EventBase eventAfterDialog;

    private float inputDelay = 0.1f;
    void Start()
    {
        dialogGui = DialogGui.instance;
        plMove = pl_Movement.instance;
        playerGo = plMove.gameObject;
        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        dialogNextButton = inputMng.dialogNext;
        if (interactionPrompt != null)
        {
            if (!underWater)
            {
                Vector2 lookAtPosition = new Vector2(transform.position.x, transform.position.y + 2.3f);
                myInteractionPrompt = Instantiate(interactionPrompt, lookAtPosition, Quaternion.identity);
            }
            else
            {
                // An underwater sign puts its prompt at z = -1 instead of the 2D default of 0.
                Vector3 lookAtPosition = new Vector3(transform.position.x, transform.position.y + 2.3f, -1);
                myInteractionPrompt = Instantiate(interactionPrompt, lookAtPosition, Quaternion.identity);


            }
            myInteractionPrompt.transform.parent = transform;
        }

    }

 
    void Update()
    {
        distance = Vector2.Distance(transform.position, playerGo.transform.position);
        if (inputMng.TryToInteract()
            && distance < 3.5f && pl_States.instance.state == pl_States.ZoeStates.navigating && pl_Movement.instance.grounded)
        {
            StartDialog();
        }
        if (myInteractionPrompt != null)
        {
            if (distance < 3.5f && pl_States.instance.state != pl_States.ZoeStates.dialog && pl_Movement.instance.grounded)
            {
                myInteractionPrompt.SetActive(true);

            }
            else if (distance > 3.5f || DialogGui.instance.inDialog || !pl_Movement.instance.grounded)
            {
                myInteractionPrompt.SetActive(false);
            }
        }

        bool actButtonPress = rewiredPlayer.GetButtonDown(dialogNextButton);
        // Dialog input is handled only by the sign stored as objectInDialog, so other signs in
        // range ignore the press.
        if (dialogGui.objectInDialog == this.gameObject && actButtonPress && pl_States.instance.state == pl_States.ZoeStates.dialog
            && !dialogGui.scaling)
        {
            // While inDialog is true, the same index is rewritten instead of moving on.
            if (!dialogGui.inDialog)
            {
                dialogIndex++;
            }

            // With two lines, the press that moves the index from 1 to 2 ends the dialog and fires
            // the event.
            if (dialogIndex == dialogFile.dialogs.Count)
            {
                dialogGui.EndDialog();
                StartCoroutine("DelayPlayerMovementBack", 0.2f);
                pl_States.instance.ChangeState(pl_States.ZoeStates.navigating);
                TriggerEventAfter();
            }
            else
            {
                NpcScript npc2 = new NpcScript();
                dialogGui.WriteText(dialogFile, dialogIndex, npc2);
            }


        }



    }
    public void StartDialog()
    {


        pl_States.instance.ChangeState(pl_States.ZoeStates.dialog);
        dialogIndex = 0;
        // Moves the shared dialog panel to this sign's configured position before the first line
        // is written.
        dialogGui.parentNode.GetComponent<RectTransform>().localPosition = dialogPositionOnScreen;
        NpcScript npc2 = new NpcScript();
        dialogGui.WriteText(dialogFile, dialogIndex, npc2);
        dialogGui.objectInDialog = this.gameObject;


    }
    private void TriggerEventAfter()
    {
        if (eventAfterDialog != null)
        {
            eventAfterDialog.Trigger();
        }
    }

    /// <summary>
    /// Called by name through StartCoroutine, so its name must stay as it is.
    /// </summary>
    private IEnumerator DelayPlayerMovementBack(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        pl_Movement.instance.enabled = true;
    }
}
