/*
 * Picks an NPC's dialog and follow-up event by whether the player's green mode is active, and
 * swaps them only outside dialog. During dialog, being green within 5 units sets talkingToZoe.
 * LateUpdate then triggers eventSetColor and stops the magic circle's FlashBack coroutine every
 * frame until the dialog ends.
 */
using UnityEngine;

public class KidCheckZoeColors : MonoBehaviour
{
    public DialogFiles purpleDialog;
    public DialogFiles greenDialog;

    public EventBase eventAfterPurple;
    public EventBase eventAfterGreen;

    public EventBase eventSetColor;

    NpcScript npc;
    bool talkingToZoe = false;
    private void Awake()
    {
        npc = GetComponent<NpcScript>();
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (pl_States.instance.state == pl_States.ZoeStates.dialog)
        {
            if (!talkingToZoe && pl_Movement.instance.greenActive && Vector2.Distance(transform.position, pl_Movement.instance.transform.position) < 5)
            { 
                talkingToZoe = true;
            }
            // Returning here keeps the dialog file from changing while a dialog runs.
            return;
        }

        // The inequality checks mean the dialog and event are assigned once per colour change, not
        // every frame.
        if (npc.dialogFile != greenDialog && pl_Movement.instance.greenActive)
        {
            npc.dialogFile = greenDialog;
            if(eventAfterGreen != null)
            {
                npc.eventAfterDialog = eventAfterGreen;
            }
            else
            {
                npc.eventAfterDialog = null;
            }
        }
        else if (npc.dialogFile != purpleDialog && !pl_Movement.instance.greenActive)
        {
            npc.dialogFile = purpleDialog;
            if (eventAfterPurple != null)
            {
                npc.eventAfterDialog = eventAfterPurple;
            }
            else
            {
                npc.eventAfterDialog = null;
            }
        }

        // The flag clears on the first frame outside dialog.
        talkingToZoe = false;
    }

    private void LateUpdate()
    {
        if(talkingToZoe)
        {
            eventSetColor.Trigger();
            // Stopping by name only affects coroutines that were started with the same string
            // name.
            pl_MagicCircle.instance.StopCoroutine("FlashBack");
        }
    }
}
