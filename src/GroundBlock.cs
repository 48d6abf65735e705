/*
 * Fades a ground block and its child sprites from opaque white to fully transparent once
 * DestroySelf is called, then leaves a damaging trigger in its place. Update advances a one-second
 * lerp. UpdateColors writes the color only on even tenths of that lerp, so the fade moves in 0.2
 * steps. At the end it spawns a child object with a DamageTrigger of value 1 and a 2 by 2 trigger
 * collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroundBlock : MonoBehaviour
{
    UnityEngine.Color defaultColor;
    UnityEngine.Color hiddenColor;

    UnityEngine.Color targetColor;
    Vector3 startPos;

    bool breakBlock;
    float counter;

    float colorLerp;

    float updateRate = 2;

    [HideInInspector]
    public List<SpriteRenderer> sprites = new List<SpriteRenderer>();

    // Start is called before the first frame update
    void Start()
    {
        defaultColor = new UnityEngine.Color(1, 1, 1, 1);
        hiddenColor = new UnityEngine.Color(1, 1, 1, 0);
        GetSprites();
        startPos = transform.position;
    }

    void GetSprites()
    {
        sprites.Add(GetComponent<SpriteRenderer>());

        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;           
            if (child.GetComponent<SpriteRenderer>() != null)
            {
                sprites.Add(child.GetComponent<SpriteRenderer>());
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!breakBlock)
        {
            return;
        }

        UpdateColors(defaultColor, hiddenColor);

        colorLerp += Time.deltaTime;
    }

    void UpdateColors(UnityEngine.Color from, UnityEngine.Color to)
    {
        // Because updateRate is a float, the modulo is floating point. At colorLerp 0.47, step 4
        // gives 4 % 2 = 0 and alpha becomes 0.6. At 0.55, step 5 leaves the color as it was.
        if ((int)(colorLerp * 10) % updateRate == 0)
        {
            targetColor = ColorLerp(from, to, ((float)(int)(colorLerp * 10)) / 10);
        }
        else
            return;

        // Clearing breakBlock stops Update, so the trigger is created only once.
        if (colorLerp >= 1)
        {
            breakBlock = false;
            colorLerp = 0;
            targetColor = to;
            GameObject trigger = Instantiate(new GameObject(), transform);
            trigger.transform.localPosition = Vector2.zero;
            trigger.AddComponent<DamageTrigger>().damageValue = 1;
            BoxCollider2D col = trigger.AddComponent<BoxCollider2D>();
            col.size = Vector2.one * 2;
            col.isTrigger = true;
        }

        foreach (SpriteRenderer item in sprites)
        {           
            item.color = targetColor;
        }
    }

    public void DestroySelf()
    {
        breakBlock = true;
    }

    Color ColorLerp(Color a, Color b, float t)
    {
        Vector4 A = new Vector4(a.r, a.g, a.b, a.a);
        Vector4 B = new Vector4(b.r, b.g, b.b, b.a);
        Vector4 v = Vector4.Lerp(A, B, t);
        UnityEngine.Color C = new UnityEngine.Color(v.x, v.y, v.z, v.w);
        return C;
    }
}
