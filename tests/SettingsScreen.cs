// The settings menu prefab, shared by the scenes that hold it (the main menu, the pause menu).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the settings menu in code. Prefab() puts a SettingsManager on a new prefab and fills each
/// page's node list through Row, which every other helper here goes through. InGame() starts from
/// Prefab() and adds two more main-page rows.
/// </summary>
public static class SettingsScreen
{
	/// <summary>
	/// The position of each name becomes its LanguageFile's languageIndex, and the array's length
	/// sets how many language files and language rows there are.
	/// </summary>
	static readonly string[] languages = { "English", "Svenska", "Italiano", "Français", "Deutsch", "Español" };

	// The settings prefab that the main menu and the pause menu put in their scenes: its pages, each a list of rows
	// the player moves through (main, audio, video, language, controls), and the keyboard and controller remap pages.
	public static GameObject Prefab()
	{
		GameObject prefab = Host.NewPrefab("Settings");
		// One AudioFiles instance is reused for every sound slot of the manager and of each row.
		AudioFiles click = Level.Sound("Click", 0.1f);
		SettingsManager settings = prefab.AddComponent<SettingsManager>();
		LabelLocalization onOff = settings.gameObject.AddComponent<LabelLocalization>();
		onOff.multipleStrings = new[] { "Settings_On", "Settings_Off" };
		onOff.delayFirstCustomStart = 0.1f;
		settings.navigationAudio = settings.confirmAudio = settings.backAudio = click;
		Transform root = settings.transform;
		settings.acceptButton = Menus.Label("Game_SaveContinue", root);
		settings.remapButtonText = Menus.Label("Settings_RemapHint", root);
		settings.settingsDescriptions = Menus.Child("Description", root).AddComponent<Text>();
		settings.switchJoyconText = Menus.Child("Joycons", root).AddComponent<Text>();
		settings.areYouSureNode = Menus.Label("Settings_AreYouSure", root).transform;
		settings.resolutionTexts = new[] { "640x360", "1280x720", "1920x1080", "2560x1440", "3840x2160" };
		settings.mainNode = Menus.Child("Main", root);
		settings.audioNode = Menus.Child("Audio", root);
		settings.languageNode = Menus.Child("Language", root);
		settings.videoNode = Menus.Child("Video", root);
		settings.controllerNode = Menus.Child("Controls", root);
		settings.remapKeyboardNode = Menus.Child("RemapKeyboard", root);
		settings.remapControllerNode = Menus.Child("RemapController", root);
		settings.gameplayNode = Menus.Child("Gameplay", root);
		// allNodes gathers the eight pages created just above, so these assignments must come
		// first or the array would hold nulls.
		settings.allNodes = new[] { settings.mainNode, settings.audioNode, settings.languageNode, settings.videoNode, settings.controllerNode, settings.remapKeyboardNode, settings.remapControllerNode, settings.gameplayNode };

		Open(settings, PressOpenCloseNodes.NodesToEnter.audio, "Settings_Audio", click);
		Open(settings, PressOpenCloseNodes.NodesToEnter.video, "Settings_Video", click);
		Open(settings, PressOpenCloseNodes.NodesToEnter.language, "Settings_Language", click);
		Open(settings, PressOpenCloseNodes.NodesToEnter.controller, "Settings_Controls", click);
		// Reset opens no page, so it uses Row directly, with no page to back out to like the other
		// main rows.
		Row<PressResetSettings>(settings.mainNodeList, settings.mainNode, "Settings_Reset", OrderNode.ParentNodes.main, OrderNode.NodesToEnter.none);

		// Adjust works out each row's parent from the page's object name, so these four rows get
		// ParentNodes.audio.
		Adjust(settings.audioNodeList, settings.audioNode, PressAdjustValues.AdjustTypes.soundEffects, "Settings_Sound", click);
		Adjust(settings.audioNodeList, settings.audioNode, PressAdjustValues.AdjustTypes.musicEffects, "Settings_Music", click);
		Adjust(settings.audioNodeList, settings.audioNode, PressAdjustValues.AdjustTypes.ambienceEffects, "Settings_Ambience", click);
		Adjust(settings.audioNodeList, settings.audioNode, PressAdjustValues.AdjustTypes.vibration, "Settings_Vibration", click);
		// Adjust sets only adjustType, so the resolution row's buttonType is set here on the
		// returned row.
		Adjust(settings.videoNodeList, settings.videoNode, PressAdjustValues.AdjustTypes.resolution, "Settings_Resolution", click).buttonType = PressAdjustValues.ButtonTypes.resolution;
		// These rows use Row directly, so their parent is passed as video. Their label ids come
		// from the enum name, for example "Settings_vSync".
		foreach (PressOnOff.TypeOfOnOffs type in new[] { PressOnOff.TypeOfOnOffs.fullscreen, PressOnOff.TypeOfOnOffs.vSync, PressOnOff.TypeOfOnOffs.adjustBrightness })
		{
			PressOnOff row = Row<PressOnOff>(settings.videoNodeList, settings.videoNode, "Settings_" + type, OrderNode.ParentNodes.video, OrderNode.NodesToEnter.main);
			row.onOffs = type;
			row.confirmAudio = click;
		}
		// For example "Italiano" sits at index 2, so it gets languageIndex 2 and the third
		// language row. These rows use the language name itself as their label id.
		settings.languageFiles = new LanguageFile[languages.Length];
		for (int i = 0; i < languages.Length; i++)
		{
			settings.languageFiles[i] = ScriptableObject.CreateInstance<LanguageFile>();
			settings.languageFiles[i].languageIndex = i;
			settings.languageFiles[i].languageString = languages[i];
			PressAdjustValues language = Adjust(settings.languageNodeList, settings.languageNode, PressAdjustValues.AdjustTypes.language, languages[i], click);
			language.buttonType = PressAdjustValues.ButtonTypes.language;
			language.langFile = settings.languageFiles[i];
		}

		// Because these pages are remap pages, Open puts both rows on the controls page, keyboard
		// first, and not on the main page.
		Open(settings, PressOpenCloseNodes.NodesToEnter.remapKeyboard, "Settings_RemapKeyboard", click);
		Open(settings, PressOpenCloseNodes.NodesToEnter.remapController, "Settings_RemapController", click);
		// Each remap manager sits on its page object, and its bindButtons list gets that page's
		// rows.
		RemapManagerKeyboard keyboard = settings.remapKeyboardNode.AddComponent<RemapManagerKeyboard>();
		RemapManagerT pad = settings.remapControllerNode.AddComponent<RemapManagerT>();
		// Both pages are filled in the same loop but keep separate lists, so each ends with 11
		// rows in the same order as its manager's bindButtons.
		for (int i = 0; i < 11; i++)
		{
			keyboard.bindButtons.Add(RemapRow<RemapButtonKeyboard>(settings.remapKeyboardNodeList, settings.remapKeyboardNode, OrderNode.ParentNodes.keyboardRemap));
			pad.bindButtons.Add(RemapRow<RemapButtonT>(settings.remapControllerNodeList, settings.remapControllerNode, OrderNode.ParentNodes.controllerRemap));
		}
		return prefab;
	}

