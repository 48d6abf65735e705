/*
 * Plays one clip each time the object is enabled, skipping silently if the clip or either manager
 * instance is missing.
 */
using UnityEngine;

public class PlaySoundOnEnable : MonoBehaviour {

	[SerializeField]
	private AudioFiles audioFile;

	void OnEnable ()
	{
		if(audioFile != null && SoundEffectManager.instance != null && SettingsManager.instance != null)
        {
			SoundEffectManager.instance.PlaySound(audioFile, SettingsManager.instance.soundEffectVolume);
		}
		
	}
}
