/*
 * Editor asset for one sound: its clips and playback values. The ambience code reads only the
 * first clip and the volume.
 */
using UnityEngine;

public class AudioFiles : ScriptableObject
{
    public AudioClip[] audioClip;

    [Header("Effects & Values")]
    public bool bypassReverb = false;
    public bool fadeIn = false;
    public bool loop;
    [Range(0f, 1f)]
    public float volume = 1f;
    [Range(-3f, 3f)]
    public float pitch = 1f;
    [Range(0f, 1.1f)]
    public float reverbZoneMix = 1f;

    [Space]
    [TextArea]
    public string implementationInformation = string.Empty;
}
