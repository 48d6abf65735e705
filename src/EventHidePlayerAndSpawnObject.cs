/*
 * Hides the player's sprite, spawns playerAnim at the player's position in its place, then
 * continues the chain.
 */
using UnityEngine;

public class EventHidePlayerAndSpawnObject : EventBase
{
    public GameObject playerAnim;

    public override void Trigger()
    {
        pl_States.instance.gameObject.GetComponent<SpriteRenderer>().enabled = false;
        Instantiate(playerAnim, pl_Movement.instance.gameObject.transform.position, Quaternion.identity);
        NextInLine();
    }
}
