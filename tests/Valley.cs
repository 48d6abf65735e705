// A valley level as its scene holds it, for the tests of its pause menu and its HUD: two rooms side by side (ids 1
// and 2, area 9) with Zoe in the first, the level's managers, HUD, banner and popups, and its pause menu: the map of
// the two rooms and one of the town, the inventory's row (map, ring, book), the skill tree's three rows of four
// steps (costs 1 to 4), shared with the wizard's tree, and the settings page.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Valley
{
	public PauseManager pause;
	public RectTransform slidePanel;
	public SkillTreeManager wizard;
	public EventMoveSkillTreeToWizard toWizard;

	// The level, with more of its scene's objects if given, starts from the slot the file select loaded: what the
	// save holds is set before the first frame.
	public void Play(Action<SaveManager> save, Action more = null)
	{
		Host.RegisterScene(Level.Name, () =>
		{
			Build();
			more?.Invoke();
		});
		Host.Start(Level.Name);
		save(SaveManager.instance);
		Host.Seconds(0.5f);
	}

	void Build()
	{
		Level.Managers();
		WorldPieces.Popups();
		Level.New<FormatTime>("FormatTime");
		Menus.Fill(Level.New<CheckpointWarpManager>("CheckpointWarpManager"));
		Menus.Fill(Level.New<AssistModePopup>("AssistModePopup"));
		Menus.Fill(Level.New<EnterAreaScript>("EnterAreaScript"));
		Menus.Fill(Level.New<DialogGui>("DialogGui"));
		Level.Ground(40f, -1f, 80f, 2f);
		Level.Camera(new Vector2(20f, 10f));
		Level.Zoe(new Vector2(30f, Level.StandY(0f)));
		for (int room = 1; room <= 2; room++)
		{
			GameObject go = new GameObject("Room" + room);
			go.layer = LayerMask.NameToLayer("Ignore Raycast");
			go.transform.position = new Vector2(room * 40f - 20f, 10f);
			go.AddComponent<SpriteRenderer>();
			BoxCollider2D area = go.AddComponent<BoxCollider2D>();
			area.isTrigger = true;
			area.size = new Vector2(40f, 22f);
			ScrollCamRoom scroll = go.AddComponent<ScrollCamRoom>();
			scroll.roomId = room;
			scroll.areaIndex = 9;
		}

		Transform canvas = Level.New<Canvas>("Canvas").transform;
		pause = Menus.Child("PauseManager", canvas).AddComponent<PauseManager>();
		// Area names by index (0 to 15), then the completion label at 20.
		Menus.Strings(pause.gameObject, "", Enumerable.Range(0, 21).Select(i => i == 20 ? "Map_Completion" : "Map_Area" + i).ToArray());
		pause.pauseNode = Menus.Child("PauseNode", pause.transform);
		Menus.Child("BG", pause.pauseNode.transform);
		slidePanel = (RectTransform)Menus.Child("SlidePanel", pause.pauseNode.transform).transform;
		pause.mapSlideNode = Menus.Child("MapPage", slidePanel);
		pause.inventorySlideNode = Menus.Child("InventoryPage", slidePanel);
		pause.skillSlideNode = Menus.Child("SkillTreePage", slidePanel);
		pause.settingSlideNode = Menus.Child("SettingsPage", slidePanel);
		pause.hierarchyMapNode = pause.mapSlideNode.transform;
		pause.hierarchySettingsNode = pause.settingSlideNode.transform;
		pause.headerTexts = new[] { "Pause_Map", "Pause_Inventory", "Pause_SkillTree", "Pause_Settings", "Pause_Book" }.Select(id => Menus.Label(id, pause.pauseNode.transform)).ToArray();
		pause.settingsNode = SettingsScreen.InGame();
		Map();
		Inventory(pause.inventorySlideNode.transform);
		SkillTree(pause.skillSlideNode.transform);
		pause.enoughOrbsForUpgradeText = Menus.Label("Pause_EnoughOrbs", pause.skillSlideNode.transform);
		pause.transparencyColorOnSquares = new[] { Color.white, Color.grey };
		Menus.Fill(pause, 3);
	}

	// The map prefab: a piece for each valley room and one for the town, with the marker of her room.
	void Map()
	{
		pause.mapNode = Host.NewPrefab("Map");
		int[] areas = { 9, 9, 0 };
		for (int i = 0; i < 3; i++)
		{
			Image image = Menus.Child("Piece" + (i + 1), pause.mapNode.transform).AddComponent<Image>();
			image.sprite = Level.Sprite("Room");
			image.transform.localPosition = new Vector2(i * 20f, 0f);
			MapPiece piece = image.gameObject.AddComponent<MapPiece>();
			piece.roomId = i + 1;
			piece.areaIndex = areas[i];
		}
		pause.playerPositionMarker = Menus.Child("PlayerMarker", pause.mapSlideNode.transform).AddComponent<Image>();
		pause.selectedAreaSquares.AddRange(Enumerable.Range(0, 2).Select(i => Menus.Child("AreaSquare", pause.mapSlideNode.transform).AddComponent<Image>()));
		pause.completionistData = ScriptableObject.CreateInstance<CompletionistData>();
		pause.completionistData.valleyMapPieces.AddRange(new[] { 1, 2 });
		pause.completionistData.valleyCollectibles.AddRange(new[] { 40, 41 });
		pause.completionistData.townMapPieces.Add(3);
		pause.completionistData.townCollectibles.AddRange(new[] { 30, 31 });
	}

	// The inventory's row: the map, the ring and the book, each with its name, description and pickup texts; the
	// details panel; the book with four pages.
	void Inventory(Transform page)
	{
		InventoryItem.ItemTypes[] types = { InventoryItem.ItemTypes.map, InventoryItem.ItemTypes.ring, InventoryItem.ItemTypes.book };
		Image[] dots = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			string id = "Item_" + types[i];
			dots[i] = Menus.Child(id, page).AddComponent<Image>();
			Menus.Strings(dots[i].gameObject, id, id, id + "_Desc", id, id + "_Desc", id + "_Pickup", id + "_Pickup");
			dots[i].gameObject.AddComponent<InventoryItem>().itemType = types[i];
		}
		pause.rows = new[] { new InventoryNavigation { horizontalDots = dots } };
		ItemPickupGui gui = Menus.Child("ItemDetails", page).AddComponent<ItemPickupGui>();
		gui.inventoryWindow = true;
		gui.parentNode = Menus.Child("Panel", gui.transform);
		gui.itemImage = Menus.Child("ItemImage", gui.parentNode.transform).AddComponent<Image>();
		gui.itemNameText = Menus.Child("ItemName", gui.parentNode.transform).AddComponent<Text>();
		gui.itemDescriptionText = Menus.Child("ItemDescription", gui.parentNode.transform).AddComponent<Text>();
		gui.itemSecondDescriptionText = Menus.Child("ItemPickup", gui.parentNode.transform).AddComponent<Text>();
		gui.inputArrow = Menus.Child("InputArrow", gui.parentNode.transform);
		pause.itemPickup = gui;
		pause.book = Menus.Child("Book", page);
		pause.bookPages.AddRange(Enumerable.Range(1, 4).Select(i => Menus.Label("Book_Page" + i, pause.book.transform).gameObject));
		pause.book.SetActive(false);
	}

	// The skill tree: rows of block, bubble and lightning, steps one to four costing 1 to 4 orbs; the wizard's tree
	// shows the same steps.
	void SkillTree(Transform page)
	{
		pause.skillTreeNode = page;
		pause.movableSkillTreeObject = Menus.Child("SkillTree", page);
		pause.baseMagicColorIcons = new[] { Level.Sprite("Block"), Level.Sprite("Bubble"), Level.Sprite("Lightning") };
		string[] magics = { "block", "bubble", "light" };
		pause.skillRows = new InventoryNavigation[3];
		for (int row = 0; row < 3; row++)
		{
			SkillItem[] steps = new SkillItem[4];
			for (int i = 0; i < 4; i++)
			{
				string step = magics[row] + new[] { "One", "Two", "Three", "Four" }[i];
				steps[i] = Menus.Child(step, pause.movableSkillTreeObject.transform).AddComponent<SkillItem>();
				steps[i].gameObject.AddComponent<Image>();
				Menus.Strings(steps[i].gameObject, "Skill_" + step, "Skill_" + step + "_Status", "Skill_" + step + "_Desc");
				steps[i].skillType = (SkillItem.SkillTypes)System.Enum.Parse(typeof(SkillItem.SkillTypes), step);
				steps[i].orbCost = i + 1;
				Menus.Fill(steps[i]);
			}
			pause.skillRows[row] = new InventoryNavigation { horizontalDots = steps.Select(s => s.GetComponent<Image>()).ToArray() };
			new[] { pause.blockRow, pause.bubbleRow, pause.lightningRow }[row].AddRange(steps);
		}

		GameObject npc = new GameObject("Wizard");
		wizard = Menus.Child("WizardTree", npc.transform).AddComponent<SkillTreeManager>();
		Menus.Strings(wizard.gameObject, "", "Skill_Title", "Skill_Unlock", "Skill_CannotRefund", "Skill_NotEnoughOrbs");
		wizard.skillRows = pause.skillRows;
		wizard.blockRow = pause.blockRow;
		wizard.bubbleRow = pause.bubbleRow;
		wizard.lightningRow = pause.lightningRow;
		wizard.availableOrbCountText = Menus.Label("Skill_AvailableOrbs", wizard.transform);
		wizard.skillCostText = Menus.Label("Skill_Cost", wizard.transform);
		Level.Inspector(wizard, "enoughOrbsForUpgradeText", Menus.Label("Pause_EnoughOrbs", wizard.transform));
		Menus.Fill(wizard);
		toWizard = npc.AddComponent<EventMoveSkillTreeToWizard>();
		toWizard.skillTreeManager = wizard;
	}
}
