/*
 * Counts lit eyes and, once opened, slides the two door halves apart along this object's up axis
 * before deactivating the door. LightEyes fires the Start trigger on the first litEyes animators,
 * so litEyes must not exceed eye.Length.
 */
using UnityEngine;

public class DemonDoor : MonoBehaviour
{
    public int litEyes;
    public Animator[] eye;
    public GameObject doorTop;
    public GameObject doorBot;

    public AudioFiles openDoorSound;
    public AudioFiles lightEyeSound;

    public Glow glow;

    private bool openDoor;
    private float timer;

    public void LightEyes()
    {
        for (int i = 0; i < litEyes; i++)
        {
            eye[i].SetTrigger("Start");
        }
    }

    public void AddLitEye()
    {
        litEyes++;
    }

    public void OpenDoor()
    {
        openDoor = true;
        SoundEffectManager.instance.PlaySound(openDoorSound, SettingsManager.instance.soundEffectVolume);
        glow.RemoveOrFadeOutGlow();
    }

    private void Update()
    {
        SlideOpenDoor();
    }

    private void SlideOpenDoor()
    {
        if (openDoor == false)
            return;

        // The halves move 2 units per second in opposite directions. After 3 seconds, about 6
        // units each, the object is deactivated, which also ends these Update calls.
        doorTop.transform.position += transform.up * 2 * Time.deltaTime;
        doorBot.transform.position -= transform.up * 2 * Time.deltaTime;

        timer += Time.deltaTime;

        if (timer > 3f)
        {
            gameObject.SetActive(false);
        }
    }
}
