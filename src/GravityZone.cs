/*
 * Sets pl_Movement.upsideDown back to false whenever an object on layer 11 enters this trigger,
 * playing resetGravitySfx if one is assigned.
 */
using UnityEngine;

public class GravityZone : MonoBehaviour
{
    public AudioFiles resetGravitySfx;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.layer == 11)
        {
            pl_Movement.instance.upsideDown = false;

            if(resetGravitySfx != null)
            {
                SoundEffectManager.instance.PlaySound(resetGravitySfx, SettingsManager.instance.soundEffectVolume);
            }
        }
    }
}
