/*
 * Runs the boot sequence: Start plays the jingle and shows the splash node, then First waits three
 * real-time seconds. On a first launch it opens a language picker; otherwise it shows the
 * controller screen while MainMenu loads in the background. LoadAsyncLevel holds scene activation
 * until loading reaches 0.9 and allowSceneChange is set three seconds later. While
 * selectingLanguage is true, Update moves languageIndex with the stick or arrows and applies each
 * language at once, and confirming starts Second and saves the settings.
 */
using System.Collections;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreens : MonoBehaviour
{
    Player rewiredPlayer;
    int horizontalInt, verticalInt, jumpInt;
    InputManager inputMng;

    public GameObject splashScreenNode;

    /// <summary>
    /// Hidden nodes sit at outPos, the visible one at the origin.
    /// </summary>
    Vector2 outPos = new Vector2(0, 360);

    public GameObject languageNode;
    public GameObject controllerNode;

    bool selectingLanguage;
    /// <summary>
    /// Time until the next language step; it starts at 0 and each step sets it to 0.2 seconds.
    /// </summary>
    float delay;
    int languageIndex;

    public LanguageFile[] languageFiles;
    public Text[] textsInScene;
    public Text languageText;
    public Text[] languageNavigationTexts;

    public EventBase triggerAtEnd;

    bool allowSceneChange;

    [Header("Audio Files")]
    public AudioFiles navAudio, confirmAudio;

    [Header("Splash Jingle")]
    public AudioSource audioSource;
    public AudioFiles jingleFile;
    private float volume;

    void Start()
    {
        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        horizontalInt = inputMng.horizontalInt;
        verticalInt = inputMng.verticalInt;
        jumpInt = inputMng.aButton;

        splashScreenNode.transform.localPosition = Vector2.zero;
        languageNode.transform.localPosition = outPos;
        controllerNode.transform.localPosition = outPos;

        //Splash Jingle
        audioSource.volume = jingleFile.volume;
        audioSource.clip = jingleFile.audioClip[0];
        audioSource.Play();

        StartCoroutine(First());
    }

    IEnumerator LoadAsyncLevel()
    {
        yield return null;
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("MainMenu");
        // With activation held, Unity reports progress up to 0.9 and does not switch scenes until
        // activation is allowed.
        asyncLoad.allowSceneActivation = false;
        while (!asyncLoad.isDone)
        {
            if (asyncLoad.progress >= 0.9f && allowSceneChange == true)
            {
                //If loading has finished and wait time has passed load level!
                asyncLoad.allowSceneActivation = true;
            }
            yield return null;
        }
    }

    IEnumerator First()
    {
        //Wait before it goes to the next stage
        yield return new WaitForSecondsRealtime(3);

        // A setting of 7 gives 0.7, and 10 gives 1.
        volume = SystemSaveSettings.instance.soundEffectIndex/10f; //Volume calc for sounds

        // firstLanguageStart 0 means no language has been chosen yet; it is set to 1 here, and the
        // settings are saved when the choice is confirmed.
        if (SystemSaveSettings.instance.firstLanguageStart == 0)
        {
            //Select language first time screen
            splashScreenNode.transform.localPosition = outPos;
            languageNode.transform.localPosition = Vector2.zero;
            selectingLanguage = true;
            SystemSaveSettings.instance.firstLanguageStart = 1;
        }
        else
        {
            //Select controller can press to move on
            splashScreenNode.transform.localPosition = outPos;
            controllerNode.transform.localPosition = Vector2.zero;
            // The main menu loads in the background, and the scene switches no earlier than three
            // seconds later.
            StartCoroutine(LoadAsyncLevel());
            yield return new WaitForSecondsRealtime(3);
            allowSceneChange = true;
        }
    }

    IEnumerator Second()
    {
        languageNode.transform.localPosition = outPos;
        splashScreenNode.transform.localPosition = outPos;
        controllerNode.transform.localPosition = Vector2.zero;

        StartCoroutine(LoadAsyncLevel());
        yield return new WaitForSecondsRealtime(3);
        allowSceneChange = true;
        yield return null;
    }

    void Update()
    {
        if (selectingLanguage)
        {
            delay -= Time.deltaTime;

            float directionInput = rewiredPlayer.GetAxis(verticalInt);
            bool jumpResult = rewiredPlayer.GetButtonDown(jumpInt);
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                directionInput = 1;
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                directionInput = -1;
            }
            if (Input.GetKeyDown(KeyCode.Return))
            {
                jumpResult = true;
            }

            // The axis must pass 0.5; up lowers languageIndex and down raises it up to the last
            // navigation text, with steps 0.2 seconds apart.
            if (directionInput > 0.5f && delay < 0 && languageIndex > 0)
            {
                delay = 0.2f;
                languageIndex--;
                SoundEffectManager.instance.PlaySound(navAudio, volume);

                // The new index is stored before ChangeLanguage refreshes the scene texts.
                SystemSaveSettings.instance.languageIndex = languageIndex;
                ChangeLanguage();
            }
            if (directionInput < -.5f && delay < 0 && languageIndex < languageNavigationTexts.Length-1)
            {
                delay = 0.2f;
                languageIndex++;
                SoundEffectManager.instance.PlaySound(navAudio, volume);

                SystemSaveSettings.instance.languageIndex = languageIndex;
                ChangeLanguage();
            }

            // Greys all language options and whitens the selected one.
            for (int x = 0; x < languageNavigationTexts.Length; x++)
            {
                languageNavigationTexts[x].color = Color.grey;
            }
            languageNavigationTexts[languageIndex].color = Color.white;

            if (jumpResult)
            {
                // Clearing selectingLanguage stops this block, so confirm is handled only once.
                selectingLanguage = false;
                StartCoroutine(Second());

                //Save now settings to file
                PlatformScript.instance.SaveSettings();
            }
        }
    }

    void ChangeLanguage()
    {
        TranslationsManager.instance.NewLanguage();

        //Change text
        for (int x = 0; x < textsInScene.Length; x++)
        {
            // Each scene text reruns its LabelLocalization setup to show the new language.
            textsInScene[x].GetComponent<LabelLocalization>().CustomStart();
        }
    }
}
