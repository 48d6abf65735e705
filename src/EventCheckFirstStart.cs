/*
 * Loads Brightness when firstEverStart is 0 and MainMenu otherwise, and does not continue the
 * chain.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventCheckFirstStart : EventBase
{
    public override void Trigger()
    {
        if(SystemSaveSettings.instance.firstEverStart == 0)
        {
            SceneManager.LoadScene("Brightness");
        }
        else
        {
            SceneManager.LoadScene("MainMenu");
        }
    }
}
