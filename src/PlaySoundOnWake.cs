/*
 * Plays one clip once, at Start, at the settings' effect volume.
 */
using UnityEngine;

public class PlaySoundOnWake : MonoBehaviour {
	public AudioFiles sound;

	void Start ()
	{
		SoundEffectManager.instance.PlaySound(sound, SettingsManager.instance.soundEffectVolume);
    }
}
