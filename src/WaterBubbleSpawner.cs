/*
 * While its position is on screen and the camera lerp has finished, spawns a bubble prefab every
 * spawnDelay seconds, with an optional sound. Off screen the timer does not advance.
 */
using UnityEngine;

public class WaterBubbleSpawner : MonoBehaviour {
    public float spawnDelay = 3;
    private float timer;
    public GameObject bubblePrefab;
    public float firstSpawn = 1f;

    Vector2 myScreenPos;
    public AudioFiles spawnSfx;

    // Update is called once per frame
    void Update() {
        myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
        float width = Screen.width;
        float height = Screen.height;
        if (myScreenPos.x > 0 && myScreenPos.x < width && myScreenPos.y > 0 && myScreenPos.y < height) {
            if (CameraScript.instance.curLerp >= CameraScript.instance.lerpTime) { 
                timer += Time.deltaTime;
                if (timer >= spawnDelay) {
                    Instantiate(bubblePrefab, transform.position, Quaternion.identity);
                    if (spawnSfx != null) {
                        SoundEffectManager.instance.PlaySound(spawnSfx, SettingsManager.instance.soundEffectVolume);
                    }
                    timer = 0;
                }
            } else {
                // During a camera transition the timer is primed, so the first bubble comes
                // firstSpawn seconds after it ends; defaults 3 and 1 give a timer of 2, so one
                // second.
                timer = spawnDelay - firstSpawn;
            }
        }
    }
}
