/*
 * Watches a line between two checkers for anything on the interaction layer landing on top. Once
 * per landing, it starts a one-second timed routine that blocks further starts until the routine
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LodgeScript : MonoBehaviour
{
    public Transform[] topCheckers;
    public LayerMask interactionLayer;

    bool thingOnTop;

    /// <summary>
    /// Starts false, so an object already on top when the scene begins triggers nothing until the
    /// top has been clear for one frame.
    /// </summary>
    bool oncePerLanding;
    bool allowedToBounce = true;

    public AnimationCurve bounceCurve;
    float timer;
    float yPos;

    // Update is called once per frame
    void Update()
    {
        thingOnTop = false;

        // Needs at least two checkers; only the first two are used.
        thingOnTop |= Physics2D.Linecast(topCheckers[0].position, topCheckers[1].position, interactionLayer.value);

        if(allowedToBounce == true && thingOnTop == true && oncePerLanding == true)
        {
            StartCoroutine(Bouncing());
        }

        // Re-arms only after the top has been clear for a frame, so an object resting there
        // triggers nothing more.
        if(thingOnTop == false)
        {
            oncePerLanding = true;
        }
    }


    IEnumerator Bouncing()
    {
        allowedToBounce = false;
        oncePerLanding = false;

        timer = 0f;
        yPos = transform.position.y;


        // Counts about one second of frame time while logging the y position each frame;
        // allowedToBounce is restored only afterwards.
        while (timer <= 1f)
        {
            timer += Time.deltaTime;

            Debug.Log(transform.position.y);

            yield return null;
        }


        Debug.Log("Done");
        allowedToBounce = true;


    }
}
