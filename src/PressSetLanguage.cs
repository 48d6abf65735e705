/*
 * Stores a fixed language index when pressed, after playing the confirm sound at the saved effect
 * volume.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public class PressSetLanguage : SettPressNode {

    public int languageIndex;

    [Header("Audio Files")]
    public AudioFiles confirmAudio;
    private float soundEffectVolume;

    public override void OnPress()
	{
        soundEffectVolume = SettingsManager.instance.ChangeValues(SystemSaveSettings.instance.soundEffectIndex, soundEffectVolume);
        SoundEffectManager.instance.PlaySound(confirmAudio, soundEffectVolume);

        // Only the saved index changes here; this method retranslates no text.
        SystemSaveSettings.instance.languageIndex = languageIndex;
        Debug.Log("Language press");
	}

}
