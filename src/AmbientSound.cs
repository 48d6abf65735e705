/*
 * Plays a looping ambient clip from an AudioFiles asset and ties its volume to the sound-effect
 * setting. Reset configures the AudioSource in the editor and Awake caches it. Start copies the
 * clip settings and starts playback. Update then sets the volume every frame from the playing
 * flag.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AmbientSound : MonoBehaviour
{
    [Header("Editor Variables")]
    public AudioFiles ambientFile;
    public bool playOnAwake;

    [Header("Runtime Variables")]
    public bool playing;

    private AudioSource ambientSource;

    /// <summary>
    /// Editor-time setup: a fully 3D looping source with linear rolloff between 0 and 0.01 units,
    /// moved to z -10.
    /// </summary>
    private void Reset()
    {
        ambientSource = GetComponent<AudioSource>();
        ambientSource.playOnAwake = playOnAwake;
        ambientSource.minDistance = 0f;
        ambientSource.maxDistance = 0.01f;
        ambientSource.spatialBlend = 1f;
        ambientSource.loop = true;
        ambientSource.rolloffMode = AudioRolloffMode.Linear;
        transform.position = new Vector3(transform.position.x, transform.position.y, -10);
    }

    void Awake()
    {
        ambientSource = GetComponent<AudioSource>();

    }

    void Start()
    {
        // Only the first clip of the AudioFiles entry is used.
        ambientSource.clip = ambientFile.audioClip[0];
        ambientSource.volume = ambientFile.volume;
        ambientSource.bypassReverbZones = ambientFile.bypassReverb;
        ambientSource.pitch = ambientFile.pitch;
        ambientSource.reverbZoneMix = ambientFile.reverbZoneMix;
        ambientSource.Play();
        playing = playOnAwake;
    }

    // Update is called once per frame
    void Update()
    {
        // Playback never stops here: when playing is false the source keeps running at zero
        // volume. For example, a file volume of 0.8 with a setting of 0.5 gives 0.4.
        if(playing == true)
        {
            ambientSource.volume = ambientFile.volume * SettingsManager.instance.soundEffectVolume;
        }
        else
        {
            ambientSource.volume = 0;
        }
    }



}
