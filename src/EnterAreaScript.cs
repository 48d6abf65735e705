/*
 * Shows an area-name banner whose text, drop shadow and background fade in and out on one shared
 * alpha. SetUp fills in the translated text and starts FadeManagement: a 1 s delay, a fade-in, a 3
 * s hold and a fade-out. All of it runs in unscaled time, so it keeps going while the game is
 * paused. SetUpBossText and OnEnable stop the running fade and fade down from the current alpha,
 * and SetUpBossText then starts a new banner. activeCoroutine holds the fade that these two stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnterAreaScript : MonoBehaviour
{
    public static EnterAreaScript instance;
    public GameObject parentNode;
    public Image bgObject;
    public Text areaText;
    public Text dropShadowText;
    public string stringId;

    TextAsset myTextFile;
    string[] lines;
    string[] fullId;
    string[] strings;

    Color fadeColor;
    Color dropshadowColor;
    float alphaValue = 0;
    public bool fadedDown;
    Coroutine activeCoroutine;

    private void Awake()
    {
        instance = this;    
    }

    void Start()
    {
        // Shows the banner for stringId half a second after start; Invoke counts scaled time.
        Invoke("DelayedSetup", 0.5f);
    }

    void DelayedSetup()
    {
        SetUp(stringId);
    }

    public void SetUpBossText(string myStringId)
    {
        // Check if there's an active coroutine
        if (activeCoroutine != null)
        {
            // Stop the active coroutine
            StopCoroutine(activeCoroutine);
        }
        activeCoroutine = StartCoroutine(WaitForFadeOutThenStart(myStringId));
        
    }

    /// <summary>
    /// Fades from the current alpha, so a banner already gone (alpha 0) switches at once, while a
    /// fully shown one takes about 1 s.
    /// </summary>
    IEnumerator WaitForFadeOutThenStart(string myStringId)
    {
        while (alphaValue > 0)
        {
            alphaValue -= Time.unscaledDeltaTime;
            fadeColor.a = alphaValue;
            dropshadowColor.a = alphaValue;
            areaText.color = fadeColor;
            dropShadowText.color = dropshadowColor;
            bgObject.color = fadeColor;
            yield return null;
        }

        fadedDown = true;
        parentNode.SetActive(false);
        SetUp(myStringId);
    }

    public void SetUp(string myStringId)
    {
        // "Outro" shows the banner with no text.
        if(myStringId == "Outro")
        {
            areaText.text = string.Empty;
        }
        else
        {
            areaText.text = TranslationsManager.instance.FindOutput(myStringId);
        }        
        dropShadowText.text = areaText.text;
        areaText.color = Color.clear;
        dropShadowText.color = Color.clear;
        bgObject.color = Color.clear;
        fadeColor = Color.white;
        dropshadowColor = Color.black;
        // Starting at alpha 0 keeps everything invisible when parentNode is shown.
        alphaValue = 0;
        fadeColor.a = alphaValue;
        dropshadowColor.a = alphaValue;
        activeCoroutine = StartCoroutine(FadeManagement());
    }

    public IEnumerator FadeManagement()
    {
        parentNode.SetActive(true);
        yield return new WaitForSecondsRealtime(1);

        // Each loop adds one frame's unscaled delta, so the fade takes about 1 s and alpha may end
        // slightly past 1, or past 0 below.
        while(alphaValue < 1)
        {
            alphaValue += Time.unscaledDeltaTime;
            fadeColor.a = alphaValue;
            dropshadowColor.a = alphaValue;
            areaText.color = fadeColor;
            dropShadowText.color = dropshadowColor;
            bgObject.color = fadeColor;
            yield return null;
        }

        yield return new WaitForSecondsRealtime(3);

        while (alphaValue > 0)
        {
            alphaValue -= Time.unscaledDeltaTime;
            fadeColor.a = alphaValue;
            dropshadowColor.a = alphaValue;
            areaText.color = fadeColor;
            dropShadowText.color = dropshadowColor;
            bgObject.color = fadeColor;
            yield return null;
        }
        fadedDown = true;
        parentNode.SetActive(false);
    }

    public IEnumerator FadeDown()
    {
        while(alphaValue > 0)
        {
            alphaValue -= Time.unscaledDeltaTime;
            fadeColor.a = alphaValue;
            dropshadowColor.a = alphaValue;
            areaText.color = fadeColor;
            dropShadowText.color = dropshadowColor;
            bgObject.color = fadeColor;
            yield return null;
        }
        fadedDown = true;
        parentNode.SetActive(false);
    }

    /// <summary>
    /// On first enable alpha is 0, so FadeDown finishes within this call: fadedDown becomes true
    /// and parentNode is hidden.
    /// </summary>
    void OnEnable()
    {
        // Check if there's an active coroutine
        if (activeCoroutine != null)
        {
            // Stop the active coroutine
            StopCoroutine(activeCoroutine);
        }
        activeCoroutine = StartCoroutine(FadeDown());        
    }
}
