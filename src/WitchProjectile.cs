/*
 * A projectile that moves along its right axis for ten seconds before destroying itself. Its
 * children ride a sine wave computed from their world x. Each child sprite is switched on once it
 * has passed the spawn x in the direction of travel.
 */
using System.Collections.Generic;
using UnityEngine;

public class WitchProjectile : MonoBehaviour
{
    public float moveSpeed;
    public float waveHeight;
    public float waveLength;

    private Vector2 spawnPos;

    private List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();

    void Start()
    {
        Destroy(gameObject, 10.0f);
        spawnPos = transform.position;
        spriteRenderers = GetSpriteRenderers();
    }

    List<SpriteRenderer> GetSpriteRenderers()
    {
        List<SpriteRenderer> tempList = new List<SpriteRenderer>();

        foreach(Transform child in transform)
        {
            tempList.Add(child.GetComponent<SpriteRenderer>());
        }

        return tempList;
    }

    void Update()
    {
        MoveForward();
        SineMovement();
        DisplaySprite();
    }

    void MoveForward()
    {
        // A negative x scale reverses travel, matching the mirrored sprite.
        transform.position += transform.right * moveSpeed * transform.localScale.x * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
    }
    
    void SineMovement()
    {
        foreach (Transform child in transform)
        {
            // Y is reset to 0 before the sine is added, so offsets do not build up across frames.
            child.transform.localPosition = new Vector3(child.transform.localPosition.x, 0);
            child.transform.localPosition += new Vector3(0, Mathf.Sin(spawnPos.x - child.transform.position.x * waveLength) * waveHeight);
        }
    }

    void DisplaySprite()
    {
        foreach(SpriteRenderer spriteRenderer in spriteRenderers)
        {
            // Renderers are only ever switched on here, so a child stays visible once it has
            // crossed the spawn point.
            if (transform.localScale.x > 0)
            {
                if (spriteRenderer.transform.position.x >= spawnPos.x)
                {
                    spriteRenderer.enabled = true;
                }
            }
            else
            {
                if (spriteRenderer.transform.position.x <= spawnPos.x)
                {
                    spriteRenderer.enabled = true;
                }
            }
        }
    }
}
