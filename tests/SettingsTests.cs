// The settings screen as the main menu's scene holds it: settings (J16), rebinding (J17) and localised labels (J18).
using System.IO;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : Scene
{
	// A later start of the program: the main menu, its press-start screen, then Settings.
	public static void OpenSettings()
	{
		MainMenuTests.ToMainMenu();
		Tap(KeyCode.Return);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
	}

	static readonly string[] actions = { "Right", "Left", "Up", "Down", "Jump", "Attack", "Use magic", "Use ability", "Change magic", "Change ability", "Inventory" };

	// Whether holding the key (or the pad's button) makes Zoe jump.
	static bool Jumps(System.Action press, System.Action release)
	{
		press();
		Host.Frame();
		bool jumps = InputManager.instance.rewiredPlayer.GetButton(InputManager.instance.aButton);
		release();
		Host.Frames(15);
		return jumps;
	}

	static bool Jumps(KeyCode key)
	{
		return Jumps(() => Host.Press(key), () => Host.Release(key));
	}

	static bool Jumps(Joystick pad, string element)
	{
		return Jumps(() => pad.Press(element), () => pad.Release(element));
	}

	// A button of the pad pressed and let go; a stick side is pushed and let go.
	static void Tap(Joystick pad, string element)
	{
		string[] stick = element.Split(':');
		if (stick.Length == 2)
		{
			pad.SetAxis(stick[0], float.Parse(stick[1]));
		}
		else
		{
			pad.Press(element);
		}
		Host.Frame();
		if (stick.Length == 2)
		{
			pad.SetAxis(stick[0], 0f);
		}
		else
		{
			pad.Release(element);
		}
		Host.Frames(15);
	}

	// The glyphs the pad's rows show, in order.
	static string Glyphs()
	{
		return string.Concat(RemapManagerT.instance.bindButtons.Select(row => row.myRemapIcon.myText.text));
	}

	[Fact]
	public void JumpMovesToAnotherKeyAndPadButtonsSwapButDuplicateGlyphsReset()
	{
		OpenSettings();
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Tap(KeyCode.Return);
		Assert.Equal(actions, RemapManagerKeyboard.instance.bindButtons.Select(row => row.actionLabel.text));

		// The rows take a key each in turn; Space, taken by the jump row, is skipped on the attack row.
		Tap(KeyCode.X);
		foreach (KeyCode key in new[] { KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.Space, KeyCode.Space, KeyCode.X, KeyCode.Escape, KeyCode.C, KeyCode.A, KeyCode.S, KeyCode.Tab })
		{
			Tap(key);
		}
		Assert.Equal("Space", RemapManagerKeyboard.instance.bindButtons[4].primaryLabel.text);
		Assert.Equal("X", RemapManagerKeyboard.instance.bindButtons[5].primaryLabel.text);
		Assert.True(Jumps(KeyCode.Space));
		Assert.False(Jumps(KeyCode.Return));

		// After a restart Space is still the A button: it opens the controls page, then the pad's remap page.
		Restart();
		OpenSettings();
		Assert.Equal("Space", RemapManagerKeyboard.instance.bindButtons[4].primaryLabel.text);
		Joystick pad = ReInput.controllers.AttachJoystick("XInput Gamepad 1");
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Space);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Space);

		// On the pad, A and B swap: jump and magic trade buttons, and the swap is kept.
		Assert.Equal(actions, RemapManagerT.instance.bindButtons.Select(row => row.actionLabel.text));
		Tap(pad, "X");
		foreach (string element in new[] { "D-Pad Right", "D-Pad Left", "D-Pad Up", "D-Pad Down", "B", "X", "A", "Y", "Left Shoulder", "Right Shoulder", "Start" })
		{
			Tap(pad, element);
		}
		Assert.Equal("ⒽⒻⒼⒺⒷⒹⒶⒸⒾⓁⒿ", Glyphs());
		Assert.True(Jumps(pad, "B"));

		// Up on the stick shows the same glyph as Up on the pad's cross: every row goes back to its default.
		Tap(pad, "X");
		foreach (string element in new[] { "D-Pad Right", "D-Pad Left", "D-Pad Up", "Left Stick Y:1", "B", "X", "A", "Y", "Left Shoulder", "Right Shoulder", "Start" })
		{
			Tap(pad, element);
		}
		Assert.Equal("ⒽⒻⒼⒺⒶⒹⒷⒸⒾⓁⒿ", Glyphs());
		Assert.True(Jumps(pad, "A"));

		// B is the back button again: it leaves the remap page for the controls page, then for the main page.
		Assert.False(Jumps(pad, "B"));
		Assert.Equal(Vector3.zero, SettingsManager.instance.controllerNode.transform.localPosition);
		Tap(pad, "B");
		Assert.Equal(Vector3.zero, SettingsManager.instance.mainNode.transform.localPosition);
	}

	[Fact]
	public void ThePadsRemapPageShowsTheBindingsOfAPadPluggedInAgainUnderAnotherId()
	{
		OpenSettings();
		// The first pad is unplugged after a second one came in: the player's pad has id 1.
		Joystick first = ReInput.controllers.AttachJoystick("XInput Gamepad 1");
		Joystick pad = ReInput.controllers.AttachJoystick("XInput Gamepad 1");
		ReInput.controllers.DetachJoystick(first);
		Assert.Equal(1, pad.id);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);

		Assert.Equal(actions, RemapManagerT.instance.bindButtons.Select(row => row.actionLabel.text));
		Assert.Equal("ⒽⒻⒼⒺⒶⒹⒷⒸⒾⓁⒿ", Glyphs());
		Assert.True(Jumps(pad, "A"));
	}

	// The value a row shows beside its name.
	static string Shows(string row)
	{
		GameObject go = GameObject.Find(row);
		return go.GetComponentsInChildren<Text>().First(text => text.gameObject != go && !text.text.StartsWith("<")).text;
	}

	[Fact]
	public void VolumesVideoAndResetAreKeptInSettingsDatAndReachTheSources()
	{
		OpenSettings();
		Tap(KeyCode.Return);
		Tap(KeyCode.RightArrow);
		Assert.Equal("10", Shows("Settings_Sound"));
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.LeftArrow);
		Tap(KeyCode.LeftArrow);
		Assert.Equal("8", Shows("Settings_Music"));
		Assert.Equal(0.8f, MenuMusicManager.instance.myAudioSource.volume, 3);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.LeftArrow);
		Assert.Equal("9", Shows("Settings_Ambience"));
		Tap(KeyCode.Escape);

		// A resolution confirmed stays; one left unconfirmed goes back when its countdown runs out.
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Tap(KeyCode.RightArrow);
		Assert.Contains("Save and continue", Host.ScreenTexts());
		Tap(KeyCode.Return);
		Assert.Equal(1280, Screen.width);
		Assert.Contains("Confirm 10", Host.ScreenTexts());
		Tap(KeyCode.Return);
		Host.Seconds(11f);
		Assert.Equal(1280, Screen.width);
		Tap(KeyCode.RightArrow);
		Tap(KeyCode.Return);
		Assert.Equal(1920, Screen.width);
		Host.Seconds(10.5f);
		Assert.Equal(1280, Screen.width);
		Assert.Equal("1280x720", Shows("Settings_Resolution"));

		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Assert.False(Screen.fullScreen);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Assert.Equal(0, QualitySettings.vSyncCount);
		Tap(KeyCode.Escape);
		Tap(KeyCode.Escape);
		Assert.True(File.Exists(Path.Combine(dataFolder, "Settings.dat")));

		// The next start reads them back: the level's music and ambience play at the volumes set.
		Restart();
		Audio.Register();
		Host.Start(Audio.Town);
		Host.Seconds(1.5f);
		Assert.Equal(0.8f * 0.5f, MusicManager.instance.myAudioSource.volume, 3);
		Assert.Equal(0.9f * 0.5f, AmbienceManager.instance.myAudioSource.volume, 3);

		// Reset puts every setting back to its default.
		Restart();
		OpenSettings();
		Assert.Equal("8", Shows("Settings_Music"));
		Assert.Equal("1280x720", Shows("Settings_Resolution"));
		for (int i = 0; i < 4; i++)
		{
			Tap(KeyCode.DownArrow);
		}
		Tap(KeyCode.Return);
		Tap(KeyCode.Return);
		Assert.Equal("10", Shows("Settings_Music"));
		Assert.Equal("10", Shows("Settings_Ambience"));
		Assert.Equal("640x360", Shows("Settings_Resolution"));
		Assert.Equal(1f, MenuMusicManager.instance.myAudioSource.volume, 3);
		Assert.Equal(640, Screen.width);
		Assert.True(Screen.fullScreen);
		Assert.Equal(1, QualitySettings.vSyncCount);
	}

	[Fact]
	public void LabelsAndPromptsFollowEachLanguagePicked()
	{
		string[] newGame = { "New game", "Nytt spel", "Nuova partita", "Nouvelle partie", "Neues Spiel", "Nueva partida" };
		string[] confirm = { "Confirm", "Bekräfta", "Conferma", "Confirmer", "Bestätigen", "Confirmar" };
		OpenSettings();
		Tap(KeyCode.DownArrow);
		for (int language = 0; language < newGame.Length; language++)
		{
			Tap(KeyCode.DownArrow);
			Tap(KeyCode.Return);
			for (int i = 0; i < language; i++)
			{
				Tap(KeyCode.DownArrow);
			}
			Tap(KeyCode.Return);
			Assert.Equal(newGame[language], GameObject.Find("FileSelect").GetComponent<Text>().text);
			Assert.Contains("Settings_Audio", Host.ScreenTexts());
			Tap(KeyCode.Escape);

			// The resolution's confirm prompt, which the settings script names by its id.
			Tap(KeyCode.UpArrow);
			Tap(KeyCode.Return);
			Tap(language % 2 == 0 ? KeyCode.RightArrow : KeyCode.LeftArrow);
			Tap(KeyCode.Return);
			Assert.Contains(confirm[language] + " 10", Host.ScreenTexts());
			Tap(KeyCode.Return);
			Tap(KeyCode.Escape);
		}
	}
}