	// The pause menu's settings prefab: the rows that only the game keeps end its main page, quit to the menu and the
	// credits.
	public static GameObject InGame()
	{
		// The full prefab is built first, so the two rows below come after Reset at the end of
		// mainNodeList: quit to menu first, then credits.
		GameObject prefab = Prefab();
		SettingsManager settings = prefab.GetComponent<SettingsManager>();
		foreach (bool credits in new[] { false, true })
		{
			PressQuitToMenu row = Row<PressQuitToMenu>(settings.mainNodeList, settings.mainNode, credits ? "Settings_Credits" : "Settings_QuitToMenu", OrderNode.ParentNodes.main, OrderNode.NodesToEnter.none);
			row.creditsInstead = credits;
			// Each of the two rows gets one condition, removeIfInMenu, on the OrderNode that Row
			// attached to its label.
			row.GetComponent<OrderNode>().settingsConditions = new[] { new SettingsConditions { removeIfRequirementMet = SettingsConditions.SettConditions.removeIfInMenu } };
		}
		return prefab;
	}

	// A row of the main page that opens a page; the controls page's rows open the remap pages.
	static void Open(SettingsManager settings, PressOpenCloseNodes.NodesToEnter page, string id, AudioFiles click)
	{
		// Remap rows go on the controls page with parent controller and back main. Every other row
		// goes on the main page with back none, and noteToLeave follows the same split.
		bool remap = page == PressOpenCloseNodes.NodesToEnter.remapKeyboard || page == PressOpenCloseNodes.NodesToEnter.remapController;
		PressOpenCloseNodes row = remap
			? Row<PressOpenCloseNodes>(settings.controllerNodeList, settings.controllerNode, id, OrderNode.ParentNodes.controller, OrderNode.NodesToEnter.main)
			: Row<PressOpenCloseNodes>(settings.mainNodeList, settings.mainNode, id, OrderNode.ParentNodes.main, OrderNode.NodesToEnter.none);
		row.noteToLeave = remap ? PressOpenCloseNodes.ParentNodes.controller : PressOpenCloseNodes.ParentNodes.main;
		row.nodeToEnter = page;
		// This nodeOrder belongs to PressOpenCloseNodes and is second for every Open row. The
		// OrderNode's own order is set separately in Row.
		row.nodeOrder = PressOpenCloseNodes.NodeOrders.second;
		row.confirmAudio = click;
	}

