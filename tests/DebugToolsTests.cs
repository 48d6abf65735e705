// The developer tools: the music debug (J70).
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
				songs[i] = AudioClip.Create("Song" + i, 44100 * 60, 1, 44100, false);
			}
			debug.songs = songs;
		});
		Host.Frames(1);
		Assert.Contains("Carpenter", Host.ScreenTexts());
		Assert.Same(songs[5], debug.playingSong.clip);

		Tap(KeyCode.Alpha2);
		Assert.Same(songs[1], debug.playingSong.clip);
		Assert.True(debug.playingSong.isPlaying);
		Assert.Contains("Italy2", Host.ScreenTexts());
		Tap(KeyCode.Alpha8);
		Assert.Same(songs[7], debug.playingSong.clip);
		Assert.Contains("Need Air", Host.ScreenTexts());

		Tap(KeyCode.Alpha9);
		Assert.Same(songs[7], debug.playingSong.clip);
		Assert.True(debug.playingSong.isPlaying);

		Tap(KeyCode.Alpha0);
		Assert.False(debug.playingSong.isPlaying);
		Assert.Contains("No Song", Host.ScreenTexts());
	}
}
