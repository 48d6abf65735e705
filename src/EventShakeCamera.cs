/*
 * Nudges the camera up and down around a fixed start position for a set number of shakes,
 * optionally with a sound that fades out afterwards. Trigger captures the start position and
 * starts ShakeCam. The next event fires either immediately or when the shake ends, as
 * finishBeforeTriggeringNext chooses. ShakeCam writes absolute camera positions with z fixed at
 * -10, so any other camera motion during the shake is overwritten.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventShakeCamera : EventBase
{
    [SerializeField] private bool finishBeforeTriggeringNext;

    /// <summary>
    /// If set, the camera returns to otherCameraPosition instead of where it stood when triggered.
    /// </summary>
    [HeaderAttribute("Only use the following if the screenshake resets the camera position if you moved it")]
    [SerializeField] private bool cameraAtOtherPosition;
    [SerializeField] private Transform otherCameraPosition;

    private Vector2 startPosition;

    [SerializeField] private AudioFiles shakeSound;
    [SerializeField] private bool playSound;

    public int shakes = 3;
    [SerializeField] private float timeBetweenPositionChange = 0.1f;

    public override void Trigger()
    {

        if (cameraAtOtherPosition == false) {
            startPosition = new Vector2(CameraScript.instance.gameObject.transform.position.x, CameraScript.instance.gameObject.transform.position.y);
        }
        else
        {
            startPosition = otherCameraPosition.position;
        }
        StartCoroutine(ShakeCam(timeBetweenPositionChange));

        if (finishBeforeTriggeringNext == false)
        {
            NextInLine();
        }
    }

    private IEnumerator ShakeCam(float waitTime)
    {
        AudioSource audioSource = null;

        if(playSound == true)
        {
           audioSource = SoundEffectManager.instance.PlaySound(shakeSound, SettingsManager.instance.soundEffectVolume);
        }

        // Each shake moves up 0.1, back, down 0.1 and back, with three waits; for example, 3
        // shakes at 0.1 s take about 0.9 s. WaitForSeconds uses scaled time, so a timeScale of 0
        // stalls the shake.
        for (int i = 0; i < shakes; i++)
        {
            float topHeight = 0.1f;

            Vector2 ranPos = new Vector2(startPosition.x, startPosition.y + topHeight);

            CameraScript.instance.gameObject.transform.position = new Vector3(ranPos.x, ranPos.y, -10);
            yield return new WaitForSeconds(waitTime);

            CameraScript.instance.gameObject.transform.position = new Vector3((startPosition.x), (startPosition.y), -10);
            yield return new WaitForSeconds(waitTime);

            float botHeight = -0.1f;

            Vector2 ranPos2 = new Vector2(startPosition.x, startPosition.y + botHeight);

            CameraScript.instance.gameObject.transform.position = new Vector3(ranPos2.x, ranPos2.y, -10);
            yield return new WaitForSeconds(waitTime);

            // No wait follows this reset, so between shakes the start position shows for only one
            // frame; the last reset leaves the camera at the start position.
            CameraScript.instance.gameObject.transform.position = new Vector3(startPosition.x, startPosition.y, -10);
        }

        if(playSound == true && audioSource != null)
        {
            // The sound keeps playing through the shake and fades only after the last movement.
            StartCoroutine(SoundFade(audioSource));
        }

        if (finishBeforeTriggeringNext == true)
        {
            NextInLine();
        }
    }

    private IEnumerator SoundFade(AudioSource audioSource)
    {
        float startVolume = audioSource.volume;

        // Lowers the volume by 0.01 per frame, so from 1.0 the fade takes about 100 frames at any
        // frame rate.
        while (audioSource.volume >0) 
        {
            audioSource.volume -= 0.01f;
            yield return new WaitForEndOfFrame();
        }

        audioSource.Stop();

        // Restores the original volume after stopping, so the source plays at its earlier level
        // next time.
        audioSource.volume = startVolume;

        yield return null;
    }
}
