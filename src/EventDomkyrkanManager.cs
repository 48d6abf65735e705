/*
 * Keeps a door raised while gameplayTimer is below the saved domkyrkanTimer, and lowers it over
 * one second once the timer passes that value, unless Trigger has fired first. If saved event 1120
 * is present, the door is removed for the whole scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventDomkyrkanManager : EventBase
{
    Vector2 openPos;
    Vector2 closePos;
    public GameObject doorObject;
    bool opened;
    bool triggerEntered;
    float timer;
    float perc;
    public AudioFiles closeDoorSfx;

    private void Start()
    {
        closePos = doorObject.transform.position;
        // The open position is 3 units straight above the door's scene position.
        openPos = new Vector2(closePos.x, closePos.y + 3);

        if (SaveManager.instance.gameplayTimer < SaveManager.instance.domkyrkanTimer)
        {
            opened = true;
            doorObject.transform.position = openPos;
        }

        if (SaveManager.instance.savedEventVariables.Contains(1120))
        {
            doorObject.SetActive(false);
            triggerEntered = true;
        }
    }
    private void Update()
    {
        if (opened)
        {
            // Checked every frame; clearing opened makes the coroutine start only once.
            if (SaveManager.instance.gameplayTimer > SaveManager.instance.domkyrkanTimer && !triggerEntered)
            {
                StartCoroutine(CloseDoor());
                opened = false;
            }
        }
    }

    IEnumerator CloseDoor()
    {
        timer = 0;
        perc = 0;
        SoundEffectManager.instance.PlaySound(closeDoorSfx, SettingsManager.instance.soundEffectVolume);
        while (true)
        {
            timer += Time.deltaTime;
            if (timer >= 1)
            {
                doorObject.transform.position = closePos;
                break;
            }

            // timer is in seconds, so after 0.5 s the door is halfway between open and closed.
            perc = timer / 1f;
            doorObject.transform.position = Vector2.Lerp(openPos, closePos, perc);

            yield return null;
        }
    }

    public override void Trigger()
    {
        triggerEntered = true;
    }
}
