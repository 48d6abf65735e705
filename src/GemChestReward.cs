/*
 * Reward gem that the chest spawns and later releases. It starts with its collider off and tracks
 * the player's transform. Once flyToPlayer is set from outside, it moves toward the player every
 * LateUpdate. When it is within 0.2 units of the player and has existed for more than a second, it
 * plays a sound, spawns a spark, hides itself and disables this component.
 */
using UnityEngine;

public class GemChestReward : MonoBehaviour
{
    public bool flyToPlayer;
    public Transform playerPos;

    private float distance;
    private float activeTimer;

    public GameObject sparkAnimObject;

    public AudioFiles pickedUpAudio;

    private void Start()
    {
        GetComponent<BoxCollider2D>().enabled = false;
        playerPos = pl_Movement.instance.gameObject.transform;
    }

    private void Update()
    {
        activeTimer += Time.deltaTime;

        distance = Vector2.Distance(transform.position, playerPos.position);

        if(distance < 0.2f && activeTimer > 1f)
        {
            RewardPlayer();
        }
    }

    private void LateUpdate()
    {
        if (flyToPlayer)
        {
            // Speed is 7 units per second scaled by the global slowdown factor, so a factor of 0.5
            // gives 3.5 units per second.
            transform.position = Vector2.MoveTowards(transform.position, playerPos.position,
                7f * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer);
        }
    }

    private void RewardPlayer()
    {
        SoundEffectManager.instance.PlaySound(pickedUpAudio, SettingsManager.instance.soundEffectVolume);
        Instantiate(sparkAnimObject, transform.position, Quaternion.identity);
        GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;
        enabled = false;
    }
}
