/*
 * Pops a bubble after lifeTime seconds of game time scaled by the magic-circle slowdown. The pop
 * stops its child movement and removes the object one second later.
 */
using UnityEngine;

public class MireBubble : MonoBehaviour
{
    public float lifeTime;
    private float timer;
    public AudioFiles popSound;

    Animator anim;
    ConstantMovement constMove;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        constMove = GetComponentInChildren<ConstantMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        if (timer > lifeTime)
        {
            // Setting the timer to -20 keeps the pop from repeating during that final second. At a
            // factor of 1, firing again would take 20 seconds plus lifeTime.
            timer = -20;
            constMove.enabled = false;
            anim.SetTrigger("Destroy");
            SoundEffectManager.instance.PlaySound(popSound, SettingsManager.instance.soundEffectVolume);
            Destroy(gameObject, 1f);
        }
    }
}
