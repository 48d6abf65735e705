/*
 * Resets the keyboard or controller bindings to their defaults on press, after playing the confirm
 * sound; the plain keyboard and controller entries only play the sound.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public class PressRemap : SettPressNode 
{

	public RemapTypes remapType;

	[Header("Audio Files")]
	public AudioFiles confirmAudio;
    private float soundEffectVolume;

    public override void OnPress()
	{
        // The volume is re-read on every press.
        soundEffectVolume = SettingsManager.instance.ChangeValues(SystemSaveSettings.instance.soundEffectIndex, soundEffectVolume);
        SoundEffectManager.instance.PlaySound(confirmAudio, soundEffectVolume);
        switch (remapType)
        {
            case RemapTypes.keyboard:

                break;
            case RemapTypes.resetKeyboardToDefault:
                Debug.Log("Set keuyboard to default");
                RemapManagerKeyboard.instance.SetDefault();
                // Saving through Rewired's user data store right after SetDefault keeps the
                // restored defaults stored.
                ReInput.userDataStore.Save();
                break;
            case RemapTypes.controller:

                break;
            case RemapTypes.resetControllerToDefault:
                Debug.Log("Set controller to default");
                RemapManagerT.instance.SetDefault();
                ReInput.userDataStore.Save();
                break;
        }
	}

	public enum RemapTypes
	{
		keyboard,
		controller,
		resetKeyboardToDefault,
		resetControllerToDefault
	}

}
