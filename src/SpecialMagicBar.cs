/*
 * Draws a progress bar over the player. After UseMeter is called it fills from empty to full over
 * the given number of seconds, then hides.
 */
using UnityEngine;

public class SpecialMagicBar : MonoBehaviour
{
    public static SpecialMagicBar instance;

    public GameObject parentNode;
    private pl_Movement plMove;

    public GameObject progressBar;
    private Vector2 barScale;
    private float curValue, fullValue;
    private bool visible;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        parentNode.SetActive(false);
        plMove = pl_Movement.instance;
        // Unparented so it follows the player by position alone, without the parent's scale or
        // flip.
        transform.parent = null;
    }

    private void Update()
    {
        transform.position = plMove.gameObject.transform.position;

        if (visible)
        {
            curValue += Time.deltaTime;

            // fullValue is the fill time in seconds, so UseMeter(2) at 1 s gives curValue /
            // fullValue = 0.5 as the x scale. At the end the bar is pinned full and visible is
            // cleared, so the node hides in this same frame.
            if (curValue >= fullValue)
            {
                curValue = fullValue;
                progressBar.transform.localScale = new Vector2(1, 1);
                visible = false;
            }

            float calcDouble = curValue / fullValue;
            barScale = new Vector2(calcDouble, 1);
            progressBar.transform.localScale = barScale;
        }
        parentNode.SetActive(visible);
    }

    public void UseMeter(float fillRate)
    {
        visible = true;
        curValue = 0;
        fullValue = fillRate;
        barScale = new Vector2(0, 1);
        progressBar.transform.localScale = barScale;
    }
}
