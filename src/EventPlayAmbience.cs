/*
 * Starts an ambience track keyed by a scene name, using the configured name or else the active
 * scene's name, and can fade it in afterwards.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventPlayAmbience : EventBase
{
    [HeaderAttribute("Leave empty if you want to start ambience from this scene")]
    [SerializeField] private string sceneAmbienceToPlay;

    [HeaderAttribute("Set to false if used with fades")]
    [SerializeField] private bool setToCorrectVolume = false;

    [SerializeField] private bool fadeIn = true;


    public override void Trigger()
    {
        //start in default scene ambience is none is chosen
        if (sceneAmbienceToPlay != string.Empty)
        {
            AmbienceManager.instance.StartAmbience(sceneAmbienceToPlay, setToCorrectVolume);
        }
        else
        {
            string sceneName = SceneManager.GetActiveScene().name;

            AmbienceManager.instance.StartAmbience(sceneName, setToCorrectVolume);
        }

        // A fade-in runs only when the ambience was not started at its set volume; with
        // setToCorrectVolume true, fadeIn has no effect.
        if(setToCorrectVolume == false && fadeIn == true)
        {
            AmbienceManager.instance.StartFadeCoroutine(true);
        }

        NextInLine();
    }
}
