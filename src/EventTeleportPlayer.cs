/*
 * Teleports the player behind a fade to black. It locks the player in the dialog state, moves the
 * player and camera while the screen is dark, then fades back and returns the player to
 * navigating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventTeleportPlayer : EventBase
{

    public Transform teleportPos;
    public Transform cameraPos;

    public GameObject parallaxObject;

    public bool teleportsInside;

    public override void Trigger()
    {
        StartCoroutine(FadeTeleport(0.7f));
        // The chain continues at once, so the next event runs while the fade is still going.
        NextInLine();
    }

    private IEnumerator FadeTeleport(float waitTime)
    {
        pl_States.instance.state = pl_States.ZoeStates.dialog;
        // The state lock and pause delay are set before the fade starts.
        PauseManager.instance.ignorePauseTimer = 1.5f;

        CameraScript.instance.ResetSpells();

        StartCoroutine(FadeManager.instance.FadeToBlack());

        yield return new WaitForSeconds(waitTime);

        // Inside destinations hide the parallax object; outside ones show it.
        if (teleportsInside == true)
        {
            parallaxObject.SetActive(false);
        }
        else
        {
            parallaxObject.SetActive(true);
        }

        pl_Movement.instance.transform.position = teleportPos.position;
        CameraScript.instance.InstantlyMoveCamera(cameraPos.position.x, cameraPos.position.y);

        // About 0.8 seconds pass in total before the fade back begins. The fade back is not
        // awaited, so the player can move again while the screen is still clearing.
        yield return new WaitForSeconds(0.1f);

        StartCoroutine(FadeManager.instance.FadeToClear());

        pl_States.instance.state = pl_States.ZoeStates.navigating;



    }
}
