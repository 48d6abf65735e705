/*
 * Picks one of three eye sprites each frame from the player's horizontal offset to this object:
 * below -5, from -5 up to 5, or 5 and beyond.
 */
using UnityEngine;

public class VicarDragonEyes : MonoBehaviour
{
    public Sprite[] eyeSprites;

    private SpriteRenderer sprRen;

    private void Awake()
    {
        sprRen = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        float zoePos = pl_Movement.instance.transform.position.x;
        zoePos -= transform.position.x;

        // For example, an offset of -7 shows index 0, 3 shows index 1, and exactly 5 shows index
        // 2.
        if (zoePos < -5)
        {
            sprRen.sprite = eyeSprites[0];
        }
        else if (zoePos < 5)
        {
            sprRen.sprite = eyeSprites[1];
        }
        else
        {
            sprRen.sprite = eyeSprites[2];
        }
    }
}
