// Talking: an NPC's typed dialog with speakers, portraits, beeps and a yes/no question (J41).
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogTests : Scene
{
	static readonly Sprite farmerFace = Level.Sprite("FarmerFace");
	static readonly Sprite zoeFace = Level.Sprite("ZoeFace");

	// A line of a dialog file, as the asset holds it.
	static Dialog Line(string id, Dialog.Speakers speaker, Sprite portrait)
	{
		return new Dialog { id = id, speaker = speaker, portrait = portrait };
	}

	static DialogFiles File(string name, bool endWithQuestion, params Dialog[] lines)
	{
		DialogFiles file = ScriptableObject.CreateInstance<DialogFiles>();
		file.name = name;
		file.npcName = "Farmer";
		file.endWithQuestion = endWithQuestion;
		file.dialogs.AddRange(lines);
		return file;
	}

	// The dialog box with its yes/no labels, and the language texts it shows.
	static DialogGui Gui()
	{
		Level.New<TranslationsManager>("TranslationsManager");
		DialogGui gui = Menus.Fill(Level.New<DialogGui>("DialogGui"), 2);
		gui.objectInDialog = null;
		foreach (Text answer in gui.yesNoTexts)
		{
			answer.gameObject.AddComponent<LabelLocalization>().id = answer.name;
		}
		return gui;
	}

	// A level with Zoe at x 5 and, facing left at x 15, a farmer with two dialog files: a talk that ends with a
	// question (yes saves event 1, no saves event 2), then another.
	static void FarmerLevel()
	{
		Level.Build(5f);
		Gui();
		NpcScript farmer = Level.New<NpcScript>("Farmer");
		farmer.gameObject.AddComponent<SpriteRenderer>();
		farmer.transform.position = new Vector2(15f, Level.StandY(0f));
		farmer.transform.localScale = new Vector3(-1f, 1f, 1f);
		farmer.playerHeightPosition = 1f;
		farmer.playerPlacementPosition = new GameObject("FarmerPlayerPosition").transform;
		farmer.playerPlacementPosition.position = new Vector2(13f, Level.StandY(0f));
		farmer.dialogFiles.Add(File("FarmerFirst", true,
			Line("Farmer_Hello", Dialog.Speakers.npc, farmerFace),
			Line("Farmer_ZoeAnswers", Dialog.Speakers.zoe, zoeFace),
			Line("Farmer_WillYouHelp", Dialog.Speakers.npc, farmerFace)));
		farmer.dialogFiles.Add(File("FarmerAgain", false, Line("Farmer_Again", Dialog.Speakers.npc, farmerFace)));
		EventSetSaveEvent yes = Level.New<EventSetSaveEvent>("OnYes");
		yes.eventId = 1;
		farmer.eventOnYesAnswer = yes;
		EventSetSaveEvent no = Level.New<EventSetSaveEvent>("OnNo");
		no.eventId = 2;
		farmer.eventOnNoAnswer = no;
	}

	// The settings' sounds that the answer's navigation and confirm play.
	static void SettingsSounds()
	{
		SettingsManager.instance.navigationAudio = Level.Sound("Navigate");
		SettingsManager.instance.confirmAudio = Level.Sound("Confirm");
	}

	[Fact]
	public void UpBesideTheFarmerTalksAndTheChosenAnswerFiresItsEvent()
	{
		Host.Build(FarmerLevel);
		SettingsSounds();
		DialogGui gui = DialogGui.instance;
		Host.Frames(2);

		// Far away, Up does nothing.
		Tap(KeyCode.UpArrow);
		Assert.False(gui.parentNode.activeSelf);
		Assert.Equal(pl_States.ZoeStates.navigating, pl_States.instance.state);

		Host.Press(KeyCode.RightArrow);
		Host.Seconds(0.9f);
		Host.Release(KeyCode.RightArrow);
		Host.Frames(10);
		Tap(KeyCode.UpArrow, 6);
		Assert.True(Level.Playing("dialogDot"));
		Host.Seconds(1f);
		Assert.Equal(pl_States.ZoeStates.dialog, pl_States.instance.state);
		Assert.Contains("Farmer_Hello", gui.dialogText.text);
		Assert.Equal("Farmer", gui.speakerName.text);
		Assert.Same(farmerFace, gui.portrait.sprite);

		Tap(KeyCode.Return, 20);
		Assert.True(Level.Playing("zoeDialogDot"));
		Host.Seconds(1f);
		Assert.Contains("Farmer_ZoeAnswers", gui.dialogText.text);
		Assert.Equal("Zoe", gui.speakerName.text);
		Assert.Same(zoeFace, gui.portrait.sprite);

		Tap(KeyCode.Return);
		Host.Seconds(1f);
		Assert.Contains("Farmer_WillYouHelp", gui.dialogText.text);
		Assert.True(gui.questionNode.activeSelf);
		Tap(KeyCode.DownArrow);
		Assert.Equal(Color.white, gui.yesNoTexts[1].color);
		Tap(KeyCode.Return);
		Assert.Equal(new[] { 2 }, SaveManager.instance.savedEventVariables);
		Host.Seconds(0.5f);
		Assert.False(gui.parentNode.activeSelf);
		Assert.Equal(pl_States.ZoeStates.navigating, pl_States.instance.state);

		// The next talk is the next file.
		Tap(KeyCode.UpArrow);
		Host.Seconds(1f);
		Assert.Contains("Farmer_Again", gui.dialogText.text);
	}
}
