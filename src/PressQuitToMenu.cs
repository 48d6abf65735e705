/*
 * Handles the pause menu's final button: it either saves and returns to the main menu or loads the
 * Credits scene.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public class PressQuitToMenu : SettPressNode {

    public bool creditsInstead;

	public override void OnPress()
	{
        if (!creditsInstead)
        {
            // Cleared before Save, so the stored area is empty.
            SaveManager.instance.assistArea = string.Empty;
            PlatformScript.instance.Save();
            PauseManager.instance.QuitToMenu();
        }
		else
        {
            // The pause menu stopped time; the credits roll on it.
            Time.timeScale = 1;
            SceneManager.LoadScene("Credits");
        }
	}

}
