// The developer tools: the music debug (J70) and the bug report (J71).
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DebugToolsTests : Scene
{
	[Fact]
	public void NumberKeysSwitchTheTestTracksAndZeroStops()
	{
		MusicDebug debug = null;
		AudioClip[] songs = new AudioClip[8];
		Host.Build(() =>
		{
			debug = new GameObject("MusicDebug").AddComponent<MusicDebug>();
			debug.uiNode = new GameObject("UI");
			debug.uiNode.SetActive(false);
			debug.songNameText = debug.uiNode.AddComponent<Text>();
			debug.playingSong = debug.gameObject.AddComponent<AudioSource>();
			debug.playingSong.loop = true;
			for (int i = 0; i < songs.Length; i++)
			{
				// Each clip is 60 seconds of one channel at 44100 Hz, so 44100 * 60 samples.
				songs[i] = AudioClip.Create("Song" + i, 44100 * 60, 1, 44100, false);
			}
			debug.songs = songs;
		});
		// With no key pressed yet, the first frame already plays songs[5] and shows its name.
		Host.Frames(1);
		Assert.Contains("Carpenter", Host.ScreenTexts());
		Assert.Same(songs[5], debug.playingSong.clip);

		// Number key n plays songs[n - 1]: 2 gives songs[1], 8 gives songs[7].
		Tap(KeyCode.Alpha2);
		Assert.Same(songs[1], debug.playingSong.clip);
		Assert.True(debug.playingSong.isPlaying);
		Assert.Contains("Italy2", Host.ScreenTexts());
		Tap(KeyCode.Alpha8);
		Assert.Same(songs[7], debug.playingSong.clip);
		Assert.Contains("Need Air", Host.ScreenTexts());

		// Nine has no song of its own, so the one playing keeps on.
		Tap(KeyCode.Alpha9);
		Assert.Same(songs[7], debug.playingSong.clip);
		Assert.True(debug.playingSong.isPlaying);

		Tap(KeyCode.Alpha0);
		Assert.False(debug.playingSong.isPlaying);
		Assert.Contains("No Song", Host.ScreenTexts());
	}

	[Fact]
	public void ClosingTheBugReportHidesItAndRunsTimeUnlessThePauseMenuIsOpen()
	{
		BugReportManager report = null;
		new Valley().Play(save => { }, () =>
		{
			report = Level.New<BugReportManager>("BugReportManager");
			report.tool = Level.Child("Tool", report.transform);
			report.uiManager = Level.Child("UiManager", report.transform);
		});
		// The outside report tool is open, as it leaves the game (nothing in src opens it): time stopped, the cursor shown.
		Time.timeScale = 0f;
		Cursor.visible = true;
		report.CloseDebugManager();
		Assert.False(report.tool.activeSelf);
		Assert.False(Cursor.visible);
		Assert.Equal(1f, Time.timeScale);

		// With the pause menu open, closing still hides the tool but leaves the time scale at 0.
		Host.Seconds(0.5f);
		Tap(KeyCode.Tab);
		Assert.True(PauseManager.instance.pauseActive);
		Assert.Equal(0f, Time.timeScale);
		report.tool.SetActive(true);
		report.CloseDebugManager();
		Assert.False(report.tool.activeSelf);
		Assert.Equal(0f, Time.timeScale);
	}
}
