using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class FadeManager : MonoBehaviour
{
    public static FadeManager instance;


    public Image fadeImage;
    private float fadeOpacity;

    /// <summary>
    /// Total fade length in seconds; Start divides it by ten to get the wait between opacity steps.
    /// </summary>
    public float fadeTimer = 1.0f;
    private float myFadeTimer;

    private Color myColor;

    public bool fullyFaded;

    /// <summary>
    /// Starts true so the first FadeToClear sets the player to navigating even from dialog or an
    /// event state.
    /// </summary>
    private bool forceResetStateDuringFadeUp;

    //used to wait for fade to finish before moving Zoe(so she doesn't go over rocks, etc)
    private bool isFadingToClear;


    /// <summary>
    /// The fade image is built in Awake so that it exists before any Start calls FadeToBlack or
    /// SetBlackScreen.
    /// </summary>
    void Awake()
    {
        instance = this;

        //background image
        GameObject myObject = new GameObject("FadeImage");
        Image backgroundImage = myObject.AddComponent<Image>() as Image;
        // Opaque black at first, so the scene opens hidden until FadeToClearAtStart runs.
        backgroundImage.color = Color.black;
        fadeImage = backgroundImage;
        myObject.transform.parent = transform;

        myObject.GetComponent<RectTransform>().localPosition = GetComponent<RectTransform>().localPosition;

        // A scale of 70 by 40 stretches the default image to cover the screen.
        myObject.GetComponent<RectTransform>().localScale = new Vector3(70, 40, 1);

        // Layer 5 is Unity's built-in UI layer.
        myObject.layer = 5;

        //ensures fade is always on top of screen
        transform.SetAsLastSibling();
    }

    // Start is called before the first frame update
    void Start()
    {
        // With the default of 1 second each step waits 0.1 s; five steps of 0.2 alpha give about
        // half a second of fading.
        myFadeTimer = (fadeTimer / 10);

        myColor = fadeImage.color;

        forceResetStateDuringFadeUp = true;

        // Waits 0.02 s, freezes the player, then waits this half second before the screen starts
        // to clear.
        StartCoroutine(Delay(.5f));
    }

    IEnumerator Delay(float waitTime)
    {
        yield return new WaitForSeconds(.02f);
        //Freeze Player
        if (pl_States.instance != null)
        {
            pl_Movement.instance.FreezeAtStartDuringFade(true);
        }

        yield return new WaitForSeconds(waitTime);
        StartCoroutine(FadeToClearAtStart());
    }

    //this is called at start or whenever resuming gameplay after some kind of pause
    public IEnumerator FadeToClear()
    {
        isFadingToClear = true;
        fadeOpacity = 1;
        if (PauseManager.instance != null)
        {
            // Set when a fade starts so the pause manager does not react while the screen changes.
            PauseManager.instance.ignorePauseTimer = 1;
        }
        yield return new WaitForSeconds(myFadeTimer);
        // Alpha runs 1, 0.8 ... 0 and then goes below zero, which ends the loop with the image
        // fully clear.
        while (fadeOpacity >= 0.0f)
        {
            fadeOpacity -= 0.2f;
            myColor.a = fadeOpacity;
            fadeImage.color = myColor;
            yield return new WaitForSeconds(myFadeTimer);
        }

        // Leaves the colour black at alpha 1 for the next fade, while the image itself is left
        // clear.
        myColor = Color.black;

        //this ensures Zoe is in navigating state after gameplay resumes unless she is in dialog
        //or some kind of scene that is viewed on a black screen
        //when using camera pan on enter trigger, there is a fade to white before panning transition
        //and policy is to fade to clear when leaving zone
        //a cutscene happens on a white screen, and black screen cutscenes are handled by other code,
        //so changing state on fade to clear shouldn'y be too messy
        if (pl_States.instance != null)
        {
            // Puts the HUD, pause menu, cutscene borders, warp menu and this fade back in front on
            // resume, with the fade last.
            SetCanvasSiblings();
            //don't mess states up when resuming from dialog (usually Fade to White)
            //or some game play event happening on a white screen like a movable/climbable bounce attack
            //or some game play event like levitating or kneeing
            //ignore if state is climbing or dash because those are in specific rooms where it doesn't make sense to change state on fade in
            if ((pl_States.instance.state != pl_States.ZoeStates.dialog && pl_States.instance.state != pl_States.ZoeStates.eventState) || forceResetStateDuringFadeUp)
            {
                if (pl_States.instance.state != pl_States.ZoeStates.climbing && pl_States.instance.state != pl_States.ZoeStates.dash)
                {
                    // Climbing and dash keep their state, but the forced reset flag is still
                    // cleared below.
                    pl_States.instance.ChangeState(pl_States.ZoeStates.navigating);
                    Debug.Log("Zoe set to navigating in: FadeToClear in FadeManager");
                }
                //prevents weird state changes when fading to clear back to Zione during the intro
                forceResetStateDuringFadeUp = false;
            }
        }
        isFadingToClear = false;

    }

    /// <summary>
    /// Waits for the whole fade before letting an in-air assist respawn move the player, so she
    /// does not move while the screen is black.
    /// </summary>
    public IEnumerator FadeToClearAtStart()
    {
        isFadingToClear = true;

        // The fade clears isFadingToClear as its last step, so the loop below ends only after the
        // state change has been made.
        Coroutine fade = StartCoroutine(FadeToClear());

        while (isFadingToClear)
        {
         yield return new WaitForEndOfFrame();
        }

        // All three conditions must hold: air spawn flagged, respawn assist option 1, and a
        // non-empty assist area.
        bool assistSpawnAir = SaveManager.instance.assistSpawnInAir && (SystemSaveSettings.instance.assistModeRespawn == 1) && SaveManager.instance.assistArea != string.Empty;
        if (assistSpawnAir)
        {
            pl_Movement.instance.enabled = true;
            pl_Movement.instance.FreezeAtStartDuringFade(false);
        }

        yield return null;
    }

    /// <summary>
    /// The argument is ignored; this starts the normal fade and returns at once without waiting for
    /// it to finish.
    /// </summary>
    public IEnumerator FadeToClear(bool climbingAssistFix)
    {
        StartCoroutine(FadeToClear());

        yield return null;
    }

    //this is called at any point to make the screen fade to black
    public IEnumerator FadeToBlack()
    {
        fadeOpacity = 0;
        if (PauseManager.instance != null)
        {
            PauseManager.instance.ignorePauseTimer = 1;
        }
        // Runs until alpha passes 1, ending near 1.2; Unity clamps that to fully opaque when
        // drawing.
        while (fadeOpacity <= 1.0f)
        {
            fadeOpacity += 0.2f;
            myColor.a = fadeOpacity;
            fadeImage.color = myColor;
            yield return new WaitForSeconds(myFadeTimer);
        }
    }

    //this is called at any point to make the screen fade to white
    public IEnumerator FadeToWhite()
    {
        // Changes the colour and keeps it; white then stays until FadeToClear or a flash resets it
        // to black.
        myColor = Color.white;
        fadeOpacity = 0;
        if (PauseManager.instance != null)
        {
            PauseManager.instance.ignorePauseTimer = 1;
        }
        while (fadeOpacity <= 1.0f)
        {
            fadeOpacity += 0.2f;
            myColor.a = fadeOpacity;
            fadeImage.color = myColor;
            yield return new WaitForSeconds(myFadeTimer);
        }
    }

    //a screen flash that stays white for a sec
    public IEnumerator FadeToWhiteAndBack()
    {
        fadeOpacity = 0;
        myColor = Color.white;
        // Assumes PauseManager exists, unlike the fades above, and the value 2 covers this longer
        // flash.
        PauseManager.instance.ignorePauseTimer = 2;
        while (fadeOpacity <= 1.0f)
        {
            // Steps of 0.1 make the flash in twice as slow as it fades out.
            fadeOpacity += 0.1f;
            myColor.a = fadeOpacity;
            fadeImage.color = myColor;
            yield return new WaitForSeconds(myFadeTimer);
        }
        // Other code can poll fullyFaded to act while the screen is fully white.
        fullyFaded = true;
        yield return new WaitForSeconds(0.5f);

        fullyFaded = false;
        fadeOpacity = 1;
        while (fadeOpacity >= 0.0f)
        {
            fadeOpacity -= 0.2f;
            myColor.a = fadeOpacity;
            fadeImage.color = myColor;
            yield return new WaitForSeconds(myFadeTimer);
        }
        // The image is left clear, with alpha just below zero, and black is restored as the
        // default colour.
        myColor = Color.black;
        myColor.a = fadeOpacity;
        fadeImage.color = myColor;
    }

    /// <summary>
    /// whiteFadeAmount sets how opaque the flash gets, but the fade out always starts from full
    /// opacity 1.
    /// </summary>
    public IEnumerator ScreenFlash(float fullyFadedStayTime, float screenFlashFadeTimer, float whiteFadeAmount)
    {
        fadeOpacity = 0;
        myColor = Color.white;
        PauseManager.instance.ignorePauseTimer = 2;
        while (fadeOpacity <= whiteFadeAmount)
        {
            fadeOpacity += 0.1f;
            myColor.a = fadeOpacity;
            fadeImage.color = myColor;
            yield return new WaitForSeconds(screenFlashFadeTimer);
        }
        fullyFaded = true;
        yield return new WaitForSeconds(fullyFadedStayTime);

        fullyFaded = false;
        fadeOpacity = 1;
        while (fadeOpacity >= 0.0f)
        {
            fadeOpacity -= 0.2f;
            myColor.a = fadeOpacity;
            fadeImage.color = myColor;
            yield return new WaitForSeconds(screenFlashFadeTimer);
        }
        myColor = Color.black;
        myColor.a = fadeOpacity;
        fadeImage.color = myColor;
    }

    /// <summary>
    /// Makes the image opaque in whatever colour was last used, not always black.
    /// </summary>
    public void SetBlackScreen()
    {
        fadeOpacity = 1;
        myColor.a = fadeOpacity;
        fadeImage.color = myColor;
    }

    /// <summary>
    /// Each call moves its object to the end of the list, so the last one called, this fade, draws
    /// on top.
    /// </summary>
    void SetCanvasSiblings()
    {
        HudManager.instance.transform.SetAsLastSibling();

        PauseManager.instance.transform.SetAsLastSibling();

        CutsceneBorders.instance.transform.SetAsLastSibling();

        if (CheckpointWarpManager.instance != null)
        {
            CheckpointWarpManager.instance.transform.SetAsLastSibling();
        }

        transform.SetAsLastSibling();
    }
}
