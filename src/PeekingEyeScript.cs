/*
 * Makes a sprite jitter around its starting spot and randomly face left or right, each on its own
 * random timer.
 */
using UnityEngine;

public class PeekingEyeScript : MonoBehaviour
{
    private Vector2 startPos;
    private float ranX;
    private float ranY;

    private float posTimer;
    private float flipTimer;
    float changePosRate;
    float flipRate;

    SpriteRenderer sprRen;

    // Use this for initialization
    void Start()
    {
        // The spot is captured once, so each jump lands within 0.2 units of it on each axis and
        // the position never drifts.
        startPos = transform.position;
        sprRen = GetComponent<SpriteRenderer>();

        // The first intervals are 1 to 3 seconds for moving and 1 to 4 for flipping. Each interval
        // is re-rolled after it fires.
        changePosRate = UnityEngine.Random.Range(1f, 3f);
        flipRate = UnityEngine.Random.Range(1f, 4f);
    }

    // Update is called once per frame
    void Update()
    {
        posTimer += Time.deltaTime;
        flipTimer += Time.deltaTime;


        if (posTimer >= changePosRate)
        {
            ranX = UnityEngine.Random.Range(-0.2f, 0.2f);
            ranY = UnityEngine.Random.Range(-0.2f, 0.2f);
            transform.position = new Vector2(startPos.x + ranX, startPos.y + ranY);
            changePosRate = UnityEngine.Random.Range(1f, 3f);
            posTimer = 0;
        }

        if (flipTimer >= flipRate)
        {
            // Integer Range excludes its upper bound, so this yields 0 or 1 with equal chance, and
            // the sprite may keep the same side.
            int ranSide = UnityEngine.Random.Range(0, 2);

            if(ranSide == 0)
            {
                sprRen.flipX = true;
            }
            else
            {
                sprRen.flipX = false;
            }

            flipRate = UnityEngine.Random.Range(1f, 4f);
            flipTimer = 0;
        }
    }
}
