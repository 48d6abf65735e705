using UnityEngine;

/// <summary>
/// Points the NPC at the hint for the first id in ids not yet in the save.
/// </summary>
public class EventOleHint : EventBase
{
    /// <summary>
    /// Order matters: hints[i] belongs to ids[i], and hints needs one extra entry, at index
    /// ids.Length, used once every id is saved.
    /// </summary>
    public int[] ids;
    public DialogFiles[] hints;
    private int currentId;
    public NpcScript npc;

    public override void Trigger()
    {
        FindNextId();
        NextInLine();
    }
    
    private void FindNextId()
    {
        // With an empty ids array savedEvents equals 0 equals ids.Length, so hints[0] is chosen.
        currentId = 0;
        int savedEvents = 0;


        //for each id connected by the script
        for(int i = 0; i < ids.Length; i++)
        {
            //set state to has not been found
            bool idIsInSave = false;

            Debug.Log("Checked id: " + ids[i]) ;

            //look for how many have been saved but do not break when one has been found
            for (int j = 0; j < SaveManager.instance.savedEventVariables.Count; j++)
            {
                //if this event has been saved, add to savedEvents counter and set state to has been found
                if (SaveManager.instance.savedEventVariables[j] == ids[i])
                {
                    idIsInSave = true;

                    Debug.Log("id: " + ids[i] + "Was saved");

                    savedEvents++;
                }
            }

            //if the event has not been found, save current id and break
            if(idIsInSave == false)
            {
                currentId = i;
                Debug.Log("id: " + ids[i] + "Was not saved saved, choosing dialouge" + currentId);
                break;
            }  
        }

        //if all events have been saved, this is max
        if(savedEvents == ids.Length)
        {
            currentId = ids.Length;
            Debug.Log("Current id set to: " + currentId) ;
        }

        //change dialogfile
        npc.dialogFile = hints[currentId];

        
    }
}
