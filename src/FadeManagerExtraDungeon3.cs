/*
 * Fades a full-screen overlay between clear and a configured colour. Start builds a large child
 * Image in that colour at zero alpha, and the two coroutines step its alpha by fadeStep between 0
 * and the colour's own alpha, waiting between steps. Both move this object to last sibling first
 * so the overlay draws above its siblings. Start has to run before either coroutine, since it
 * creates the image they change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeManagerExtraDungeon3 : MonoBehaviour
{
    public static FadeManagerExtraDungeon3 instance;

    public Image fadeImage;
    private float fadeOpacity;

    public float fadeTimer = .5f;
    private float myFadeTimer;

    private Color myColor;
    [SerializeField] Color colorToFadeTo;

    [SerializeField] private float fadeStep = .01f;

    public bool fullyFaded;


    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        //background image
        GameObject myObject = new GameObject("FadeImage");
        Image backgroundImage = myObject.AddComponent<Image>() as Image;
        // The overlay starts fully transparent in the target colour, and myColor copies it so
        // later fades change only alpha.
        backgroundImage.color = new Color(colorToFadeTo.r, colorToFadeTo.g, colorToFadeTo.b, 0);
        fadeImage = backgroundImage;
        myObject.transform.parent = transform;

        myObject.GetComponent<RectTransform>().localPosition = GetComponent<RectTransform>().localPosition;

        myObject.GetComponent<RectTransform>().localScale = new Vector3(70, 40, 1);

        //ensures fade is always on top of screen
        transform.SetAsLastSibling();

        myColor = fadeImage.color;
        myColor.a = 0;
    }

    public IEnumerator FadeToClear()
    {
        transform.SetAsLastSibling();
        // Fading back starts from the configured colour's alpha rather than 1, matching where
        // FadeToGrey stops.
        fadeOpacity = colorToFadeTo.a;
        yield return new WaitForSeconds(myFadeTimer);

        while (fadeOpacity >= 0.0f)
        {
            fadeOpacity -= fadeStep;
            myColor.a = fadeOpacity;
            fadeImage.color = myColor;
            yield return new WaitForSeconds(myFadeTimer);
        }
    }

    //this is called at any point to make the screen fade to the set colour
    public IEnumerator FadeToGrey()
    {
        transform.SetAsLastSibling();
        fadeOpacity = 0;
        // Steps until opacity passes the target alpha, so it can end up to one fadeStep above it:
        // with fadeStep .01 and alpha .6 that is about 61 steps.
        while (fadeOpacity <= colorToFadeTo.a)
        {
            fadeOpacity += fadeStep;
            myColor.a = fadeOpacity;
            fadeImage.color = myColor;
            yield return new WaitForSeconds(myFadeTimer);
        }
    }
}
