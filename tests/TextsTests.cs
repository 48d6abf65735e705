// The texts that the scripts name by id: in another language than English the popups, the banners
// and the rebinding rows show that language's text.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TextsTests : Scene
{
	static readonly List<Text> rowLabels = new List<Text>();

	// A level in which Zoe, walking right, takes an orb at x 8 and enters the first boss's room at x 14; its area
	// banner; and the settings' keyboard rebinding page with its first five rows (right, left, up, down, jump).
	static void Level()
	{
		global::Level.Build(5f);
		WorldPieces.Popups();
		WorldPieces.Pause();
		WorldPieces.Holder();
		WorldPieces.Marker("Orb", 1, 8f, 1f);
		Menus.Fill(global::Level.New<EnterAreaScript>("EnterAreaScript")).stringId = "AreaName_" + global::Level.Name;

		BossManager boss = global::Level.New<BossManager>("BossManager");
		boss.bossId = 1;
		boss.bossDoors = new BossDoorScript[0];
		boss.bossObject = new GameObject("ChainKnight");
		GameObject room = global::Level.Ground(15f, 2f, 2f, 4f, "BossRoomTrigger");
		room.layer = 0;
		room.AddComponent<EventTriggerEnter>().nextInLine = room.AddComponent<EventTriggerBossStart>();

		RemapManagerKeyboard remap = global::Level.New<RemapManagerKeyboard>("RemapManagerKeyboard");
		rowLabels.Clear();
		for (int i = 0; i < 5; i++)
		{
			GameObject row = Menus.Child("Row" + i, remap.transform);
			row.AddComponent<Text>();
			row.AddComponent<LabelLocalization>();
			row.AddComponent<OrderNode>();
			RemapButtonKeyboard button = Menus.Fill(row.AddComponent<RemapButtonKeyboard>());
			button.myRemapIcon = Menus.Child("Icon", row.transform).AddComponent<Text>().gameObject.AddComponent<RemapIcon>();
			remap.bindButtons.Add(button);
			rowLabels.Add(button.actionLabel);
		}
	}

	[Fact]
	public void PopupBannersAndRebindingRowsShowTheChosenLanguage()
	{
		// An earlier start saved Deutsch as the language.
		Host.Build(global::Level.Managers);
		SystemSaveSettings.instance.languageIndex = 4;
		PlatformScript.instance.SaveSettings();
		Restart();

		Host.Build(Level);
		HashSet<string> seen = new HashSet<string>();
		Host.Press(KeyCode.RightArrow);
		for (int i = 0; i < 5 * 60; i++)
		{
			Host.Frame();
			seen.UnionWith(Host.ScreenTexts());
		}
		Host.Release(KeyCode.RightArrow);
		Assert.Contains("Tal", seen);
		Assert.Contains("Du hast eine Kugel gefunden", seen);
		Host.Seconds(3f);
		Assert.Contains("Der Kettenritter", Host.ScreenTexts());

		// The settings' controller page opens the keyboard rebinding page (the settings menu presses the entry).
		SettingsManager settings = SettingsManager.instance;
		settings.controllerNode = Menus.Child("ControllerPage", settings.transform);
		settings.remapKeyboardNode = Menus.Child("RemapKeyboardPage", settings.transform);
		settings.remapButtonText = Menus.Label("Settings_Remap", settings.transform);
		settings.remapKeyboardNodeList = RemapManagerKeyboard.instance.bindButtons.ConvertAll(row => row.GetComponent<OrderNode>());
		PressOpenCloseNodes entry = Menus.Fill(Menus.Child("RemapKeyboardEntry", settings.controllerNode.transform).AddComponent<PressOpenCloseNodes>());
		entry.noteToLeave = PressOpenCloseNodes.ParentNodes.controller;
		entry.nodeToEnter = PressOpenCloseNodes.NodesToEnter.remapKeyboard;
		entry.OnPress();
		Assert.Equal(new[] { "Rechts", "Links", "Hoch", "Runter", "Springen" }, rowLabels.ConvertAll(t => t.text));
	}
}
