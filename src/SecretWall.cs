/*
 * A layer-11 collider entering the trigger fades the listed wall sprites to half alpha and sets
 * their sorting order to 1. Its exit fades them back to opaque at order -6. ToggleWall only sets
 * the target, and Update moves alpha toward it at lerpSpeed per second.
 */
using System.Collections.Generic;
using UnityEngine;

public class SecretWall : MonoBehaviour {

    public GameObject wallCollider;
    public BoxCollider2D boxCol;
    public List<SpriteRenderer> wallSprites = new List<SpriteRenderer>();
    private float lerpSpeed = 1;
    /// <summary>
    /// Current alpha applied to the sprites; Update does nothing once it equals lerpValueTarget.
    /// </summary>
    private float lerpValue = 1;
    private float lerpValueTarget = 1;

    // Use this for initialization
    void Start() {
        foreach(SpriteRenderer sprite in wallSprites) {
            sprite.sortingOrder = 1;
        }
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.layer == 11) {
            ToggleWall(true);
        }
    }

    void OnTriggerExit2D(Collider2D collision) {
        if (collision.gameObject.layer == 11) {
            ToggleWall(false);
        }
    }

    /// <summary>
    /// Every sprite gets the same target; only the sorting order differs per sprite.
    /// </summary>
    void ToggleWall(bool transparent) {
        if (transparent) {
            foreach (SpriteRenderer sprite in wallSprites) {
                lerpValueTarget = 0.5f;
                sprite.sortingOrder = 1;
            }
        } else {
            foreach (SpriteRenderer sprite in wallSprites) {
                lerpValueTarget = 1;
                sprite.sortingOrder = -6;
            }
        }
    }

    /// <summary>
    /// Color is written before the step, so the sprites trail lerpValue by one frame. Example:
    /// fading from 1 to 0.5 at speed 1 takes about half a second.
    /// </summary>
    void Update() {
        if (lerpValue == lerpValueTarget) {
            return;
        }

        foreach (SpriteRenderer sprite in wallSprites) {
            sprite.color = new Color(1, 1, 1, lerpValue);
        }
        if(lerpValueTarget > lerpValue) {
            lerpValue += Time.deltaTime * lerpSpeed;
            if(lerpValue > lerpValueTarget) {
                lerpValue = lerpValueTarget;
            }
        } else if( lerpValueTarget < lerpValue) {
            lerpValue -= Time.deltaTime * lerpSpeed;
            if (lerpValue < lerpValueTarget) {
                lerpValue = lerpValueTarget;
            }
        }
    }
}
