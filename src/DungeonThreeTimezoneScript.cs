/*
 * Drives a wheel-like interactable and the timed sequence it plays when used. Each frame it
 * measures the player's distance and shows a prompt above the player when they are within one unit
 * and not in dialog or menu. LockMovementAndSpinBackground is a public coroutine that other code
 * must start. It locks the player in dialog state with input off, plays the door-entry animation,
 * spins spinObject and fades to grey, then chains into WobbleAndFade. WobbleAndFade shows the
 * wobble frame, fades to white and back, fires the dungeon manager's event, fades to clear and
 * finally returns the player to navigating with input enabled.
 */
using System.Collections;
using UnityEngine;
using Rewired;

public class DungeonThreeTimezoneScript : MonoBehaviour
{
    private Player rewiredPlayer;
    private int verticalInt;
    private InputManager inputMng;
    private pl_Movement plMovement;
    private GameObject playerGO;

    private float distance;
    public GameObject interactionPrompt;
    private GameObject myInteractionPrompt;
    private Vector2 interactionPos;

    public GameObject spinObject;
    public string animationName;
    public GameObject wobbleFrame;
    public EventBase dungeonThreeManager;

    [Header("Audio Files")]
    public AudioFiles timewheelUse;

    private void Start()
    {
        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        verticalInt = inputMng.verticalInt;
        plMovement = pl_Movement.instance;
        playerGO = plMovement.gameObject;

        Vector2 promptPos = new Vector2(transform.position.x, transform.position.y + 2.3f);

        if (interactionPrompt != null)
        {
            // The prompt is created once, 2.3 units above this object, and parented to it so it is
            // destroyed along with this object. MyInteractionPrompt later moves it above the
            // player instead.
            myInteractionPrompt = Instantiate(interactionPrompt, promptPos, Quaternion.identity);
            myInteractionPrompt.transform.parent = transform;
        }
    }

    private void Update()
    {
        float v = rewiredPlayer.GetAxis(verticalInt);
        distance = Vector2.Distance(transform.position, playerGO.transform.position);

        // Shows or hides the prompt depending on distance and player state.
        MyInteractionPrompt();
    }

    private void MyInteractionPrompt()
    {
        if (myInteractionPrompt != null)
        {
            // Showing needs a distance strictly below 1 and a state other than dialog or menu. At
            // a distance of exactly 1 neither branch matches, so the prompt keeps whatever
            // visibility it had on the previous frame.
            if (distance < 1f && pl_States.instance.state != pl_States.ZoeStates.dialog && pl_States.instance.state != pl_States.ZoeStates.menu)
            {
                interactionPos = new Vector2(playerGO.transform.position.x, playerGO.transform.position.y + 2.3f);
                myInteractionPrompt.transform.position = interactionPos;
                myInteractionPrompt.SetActive(true);
            }
            else if (distance > 1f || DialogGui.instance.inDialog)
            {
                myInteractionPrompt.SetActive(false);
            }
        }
    }

    public IEnumerator LockMovementAndSpinBackground()
    {
        // Switching to dialog state here also stops MyInteractionPrompt from showing the prompt
        // again while the sequence runs.
        pl_States.instance.state = pl_States.ZoeStates.dialog;
        pl_States.instance.disableInput = true;
        playerGO.GetComponent<Animator>().SetBool("EnterDoor", true);

        yield return new WaitForSeconds(0.5f);

        SoundEffectManager.instance.PlaySound(timewheelUse, SettingsManager.instance.soundEffectVolume);
        spinObject.GetComponent<Animator>().SetTrigger(animationName);

        // The fade coroutines are started and not awaited. The fixed waits around them are what
        // pace this sequence against the fades.
        StartCoroutine(FadeManagerExtraDungeon3.instance.FadeToGrey());

        yield return new WaitForSeconds(1f);

        yield return new WaitForSeconds(1f);

        StartCoroutine(WobbleAndFade());
    }

    private IEnumerator WobbleAndFade()
    {
        wobbleFrame.SetActive(true);

        StartCoroutine(FadeManager.instance.FadeToWhiteAndBack());

        yield return new WaitForSeconds(1.5f);

        wobbleFrame.SetActive(false);
        // The manager's event fires 1.5 seconds after the white fade starts, before the grey
        // overlay is cleared.
        dungeonThreeManager.Trigger();

        yield return new WaitForSeconds(1f);

        StartCoroutine(FadeManagerExtraDungeon3.instance.FadeToClear());

        yield return new WaitForSeconds(0.5f);

        Debug.Log("Zoe set to navigating");
        playerGO.GetComponent<Animator>().SetBool("EnterDoor", false);

        pl_States.instance.disableInput = false;
        // Input and navigating state come back only here. The player therefore stays locked for
        // the sum of all waits: 0.5 + 1 + 1 + 1.5 + 1 + 0.5 = 5.5 seconds.
        pl_States.instance.state = pl_States.ZoeStates.navigating;
    }
}
