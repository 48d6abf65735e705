/*
 * Shows the pacifist-mode rose on the UI through one persistent instance. Start picks the intact
 * or withered Image from SaveManager flags. BreakRoseUI records the broken rose in SaveManager and
 * fades the intact Image out over several frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PacifistRoseActive : MonoBehaviour
{
    public static PacifistRoseActive instance;

    [SerializeField] Image roseSprite;
    [SerializeField] Image roseSpriteWithered;
    [SerializeField] float fadeOutStep = 0.01f;

    /// <summary>
    /// The first instance survives scene loads and becomes instance; any later copy destroys its
    /// own GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        roseSprite.enabled = false;
        roseSpriteWithered.enabled = false;
        if (SaveManager.instance.pacifistModeEnabled == 1)
        {
            // The withered rose shows only when the rose is broken and the pacifist run is not
            // complete. Otherwise, including broken but complete, the intact rose shows.
            if (SaveManager.instance.brokenRose == 1 && SaveManager.instance.pacifistComplete == 0)
            {
                roseSpriteWithered.enabled = true;
            }
            else
            {
                roseSprite.enabled = true;
            }
        }
    }

    public void BreakRoseUI()
    {
        // The flag is set before the fade starts, so SaveManager reflects the break at once.
        SaveManager.instance.brokenRose = 1;
        StartCoroutine(FadeOutRose());
    }

    IEnumerator FadeOutRose()
    {
        // RGB stays fixed while alpha drops by fadeOutStep each frame; from alpha 1 with step 0.01
        // this takes about 100 frames, and the Image is then disabled.
        float colorR = roseSprite.color.r;
        float colorG = roseSprite.color.g;
        float colorB = roseSprite.color.b;
        float alpha = roseSprite.color.a;
        while (alpha > 0)
        {
            alpha -= fadeOutStep;
            roseSprite.color = new Color(colorR, colorG, colorB, alpha);
            yield return new WaitForEndOfFrame();
        }

        roseSprite.enabled = false;
        yield return null;
    }
}
