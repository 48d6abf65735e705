/*
 * Blinks the dragon's eyes by restarting a one-clip sprite animation every few seconds while the
 * hands live. Once both hands are dead, it disables the animation and holds a closed-eyes sprite.
 */
using UnityEngine;

public class VicarDragonEyelids : MonoBehaviour
{
    public VicarDragon vicarDragon;
    public SpriteRenderer sprRen;
    public Sprite closedEyes;
    private float timer;

    private OneClipSpriteAnimationScript blinkAnimation;

    // Use this for initialization
    void Awake()
    {
        blinkAnimation = GetComponent<OneClipSpriteAnimationScript>();
    }

    // Update is called once per frame

    void Update()
    {
        if (!vicarDragon.handsAreDead)
        {
            timer += Time.deltaTime;
            if (timer > 4)
            {
                Blink();
                // Resetting to a random 0 to 2 instead of 0 makes the next blink come 2 to 4
                // seconds later.
                timer = Random.Range(0f, 2f);
            }
        }
        else
        {
            blinkAnimation.enabled = false;
            sprRen.sprite = closedEyes;
        }
    }

    private void Blink()
    {
        // Rewinds the clip to its first frame before enabling it.
        blinkAnimation.timer = 0;
        blinkAnimation.index = 0;
        blinkAnimation.enabled = true;
    }
}
