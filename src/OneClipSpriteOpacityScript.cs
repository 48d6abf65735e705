/*
 * Cycles alpha values the same way the sprite animation cycles frames. Every newFrameDelay seconds
 * of unscaled time it moves index through opacityLevels and sets that alpha on the SpriteRenderer
 * and/or Image, keeping their RGB. Past either end it stops, loops or destroys the object,
 * depending on stopOnLastFrame and oneTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class OneClipSpriteOpacityScript : MonoBehaviour
{

    SpriteRenderer mySprite;
    Image myImage;
    public float[] opacityLevels;
    [HideInInspector]
    public float timer;
    [HideInInspector]
    public int index;
    public int startSprite;
    public bool oneTime;
    public bool reverse;
    public bool stopOnLastFrame;
    public float newFrameDelay = 0.1f;

    void Start()
    {
        if (GetComponent<SpriteRenderer>() != null)
        {
            mySprite = GetComponent<SpriteRenderer>();
        }

        if (GetComponent<Image>() != null)
        {
            myImage = GetComponent<Image>();
        }

        // startSprite is used as the starting index into opacityLevels. No alpha is written until
        // the first step, so the object keeps its own colour until then.
        index = startSprite;
    }

    void Update()
    {
        timer += Time.unscaledDeltaTime;

        // The comparison is strict and timer resets to 0 rather than keeping the remainder. With
        // newFrameDelay 0.1, a step happens on the first frame where accumulated time passes 0.1,
        // and any overshoot is dropped.
        if (timer > newFrameDelay)
        {
            if (!reverse)
            {
                index++;
                if (index > (opacityLevels.Length - 1))
                {
                    if (stopOnLastFrame)
                    {
                        enabled = false;
                        return;
                    }

                    if (!oneTime)
                    {
                        index = 0;
                    }
                    else
                    {
                        index = 0;
                        Destroy(gameObject);
                    }
                }
            }
            else
            {
                index--;
                if (index < 0)
                {
                    if (stopOnLastFrame)
                    {
                        enabled = false;
                        return;
                    }

                    if (!oneTime)
                    {
                        index = (opacityLevels.Length - 1);
                    }
                    else
                    {
                        index = (opacityLevels.Length - 1);
                        Destroy(gameObject);
                    }
                }
            }


            if (mySprite != null)
            {
                // Color is a struct, so a new one is built from the current RGB plus the new alpha
                // and assigned back.
                mySprite.color = new Color(mySprite.color.r, mySprite.color.g, mySprite.color.b, opacityLevels[index]);
            }

            if (myImage != null)
            {
                myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, opacityLevels[index]);
            }
            timer = 0;
        }

    }

    public void SetIndexToLastFrame()
    {
        index = opacityLevels.Length - 1;
    }
}
