/*
 * Restores up to eight log heights from the save, changing only y and keeping x and z.
 */
using UnityEngine;

public class EventDungeonTwoLogHeights : EventBase
{
    public GameObject[] logs;
    public override void Trigger()
    {        
        SaveManager save = SaveManager.instance;
        float[] allLogHeights = new float[] { save.dTwoLogHeight1, save.dTwoLogHeight2, save.dTwoLogHeight3, save.dTwoLogHeight4, save.dTwoLogHeight5, save.dTwoLogHeight6, save.dTwoLogHeight7, save.dTwoLogHeight8 };

        // Logs map to saved heights by index, so at most eight logs fit; a saved height of 0
        // leaves that log where the scene placed it.
        for (int i = 0; i < logs.Length; i++)
        {
            if (allLogHeights[i] != 0)
            {
                logs[i].transform.position = new Vector3(logs[i].transform.position.x, allLogHeights[i], logs[i].transform.position.z);
            }
        }       
        NextInLine();
    }
}
