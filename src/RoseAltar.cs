/*
 * A rose altar. In pacifist mode with an unbroken rose, the altar is an action altar: an interact
 * press within two units fires a cutscene and, one second later, lights the altar and rose. In
 * every other case it is a dialog altar, whose Update branch does nothing. If the event id is
 * already saved, Start shows the lit version and disables the component.
 */
using Rewired;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoseAltar : MonoBehaviour
{
    private Rewired.Player rewiredPlayer;
    private int attackInt;
    private int jumpInt;
    private InputManager inputMng;
    private float distance;
    private float inputDelay = 0f;
    private GameObject playerGO;
    public GameObject dialogInteractionPrompt;
    public GameObject actionInteractionPrompt;
    private GameObject myInteractionPrompt;
    private Vector2 interactionPos;
    public enum AltarTypes
    {
        dialog, action
    }
    public AltarTypes altarType;

    [Space]
    public DialogFiles dialogFile;
    private int dialogIndex;
    private DialogGui dialogGui;
    [Space]
    public GameObject litRose;
    public GameObject litAltar;

    private bool triggered;
    [Space]
    public EventBase cutsceneTrigger;

    public int eventId;
    void Start()
    {
        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        attackInt = inputMng.xButton;
        jumpInt = inputMng.aButton;
        playerGO = pl_States.instance.gameObject;
        dialogGui = FindObjectOfType<DialogGui>();

        // The prompt height scales with the altar's Y scale, and the prompt copies the altar's
        // whole scale.
        Vector2 pos = new Vector2(transform.position.x, transform.position.y + 2.3f*transform.localScale.y);

        // Only this branch creates a prompt, so dialog altars never show one.
        if(SaveManager.instance.pacifistModeEnabled == 1 && SaveManager.instance.brokenRose == 0)
        {
            myInteractionPrompt = Instantiate(actionInteractionPrompt, pos, Quaternion.identity);
            myInteractionPrompt.transform.localScale = transform.localScale;
            altarType = AltarTypes.action;
        }
        else
        {
            altarType = AltarTypes.dialog;
        }


        if (myInteractionPrompt != null)
        {
            myInteractionPrompt.transform.parent = transform;
        }

        if(SaveManager.instance.savedEventVariables.Contains(eventId))
        {
            litAltar.SetActive(true);
            litRose.SetActive(true);
            this.enabled = false;
        }
        else
        {
            litAltar.SetActive(false);
            litRose.SetActive(false);
        }


    }
   
    void Update()
    {
        // While the player is in water, nothing here runs: the distance and inputDelay are not
        // updated, and no prompt or input is handled.
        if(!pl_Movement.instance.inWater)
        {
            distance = Vector2.Distance(transform.position, playerGO.transform.position);
            inputDelay -= Time.deltaTime;

            if (distance < 2f && myInteractionPrompt != null)
            {
                myInteractionPrompt.SetActive(true);

            }
            // The prompt is also hidden after triggering, so it does not reappear during the
            // one-second Delay.
            if (distance >= 2f || pl_States.instance.state == pl_States.ZoeStates.dialog || triggered)
            {
                if (myInteractionPrompt != null)
                {
                    myInteractionPrompt.SetActive(false);
                }
            }

            switch (altarType)
            {
                case (AltarTypes.dialog):
                    break;
                case (AltarTypes.action):
                    if (inputMng.TryToInteract() && distance < 2f && inputDelay < 0f)
                    {
                        cutsceneTrigger.Trigger();
                        // triggered and the short delay stop the next frames from firing the
                        // cutscene again before Delay disables the component.
                        inputDelay = 0.2f;
                        myInteractionPrompt.SetActive(false);
                        StartCoroutine(Delay());
                        triggered = true;
                    }
                    break;
            }
               
            
        }       
    }
    /// <summary>
    /// Lights the altar and rose one second after the cutscene starts. Disabling the component
    /// stops all further Update handling.
    /// </summary>
    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(1);
        litAltar.SetActive(true);
        litRose.SetActive(true);
        this.enabled = false;
    }

    /// <summary>
    /// Advances the dialog when the jump button is pressed. This happens only while this object
    /// owns the dialog, the state is dialog and the panel is not scaling.
    /// </summary>
    private void DialogManagement()
    {

        bool actButtonPress = rewiredPlayer.GetButtonDown(jumpInt);
        if (dialogGui.objectInDialog == this.gameObject && actButtonPress && pl_States.instance.state == pl_States.ZoeStates.dialog
            && !dialogGui.scaling)
        {
            // While the GUI is still in its inDialog phase, the same index is written again
            // instead of advancing.
            if(!dialogGui.inDialog)
            {
                dialogIndex++;
            }

            // With three lines, indices 0 to 2 are written, and the press that reaches 3 ends the
            // dialog.
            if(dialogIndex == dialogFile.dialogs.Count)
            {
                dialogGui.EndDialog();
                StartCoroutine("DelayPlayerMovementBack",0.2f);
                pl_States.instance.ChangeState(pl_States.ZoeStates.navigating);
            }
            else
            {
                NpcScript npc2 = new NpcScript();
                dialogGui.WriteText(dialogFile, dialogIndex, npc2);
            }
            

        }

    }
    private IEnumerator DelayPlayerMovementBack(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
         pl_Movement.instance.enabled = true;
    }
    private void StartDialog()
    {


        pl_States.instance.ChangeState(pl_States.ZoeStates.dialog);
        dialogIndex = 0;
        NpcScript npc2 = new NpcScript();
        dialogGui.WriteText(dialogFile, dialogIndex, npc2);
        dialogGui.objectInDialog = this.gameObject;
        pl_Movement.instance.enabled = false;


    }
}
