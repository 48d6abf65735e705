// The credits (J13): the lines and the backers roll with their headings in the chosen language, a held confirm
// skips to the main menu, and after a finished game the end of the roll leads to the stats screen.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CreditsTests : Scene
{
	static Text credits;
	static Image skipFill;

	// The Credits scene: the roll with one portrait, the backers' three columns under the end marker, the skip
	// fill, the black overlay, the step that goes to the main menu, and the scene's music.
	static void Credits()
	{
		new GameObject("InputManager").AddComponent<InputManager>();
		Level.Music().ending = Level.Song("Ending");

		Transform canvas = new GameObject("Canvas").AddComponent<Canvas>().transform;
		CreditsManager manager = new GameObject("CreditsManager").AddComponent<CreditsManager>();
		manager.transform.SetParent(canvas, false);
		credits = Menus.Child<Text>("CreditsText", canvas);
		manager.creditsText = credits;
		manager.holdSkipText = Menus.Child<Text>("HoldSkip", canvas);
		manager.thanksForPlayingText = Menus.Child<Text>("ThanksForPlaying", canvas).gameObject;
		manager.bottomOfCreditsPosition = Menus.Child<RectTransform>("Bottom", credits.transform);
		manager.topOfScreenPosition = Menus.Child<RectTransform>("Top", canvas);
		manager.topOfScreenPosition.localPosition = new Vector3(0f, 100f, 0f);
		manager.portraitsImages = new[] { Menus.Child<Image>("Portrait", canvas) };
		manager.namesTexts = new[] { Menus.Child<Text>("Name", canvas) };
		manager.titlesTexts = new[] { Menus.Child<Text>("Title", canvas) };
		skipFill = Menus.Child<Image>("SkipFill", canvas);
		manager.skipImage = skipFill;
		Image overlay = Menus.Child<Image>("BlackOverlay", canvas);
		overlay.color = Color.clear;
		Inspector(manager, "blackOverlay", overlay);
		EventTriggerNextArea toMenu = new GameObject("GoToMainMenu").AddComponent<EventTriggerNextArea>();
		toMenu.nextArea = "MainMenu";
		Inspector(manager, "GoToMainMenuEvent", toMenu);

		BackersCredits backers = Menus.Child<BackersCredits>("Backers", Menus.Child<RectTransform>("BackersBlock", manager.bottomOfCreditsPosition));
		for (int i = 0; i < 3; i++)
		{
			backers.backerText[i] = Menus.Child<Text>("Column" + i, backers.transform);
		}
	}

	[Fact]
	public void CreditsRollInTheChosenLanguageAndAHeldConfirmSkipsToTheMenu()
	{
		FrontEnd.Open(4, "Credits", Credits);
		string screen = string.Join("\n", Host.ScreenTexts());
		Assert.Contains("<color=#e2d4ac>Ein Spiel gemacht mit</color>", screen);
		Assert.Contains("<color=#f0efe3>Rewired</color>", screen);
		Assert.Contains("<color=#e2d4ac>Danke fürs Spielen</color>", screen);
		Assert.Contains("<color=#e2d4ac>Unsere Unterstützer</color>", screen);
		Assert.Contains("<color=#e2d4ac>Besonderer Dank</color>", screen);
		Assert.DoesNotContain("Credits_", screen);

		// The portrait shows first, then the roll moves up.
		float start = credits.transform.localPosition.y;
		Host.Seconds(9f);
		Assert.True(credits.transform.localPosition.y > start + 10f);

		// A short press does not skip; a held one fades out and loads the main menu.
		Tap(KeyCode.Return, 60);
		Host.Seconds(2f);
		Assert.Equal("Credits", SceneManager.GetActiveScene().name);
		Host.Press(KeyCode.Return);
		Host.Seconds(1.2f);
		Assert.Equal(1f, skipFill.fillAmount);
		Host.Seconds(2f);
		Host.Release(KeyCode.Return);
		Host.Frames(2);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

		// After a finished game the roll runs to its end and the stats screen follows, with the music kept.
		new GameObject("StatsScreenEnabler").AddComponent<StatsScreenEnabler>();
		SceneManager.LoadScene("Credits");
		Host.Seconds(20f);
		Assert.Equal("StatsScreen", SceneManager.GetActiveScene().name);
		Assert.NotNull(MusicManager.instance);
	}
}
