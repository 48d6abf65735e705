// The feats screen of the main menu's extras (J38).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FeatsTests : Scene
{
	FeatsScript feats;
	Text completed;

	// The main menu scene with its feats screen: two pages of three feats, the count label beside them.
	void MainMenu()
	{
		new GameObject("PlatformScript").AddComponent<PlatformScript>().steamManager = Host.NewPrefab("SteamManager");
		new GameObject("SystemSaveSettings").AddComponent<SystemSaveSettings>().firstEverStart = 1;
		new GameObject("SaveManager").AddComponent<SaveManager>();
		new GameObject("TranslationsManager").AddComponent<TranslationsManager>();
		new GameObject("FormatTime").AddComponent<FormatTime>();
		new GameObject("InputManager").AddComponent<InputManager>();
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		SoundEffectManager sounds = new GameObject("SoundEffectManager").AddComponent<SoundEffectManager>();
		sounds.availableSoundHolders.Add(sounds.gameObject.AddComponent<AudioSource>());
		Transform canvas = new GameObject("Canvas").AddComponent<Canvas>().transform;

		MainMenuScript menu = Menus.Child("MainMenu", canvas).AddComponent<MainMenuScript>();
		menu.settingsPrefab = Menus.Settings();
		menu.textWobble = new AnimationCurve(new Keyframe(0f, 1f));
		// The first entry reads "New game" while no slot holds a save.
		menu.noSaveFileMenuTexts.Add(Menus.Label("Game_FileSelect", menu.transform, "Game_NewGame", "Game_FileSelect").gameObject.AddComponent<OrderNode>());
		foreach (string id in new[] { "Game_Settings", "Game_Extra", "Game_Quit" })
		{
			menu.noSaveFileMenuTexts.Add(Menus.Label(id, menu.transform).gameObject.AddComponent<OrderNode>());
		}
		menu.saveFileMenuTexts.Add(Menus.Label("Game_Continue", menu.transform).gameObject.AddComponent<OrderNode>());
		menu.saveFileMenuTexts.AddRange(menu.noSaveFileMenuTexts);
		foreach (string id in new[] { "Game_About", "Game_Credits", "Game_Feats" })
		{
			menu.mainExtraTexts.Add(Menus.Label(id, menu.transform).gameObject.AddComponent<OrderNode>());
		}
		Menus.Fill(menu);
		FileSelect files = Menus.Fill(Menus.Child("FileSelect", canvas).AddComponent<FileSelect>(), 3);
		files.navigationList.AddRange(Enumerable.Range(1, 3).Select(i => Menus.Child("File" + i, files.transform)));
		Menus.Fill(Menus.Child("Brightness", canvas).AddComponent<BrightnessSetting>()).brightnessScene = BrightnessSetting.BrightnessScenes.inGame;

		feats = Menus.Child("Feats", canvas).AddComponent<FeatsScript>();
		feats.pages = new[]
		{
			Page(FeatsPages.AchievementType.killedSerpent, FeatsPages.AchievementType.bridgeSneak, FeatsPages.AchievementType.catacombsAllLit),
			Page(FeatsPages.AchievementType.finishedGame, FeatsPages.AchievementType.dieInValleyWater, FeatsPages.AchievementType.ghostFallThreeTimes),
		};
		feats.pages[0].midHidden = true;
		Menus.Fill(feats);
		completed = Menus.Label("Ach_Completed", feats.featsNode);
		completed.gameObject.AddComponent<FeatsCompleted>();
	}

	static FeatsPages Page(FeatsPages.AchievementType top, FeatsPages.AchievementType mid, FeatsPages.AchievementType bot)
	{
		return new FeatsPages
		{
			topAchievement = top, topFeatNameId = "Ach_" + top, topFeatDescriptionId = "Ach_" + top + "_Desc",
			midAchievement = mid, midFeatNameId = "Ach_" + mid, midFeatDescriptionId = "Ach_" + mid + "_Desc",
			botAchievement = bot, botFeatNameId = "Ach_" + bot, botFeatDescriptionId = "Ach_" + bot + "_Desc",
		};
	}

	static string Tr(string id)
	{
		return TranslationsManager.instance.FindOutput(id);
	}

	// The extras' feats entry, which this build hides: it marks the feats screen open and enters it.
	void EnterFeats()
	{
		MainMenuScript.instance.extraEnum = MainMenuScript.ExtraNodes.feats;
		feats.EnterFeats();
		Host.Frames(2);
	}

	[Fact]
	public void FeatsShowEachPageWithLockedOnesHiddenAndTheCountOncePerVisit()
	{
		Host.Build(MainMenu);
		SystemSaveSettings.instance.killedSerpent = 1;
		SystemSaveSettings.instance.finishedGame = 1;
		Host.Seconds(0.5f);

		EnterFeats();
		Assert.Contains(Tr("Ach_killedSerpent"), Host.ScreenTexts());
		Assert.Contains(Tr("Ach_Hidden"), Host.ScreenTexts());
		Assert.DoesNotContain(Tr("Ach_bridgeSneak"), Host.ScreenTexts());
		Assert.Contains(Tr("Ach_catacombsAllLit_Desc"), Host.ScreenTexts());
		Assert.Equal(Tr("Ach_Completed") + " 2/25", completed.text);

		Tap(KeyCode.RightArrow);
		Assert.Contains(Tr("Ach_finishedGame"), Host.ScreenTexts());
		Assert.Contains(Tr("Ach_dieInValleyWater"), Host.ScreenTexts());
		Assert.DoesNotContain(Tr("Ach_killedSerpent"), Host.ScreenTexts());
		Tap(KeyCode.RightArrow);
		Assert.Contains(Tr("Ach_finishedGame"), Host.ScreenTexts());

		// Back to the extras, then the feats once more.
		Tap(KeyCode.Escape);
		Assert.False(feats.inActiveFeats);
		EnterFeats();
		Assert.Contains(Tr("Ach_killedSerpent"), Host.ScreenTexts());
		Assert.Equal(Tr("Ach_Completed") + " 2/25", completed.text);
	}
}
