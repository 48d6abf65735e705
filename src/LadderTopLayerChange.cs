/*
 * Switches this ladder-top object between layers 9 and 10 based on where the player is. A point
 * 1.1 units below the player stands in for the feet. When a climb ends with that point above this
 * object, the layer becomes 10. While airborne, the layer becomes 10 if the feet point is above
 * and the player is not climbing, and 9 otherwise. Whenever the player is upside down, the layer
 * is forced to 9.
 */
using UnityEngine;

public class LadderTopLayerChange : MonoBehaviour
{
    private float delay;
    private GameObject playerGO;
    private Vector2 playerPos;
    private bool climbing;
    private pl_Movement player;

    void Start()
    {
        player = pl_Movement.instance;
        playerGO = player.gameObject;
    }

    void Update()
    {
        if (!player.upsideDown)
        {
            playerPos = new Vector2(playerGO.transform.position.x, playerGO.transform.position.y - 1.1f);

            if (!player.climbing)
            {
                delay -= Time.deltaTime;

                // The climbing field holds the player's climbing state from earlier frames, so
                // this check runs on the first frame after the climb stops.
                if (climbing)
                {
                    if (playerPos.y > transform.position.y)
                    {
                        gameObject.layer = 10;
                        delay = .1f;
                    }
                    climbing = false;
                }
            }
            else
            {
                delay = .1f;
                climbing = true;
            }

            if (!player.grounded)
            {
                if (!climbing)
                {
                    gameObject.layer = 9;
                }
                // This runs after the layer 9 assignment above, so a player above the ladder top
                // in mid-air ends the frame on layer 10.
                if (playerPos.y > transform.position.y && !player.climbing)
                {
                    gameObject.layer = 10;
                }
            }
        }
        else
        {
            gameObject.layer = 9;
        }
    }
}
