/*
 * A trigger zone that plays a sound effect when an object on layer 11 enters while the inventory's
 * musicBox value is 1. The sound is delayed by the camera's lerpTime. Separately, the zone can
 * pulse controller vibration on a fixed interval, and its gizmo shows the zone in the editor.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class EventMusicBoxRoom : EventBase
{
    private BoxCollider2D myCol;
    public AudioFiles soundEffect;

    public bool vibrationActive;
    public bool playOnTriggerEnter;

    private float vibrationTimer = 0;
    /// <summary>
    /// Seconds between vibration pulses.
    /// </summary>
    private float vibrationRate =2;

    private void Start()
    {
        //fix layer and collider in case it was set wrong
        gameObject.layer = 2;

        // Layer 2 is Unity's built-in Ignore Raycast layer; forcing isTrigger makes entries raise
        // OnTriggerEnter2D instead of blocking movement.
        myCol = GetComponent<BoxCollider2D>();
        myCol.isTrigger = true;

    }

    public override void Trigger()
    {
        if(playOnTriggerEnter)
        {
            // Invoke calls DelaySound by name after lerpTime seconds, while the chain continues at
            // once without waiting for the sound.
            Invoke("DelaySound", (float)CameraScript.instance.lerpTime);
        }
        NextInLine();

    }

    /// <summary>
    /// Plays the sound immediately, without the camera delay.
    /// </summary>
    public void PlaySound()
    {
        DelaySound();
    }

    void Update()
    {
        if (vibrationActive == true)
        {
            vibrationTimer += Time.deltaTime;
            if(vibrationTimer >= vibrationRate)
            {
                PlatformScript.instance.VibrateController(SettingsManager.instance.vibrationVolume, 0.1f);
                // The timer resets to 0 rather than subtracting the interval, so if a frame lands
                // at 2.03 s the spare 0.03 s is dropped.
                vibrationTimer = 0; 
            }
        }
        
    }

    private void DelaySound()
    {
        SoundEffectManager.instance.PlaySound(soundEffect, SettingsManager.instance.soundEffectVolume);
    }

    void OnDrawGizmos()
    {
        // Start does not run in edit mode, so the collider is fetched here when missing.
        if (myCol == null)
        {
            myCol = GetComponent<BoxCollider2D>();
        }

        Color newCol = Color.yellow;
        newCol.a = 0.5f;
            
        Gizmos.color = newCol;

        //set size based on collider and position based on transform
        Vector3 wireSize = myCol.size;
        Vector2 wirePos = transform.position;

        Gizmos.DrawCube(wirePos, wireSize);




    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.layer == 11 && InventoryManager.instance.musicBox == 1)
        {
            Trigger();
        }
    }


    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 11)
        {
       
        }
    }








}
