// The way into a scene as a player gets there: the first scene's persistent managers, the language picked on the
// splash screen with the keys, the main menu, then the scene loaded as the menu would load it.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class FrontEnd
{
	// language: the picker's row (0 English, 1 Svenska, 2 Italiano, 3 Français, 4 Deutsch, 5 Español).
	public static void Open(int language, string scene, Action build)
	{
		Host.RegisterScene(FirstScene.Name, FirstScene.Build);
		Host.RegisterScene(scene, build);
		Host.Start(FirstScene.Name);
		Host.Seconds(3.5f);
		for (int i = 0; i < language; i++)
		{
			Host.Tap(KeyCode.DownArrow);
			Host.Frames(15);
		}
		Host.Tap(KeyCode.Return);
		Host.Seconds(4f);
		SceneManager.LoadScene(scene);
		Host.Frames(2);
	}
}
