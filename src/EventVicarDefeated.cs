/*
 * Plays the final blow sound, puts the player into eventState and starts a fade to black, then
 * advances the chain after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventVicarDefeated : EventBase 
{
    public AudioFiles finalBlow;
    public override void Trigger()
    {
        StartCoroutine(EndGame());
    }

    IEnumerator EndGame()
    {
        SoundEffectManager.instance.PlaySound(finalBlow, SettingsManager.instance.soundEffectVolume);
        pl_States.instance.state = pl_States.ZoeStates.eventState;
        StartCoroutine(FadeManager.instance.FadeToBlack());

        // The fade runs alongside; this wait only delays NextInLine.
        yield return new WaitForSeconds(1);
        NextInLine();
    }
}
