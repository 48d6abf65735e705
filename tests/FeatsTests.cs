// The feats screen of the main menu's extras (J38).
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FeatsTests : Scene
{
	static string Tr(string id)
	{
		return TranslationsManager.instance.FindOutput(id);
	}

	// The extras' feats entry, which this build hides: it marks the feats screen open and enters it.
	static void EnterFeats()
	{
		MainMenuScript.instance.extraEnum = MainMenuScript.ExtraNodes.feats;
		FeatsScript.instance.EnterFeats();
		Host.Frames(2);
	}

	[Fact]
	public void FeatsShowEachPageWithLockedOnesHiddenAndTheCountOncePerVisit()
	{
		MainMenuTests.ToMainMenu();
		SystemSaveSettings.instance.killedSerpent = 1;
		SystemSaveSettings.instance.finishedGame = 1;
		FeatsScript feats = FeatsScript.instance;
		Text completed = feats.featsNode.GetComponentInChildren<FeatsCompleted>().GetComponent<Text>();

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