	static PressAdjustValues Adjust(List<OrderNode> list, GameObject page, PressAdjustValues.AdjustTypes type, string id, AudioFiles click)
	{
		// Enum.Parse with ignoreCase true turns the page name into its parent, so "Video" becomes
		// video. A page name with no matching member would throw ArgumentException.
		PressAdjustValues row = Row<PressAdjustValues>(list, page, id, (OrderNode.ParentNodes)System.Enum.Parse(typeof(OrderNode.ParentNodes), page.name, true), OrderNode.NodesToEnter.main);
		row.adjustType = type;
		row.navigationAudio = row.confirmAudio = click;
		return row;
	}

	// A row on a page: its label, its place in the page's list and the page that backing out of it returns to.
	static T Row<T>(List<OrderNode> list, GameObject page, string id, OrderNode.ParentNodes parent, OrderNode.NodesToEnter back) where T : Component
	{
		Text label = Menus.Label(id, page.transform);
		OrderNode node = label.gameObject.AddComponent<OrderNode>();
		node.parentNode = parent;
		node.nodeToEnter = back;
		// Callers here pass only none or main, so every row made by Row gets first. RemapRow sets
		// second on its own nodes because it doesn't go through Row.
		node.nodeOrder = back == OrderNode.NodesToEnter.controller ? OrderNode.NodeOrders.second : OrderNode.NodeOrders.first;
		list.Add(node);
		// The component T goes on the label's object, so the row's label, its OrderNode and its
		// behaviour share one GameObject.
		return label.gameObject.AddComponent<T>();
	}

	// A remap row: the action's name, its binding and the binding's glyph; the manager names the action.
	static T RemapRow<T>(List<OrderNode> list, GameObject page, OrderNode.ParentNodes parent) where T : Component
	{
		// A remap row is a plain child with an empty Text rather than a Menus.Label, because no
		// label id is given for it.
		GameObject row = Menus.Child("Remap", page.transform);
		row.AddComponent<Text>();
		row.AddComponent<LabelLocalization>();
		OrderNode node = row.AddComponent<OrderNode>();
		node.parentNode = parent;
		node.nodeToEnter = OrderNode.NodesToEnter.controller;
		node.nodeOrder = OrderNode.NodeOrders.second;
		list.Add(node);
		T button = row.AddComponent<T>();
		Text action = Menus.Child("Action", row.transform).AddComponent<Text>();
		Text binding = Menus.Child("Binding", row.transform).AddComponent<Text>();
		GameObject icon = Menus.Child("Icon", row.transform);
		icon.AddComponent<Text>();
		// The alternative binding's label is a private [SerializeField], set as the scene file sets it.
		typeof(T).GetField("altLabel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(button, Menus.Child("Alt", row.transform).AddComponent<Text>());
		// Both row types wire the same three children, action, binding and icon, through their own
		// fields.
		if (button is RemapButtonT padRow)
		{
			padRow.actionLabel = action;
			padRow.primaryLabel = binding;
			padRow.myRemapIcon = icon.AddComponent<RemapIcon>();
		}
		else if (button is RemapButtonKeyboard keyRow)
		{
			keyRow.actionLabel = action;
			keyRow.primaryLabel = binding;
			keyRow.myRemapIcon = icon.AddComponent<RemapIcon>();
		}
		return button;
	}
}
