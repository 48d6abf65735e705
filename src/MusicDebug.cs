/*
 * Debug music switcher: on start it shows the UI node and plays songs[5], and each frame the
 * number keys swap the clip on one shared AudioSource and set the label to match. Key 0 only stops
 * playback, while keys 1 to 8 map to songs[0] through songs[7], so the array needs at least eight
 * clips for every key to work.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicDebug : MonoBehaviour
{
    public GameObject uiNode;
    public AudioClip[] songs;
    public AudioSource playingSong;
    public Text songNameText;

    // Start is called before the first frame update
    void Start()
    {
        uiNode.SetActive(true);
        // Same clip and label as key 6, so the starting state matches what pressing 6 shows.
        playingSong.clip = songs[5];
        playingSong.Play();
        songNameText.text = "Carpenter";
    }

    // Update is called once per frame
    void Update()
    {
        // Each key is an independent if, so when several number keys go down in one frame the
        // highest one checked sets the final clip and label.
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            // Stopping leaves the clip assigned to playingSong; only the label changes.
            playingSong.Stop();
            songNameText.text = "No Song";
        }
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            playingSong.Stop();
            playingSong.clip = songs[0];
            playingSong.Play();

            songNameText.text = "Italy1";
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            playingSong.Stop();
            playingSong.clip = songs[1];
            playingSong.Play();
            songNameText.text = "Italy2";
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            playingSong.Stop();
            playingSong.clip = songs[2];
            playingSong.Play();
            songNameText.text = "Future1";
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            playingSong.Stop();
            playingSong.clip = songs[3];
            playingSong.Play();
            songNameText.text = "Future2";
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            playingSong.Stop();
            playingSong.clip = songs[4];
            playingSong.Play();
            songNameText.text = "Church";
        }
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            playingSong.Stop();
            playingSong.clip = songs[5];
            playingSong.Play();
            songNameText.text = "Carpenter";
        }
        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            playingSong.Stop();
            playingSong.clip = songs[6];
            playingSong.Play();
            songNameText.text = "Creepy";
        }
        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            playingSong.Stop();
            playingSong.clip = songs[7];
            playingSong.Play();
            songNameText.text = "Need Air";
        }
    }
}
