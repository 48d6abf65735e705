/*
 * Fades a glow sprite through four states driven by newState. Other code sets newState, and on the
 * next frame where it differs from activeState, Update starts the matching coroutine. Fades end by
 * setting newState themselves, so a fade-in settles into onNoFade and a fade-out into off, which
 * then snap alpha to the maximum or to zero.
 */
using System.Collections;
using UnityEngine;

public class GlowLargeFades : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer glowSprite;

    private Color currentColor;

    public enum FadeStates
    {
        onNoFade,
        off,
        fadeIn,
        fadeOut,
    }
    private float maxAlpha;

    [SerializeField]
    private float fadeRate;

    [SerializeField]
    private float fadeStep;

    private FadeStates activeState;
    public FadeStates newState;

    private IEnumerator activeCoroutine;

    /// <summary>
    /// Syncing activeState to newState here means the initial state starts no coroutine; maxAlpha
    /// is the sprite's starting alpha.
    /// </summary>
    private void Start()
    {
        // The colour is cached once, and every state writes this cached RGB back, replacing colour
        // changes made elsewhere.
        currentColor = glowSprite.color;

        activeState = newState;

        maxAlpha = glowSprite.color.a;
    }

    private void Update()
    {
        if (activeState != newState)
        {
            ChangeStateBehaviour();
        }
    }

    private void ChangeStateBehaviour()
    {
        activeState = newState;

        switch (activeState)
        {
            case FadeStates.onNoFade:
                ChangeCoroutine(OnNoFade());
                break;
            case FadeStates.off:
                ChangeCoroutine(Off());
                break;
            case FadeStates.fadeIn:
                ChangeCoroutine(FadeIn());
                break;
            case FadeStates.fadeOut:
                ChangeCoroutine(FadeOut());
                break;
        }
    }

    private void ChangeCoroutine(IEnumerator newCoroutine)
    {
        // Only one fade runs at a time. A new state cancels the previous one mid-fade, and the
        // next fade continues from the current alpha.
        if (activeCoroutine != null)
        {
            StopCoroutine(activeCoroutine);
        }

        activeCoroutine = newCoroutine;
        StartCoroutine(activeCoroutine);
    }

    private IEnumerator OnNoFade()
    {
        currentColor.a = maxAlpha;
        glowSprite.color = currentColor;
        yield return null;
    }

    private IEnumerator Off()
    {
        currentColor.a = 0;
        glowSprite.color = currentColor;
        yield return null;
    }

    private IEnumerator FadeIn()
    {
        // Adds fadeStep every fadeRate seconds: with maxAlpha 1, a step of 0.1 and a rate of 0.05,
        // it takes 10 steps, about half a second. A fadeStep of zero keeps it looping.
        while (currentColor.a < maxAlpha)
        {
            currentColor.a += fadeStep;
            glowSprite.color = currentColor;
            yield return new WaitForSeconds(fadeRate);
        }
        newState = FadeStates.onNoFade;
        yield return null;
    }

    private IEnumerator FadeOut()
    {
        while (currentColor.a > 0)
        {
            currentColor.a -= fadeStep;
            glowSprite.color = currentColor;
            yield return new WaitForSeconds(fadeRate);
        }
        newState = FadeStates.off;
        yield return null;
    }
}
