/*
 * Ends the game when attacked. It plays a final sound, puts the player in the event state and
 * starts a fade to black, then fires the finish event one second later.
 */
using UnityEngine;
using System.Collections;

public class VicarDefeated : MonoBehaviour, IAttackable
{
    public EventBase finishGameEvent;
    public AudioFiles finalBlow;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Attacked()
    {
        StartCoroutine(EndGame());
    }

    IEnumerator EndGame()
    {
        SoundEffectManager.instance.PlaySound(finalBlow, SettingsManager.instance.soundEffectVolume);
        pl_States.instance.state = pl_States.ZoeStates.eventState;
        StartCoroutine(FadeManager.instance.FadeToBlack());
        yield return new WaitForSeconds(1);
        finishGameEvent.Trigger();
    }
}
