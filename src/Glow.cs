/*
 * Shows, hides or fades a glow sprite's alpha. The public calls choose an instant toggle or a
 * per-frame fade from the fadeOut and fadeIn settings, and do nothing when the animator flag for
 * that direction is set. Both fades share one coroutine handle, so starting one stops the other.
 * Both end in ToggleGlow, which restores the alpha recorded at Start when showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Glow : MonoBehaviour
{
    [HideInInspector]
    public SpriteRenderer sprRen;

    [SerializeField]
    protected float glowFadeoutStep = 2.0f;

    [SerializeField]
    protected bool setStartGlowFadeOutInAnimator = false;

    private Coroutine glowFadeCoroutine;

    [SerializeField]
    private float fadeOutDelay = 0.25f;

    [SerializeField]  
    private bool fadeOut = true;

    /// <summary>
    /// Stays true after a finished fade-out until the glow is shown again, so repeated fade-out
    /// calls do nothing.
    /// </summary>
    private bool hasFadedOrIsFadingOut = false;
 
    [SerializeField]
    protected bool setStartGlowFadeInInAnimator = false;

    [SerializeField]
    protected float glowFadeInStep = 2.0f;

    [SerializeField]
    private float fadeInDelay = 0.0f;

    [SerializeField]
    private bool fadeIn = false;

    private bool isFadingIn = false;

    /// <summary>
    /// The alpha the sprite had at Start; it is the full brightness for fades and for
    /// ToggleGlow(true).
    /// </summary>
    private float startAlpha;

    private void Start()
    {
        sprRen = GetComponent<SpriteRenderer>();
        startAlpha = sprRen.color.a;
    }

    public void RemoveOrFadeOutGlow()
    {
        if (!setStartGlowFadeOutInAnimator)
        {
            if (fadeOut)
            {
                StartGlowFadeOut();
            }
            else
            {
                ToggleGlow(false);
            }
        }
    }

    public void EnableOrFadeInGlow()
    {
        if (!setStartGlowFadeInInAnimator)
        {
            if (fadeIn)
            {
                StartGlowFadeIn();
            }
            else
            {
                ToggleGlow(true);
            }
        }
    }

    /// <summary>
    /// Stops any running fade first, so a later toggle wins over a fade in progress. Hiding leaves
    /// the alpha as it is, and a later fade-in starts from that value.
    /// </summary>
    public void ToggleGlow(bool value)
    {
        sprRen.enabled = value;

        if (glowFadeCoroutine != null)
        {
            StopCoroutine(glowFadeCoroutine);
        }

        isFadingIn = false;

        if (value)
        {
            hasFadedOrIsFadingOut = false;
            if (sprRen != null)
            {
                sprRen.color = new Color(sprRen.color.r, sprRen.color.g, sprRen.color.b, startAlpha);
            }
        }
    }

    private void StartGlowFadeOut()
    {
        if (!hasFadedOrIsFadingOut)
        {
            if (glowFadeCoroutine != null)
            {
                StopCoroutine(glowFadeCoroutine);
            }

            isFadingIn = false;

            glowFadeCoroutine = StartCoroutine(GlowFadeOut());
        }       
    }

    private void StartGlowFadeIn()
    {
        if (!isFadingIn)
        {
            if (glowFadeCoroutine != null)
            {
                StopCoroutine(glowFadeCoroutine);
            }

            glowFadeCoroutine = StartCoroutine(GlowFadeIn());
        }
    }

    private IEnumerator GlowFadeOut()
    {
        hasFadedOrIsFadingOut = true;

        yield return new WaitForSeconds(fadeOutDelay);

        // With a step of 2, alpha drops 0.02 per frame, so from 1 it takes 50 frames after the
        // delay. The last step can go below zero before the renderer is turned off.
        float alphaStep = 0.01f * glowFadeoutStep;
        float newAlpha = sprRen.color.a;

        while (newAlpha > 0)
        {
            newAlpha -= alphaStep;
            sprRen.color = new Color(sprRen.color.r, sprRen.color.g, sprRen.color.b, newAlpha);
            yield return new WaitForEndOfFrame() ;
        }

        ToggleGlow(false);
        yield return null;
    }

    private IEnumerator GlowFadeIn()
    {
        // The renderer is turned on before the delay, so the sprite shows at its current alpha
        // during fadeInDelay.
        sprRen.enabled = true;

        isFadingIn = true;

        yield return new WaitForSeconds(fadeInDelay);

        float alphaStep = 0.01f * glowFadeInStep;
        float newAlpha = sprRen.color.a;

        // May overshoot startAlpha by up to one step; ToggleGlow(true) then sets it back to
        // startAlpha exactly.
        while (newAlpha < startAlpha)
        {
            newAlpha += alphaStep;
            sprRen.color = new Color(sprRen.color.r, sprRen.color.g, sprRen.color.b, newAlpha);
            yield return new WaitForEndOfFrame();
        }

        ToggleGlow(true);
        yield return null;
    }

    /// <summary>
    /// A fade-out only counts as done once the renderer is off, which happens at the end of
    /// GlowFadeOut or on ToggleGlow(false).
    /// </summary>
    public bool CheckHasFadedOut()
    {
        if (sprRen.enabled)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same setup as Start, for callers that need sprRen and startAlpha before Start has run.
    /// </summary>
    public void SetStartValues()
    {
        sprRen = GetComponent<SpriteRenderer>();
        startAlpha = sprRen.color.a;
    }
}
