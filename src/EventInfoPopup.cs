/*
 * Shows or hides a tutorial message in InfoPopup by id, then continues the event chain at once.
 */
using UnityEngine;

public class EventInfoPopup : EventBase
{
    public enum Types { show, hide };
    public string idString;
    public Types type;

    /// <summary>
    /// Trigger is called when an event needs to be triggered
    /// </summary>
    public override void Trigger()
    {
        UpdateInfoPopup();
        NextInLine();
    }

    void UpdateInfoPopup()
    {
        // Each branch hands its coroutine to ChangeActiveCoroutine rather than starting it here;
        // for hide, ableToShowMessage picks HideTutorialMessage when false and TurnOffTutorial
        // when true.
        switch(type)
        {
            case Types.show:
                InfoPopup.instance.ChangeActiveCoroutine(InfoPopup.instance.TutorialMessage(idString));
                break;
            
            case Types.hide:
                if(!InfoPopup.instance.ableToShowMessage)
                {
                    InfoPopup.instance.ChangeActiveCoroutine(InfoPopup.instance.HideTutorialMessage());
                }
                else
                {
                    InfoPopup.instance.ChangeActiveCoroutine(InfoPopup.instance.TurnOffTutorial());
                }
                break;
        }
    }
}
