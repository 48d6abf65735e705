/*
 * Sets the object's active state from activeOnAwake when it wakes. Each time it is enabled, it
 * rewinds the one-clip animation to its start sprite, so every activation replays from the
 * beginning.
 */
using UnityEngine;

[RequireComponent(typeof(OneClipSpriteAnimationScript), typeof(SpriteRenderer))]
public class ExplosionAnimation : MonoBehaviour
{
    private OneClipSpriteAnimationScript oneClip;

    public bool activeOnAwake;

    void Awake()
    {
        oneClip = GetComponent<OneClipSpriteAnimationScript>();
        gameObject.SetActive(activeOnAwake);
    }

    private void OnEnable()
    {
        oneClip.index = oneClip.startSprite;
    }
}
