/*
 * Fades a group of child tile sprites between white and a purple tint, and turns their box
 * colliders off while hidden and on while shown. HideTiles or ShowTiles sets the direction and
 * starts the fade. Update then advances a one-second lerp, and UpdateColors writes a new color
 * only on tenths of that lerp that are multiples of updateRate, which gives a stepped fade.
 */
using System.Collections.Generic;
using UnityEngine;

public class CKCloudTiles : MonoBehaviour
{
    UnityEngine.Color defaultColor;
    UnityEngine.Color hiddenColor;

    UnityEngine.Color targetColor;
    float colorLerp;

    /// <summary>
    /// True while a fade is running; UpdateColors clears it when the lerp reaches 1.
    /// </summary>
    bool updateColor;
    bool hideTile;

    [HideInInspector]
    public List<GameObject> tiles = new List<GameObject>();
    [HideInInspector]
    public List<SpriteRenderer> sprites = new List<SpriteRenderer>();
     [HideInInspector]
    public List<BoxCollider2D> colliders = new List<BoxCollider2D>();

    public int updateRate;

    // Start is called before the first frame update
    void Start()
    {
        defaultColor = new UnityEngine.Color(1, 1, 1, 1);
        hiddenColor = new UnityEngine.Color(0.46f, 0.32f, 0.74f, 1);

        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            tiles.Add(child);
            if (child.GetComponent<SpriteRenderer>() != null)
            {
                sprites.Add(child.GetComponent<SpriteRenderer>());
            }

            if (child.GetComponent<BoxCollider2D>() != null)
            {
                colliders.Add(child.GetComponent<BoxCollider2D>());
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!updateColor)
        {
            return;
        }

        if (hideTile)
        {
            UpdateColors(defaultColor, hiddenColor);
        }
        else
        {
            UpdateColors(hiddenColor, defaultColor);
        }
        colorLerp += Time.deltaTime * 1f;
    }

    void UpdateColors(UnityEngine.Color from, UnityEngine.Color to)
    {
        // Colors change in tenth steps. With updateRate 2 and colorLerp 0.43, step 4 passes and
        // the color is set 40% of the way. At 0.35, step 3 fails and the method returns without
        // touching the sprites or the end check.
        if ((int)(colorLerp * 10) % updateRate == 0)
        {
            targetColor = ColorLerp(from, to, ((float)(int)(colorLerp * 10)) / 10);
        }
        else
            return;

        // The fade ends only on a frame that passes the step filter. It then snaps to the end
        // color and resets the lerp for the next fade.
        if (colorLerp >= 1)
        {
            updateColor = false;
            colorLerp = 0;
            targetColor = to;
        }

        foreach (SpriteRenderer item in sprites)
        {
            item.color = targetColor;
        }
    }

    Color ColorLerp(Color a, Color b, float t)
    {
        Vector4 A = new Vector4(a.r, a.g, a.b, a.a);
        Vector4 B = new Vector4(b.r, b.g, b.b, b.a);
        Vector4 v = Vector4.Lerp(A, B, t);
        UnityEngine.Color C = new UnityEngine.Color(v.x, v.y, v.z, v.w);
        return C;
    }

    public void HideTiles()
    {
        hideTile = true;
        updateColor = true;
        foreach (BoxCollider2D col in colliders)
        {
            col.enabled = false;
        }
    }

    public void ShowTiles()
    {
        hideTile = false;
        updateColor = true;
        foreach (BoxCollider2D col in colliders)
        {
            col.enabled = true;
        }
    }
}
