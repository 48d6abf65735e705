/*
 * Opens the reset-all confirmation: it sets a negative input delay, raises the reset flag and
 * moves areYouSureNode to (0, -39).
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public class PressResetSettings : SettPressNode 
{

	public override void OnPress()
	{
        SettingsManager.instance.settingsInputDelay = -0.5f;
		SettingsManager.instance.resetAllSettingsState = true;
		SettingsManager.instance.areYouSureNode.transform.localPosition = new Vector2(0f, -39f);
	}

}
