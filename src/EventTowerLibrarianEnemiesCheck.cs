/*
 * Counts how many of the listed event ids are in the saved event list. If any are, it shows a
 * translated progress message for 4 s and continues.
 */
using UnityEngine;
public class EventTowerLibrarianEnemiesCheck : EventBase
{
    public int[] eventsToCheckFor;
    public int amountsKilled;
    private string myId;
    private string myMessage;

    public override void Trigger()
    {
        amountsKilled = 0;
        // Every match counts, so a duplicate id in either list adds more than one.
        for (int i = 0; i < eventsToCheckFor.Length; i++)
        {
            for (int x = 0; x < SaveManager.instance.savedEventVariables.Count; x++)
            {
                if (eventsToCheckFor[i] == SaveManager.instance.savedEventVariables[x])
                {
                    amountsKilled += 1;
                }
            }
        }

        myId = "InfoPopup_GhoulsDestroyed";

        // With no match, nothing is shown and NextInLine is not called, so the chain stops here.
        // Example: 3 matches show the translated text followed by "3/15".
        if (amountsKilled > 0)
        {
            myMessage = TranslationsManager.instance.FindOutput(myId);
            string t = myMessage + " " + amountsKilled.ToString() + "/" + "15";
            InfoPopup.instance.ShowMessage(t, 4f, 2);
            NextInLine();
        }
    }
}//class
