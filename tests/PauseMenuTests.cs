// The pause menu of a level: opening it and its pages (J34), the map (J35), the inventory and the book (J36), the
// skill tree at the wizard (J37) and quitting to the menu or the credits (J39).
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PauseMenuTests : Scene
{
	PauseManager pause;
	RectTransform slidePanel;
	GameObject details;
	SkillTreeManager wizard;
	EventMoveSkillTreeToWizard toWizard;

	// A valley level of two rooms side by side (ids 1 and 2, area 9), Zoe in the first, with the HUD's banner and
	// popups, and its pause menu: the map of the two rooms and one of the town, the inventory's row (map, ring,
	// book), the skill tree's three rows of four steps (costs 1 to 4), shared with the wizard's tree, and settings.
	void Valley()
	{
		Level.Managers();
		Level.New<TranslationsManager>("TranslationsManager");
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
		pause.settingsNode = Menus.Settings();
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
		details = Menus.Child("ItemDetails", page);
		ItemPickupGui gui = details.AddComponent<ItemPickupGui>();
		gui.inventoryWindow = true;
		gui.parentNode = Menus.Child("Panel", details.transform);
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
		Inspector(wizard, "enoughOrbsForUpgradeText", Menus.Label("Pause_EnoughOrbs", wizard.transform));
		Menus.Fill(wizard);
		toWizard = npc.AddComponent<EventMoveSkillTreeToWizard>();
		toWizard.skillTreeManager = wizard;
	}

	// The level starts from the slot the file select loaded: what the save holds is set before the first frame.
	void Play(System.Action<SaveManager> save)
	{
		Host.RegisterScene(Level.Name, Valley);
		Host.Start(Level.Name);
		save(SaveManager.instance);
		Host.Seconds(0.5f);
	}

	// The map's piece of a room, as the pause menu shows it.
	Image Piece(int room)
	{
		return pause.mapPieces.First(p => p.roomId == room).GetComponent<Image>();
	}

	static string Tr(string id)
	{
		return TranslationsManager.instance.FindOutput(id);
	}

	[Fact]
	public void TabPausesTheShouldersTurnThePagesToTheEndsAndEscapeResumesAndSavesTheSettings()
	{
		Play(save => { });
		string settings = Path.Combine(dataFolder, "Settings.dat");
		Host.Seconds(2f);
		Assert.False(File.Exists(settings));

		Tap(KeyCode.Tab);
		Assert.True(pause.pauseActive);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(Color.white, pause.headerTexts[0].color);
		float zoeX = pl_Movement.instance.transform.position.x;
		// Right through inventory, skill tree and settings, and no further; then back to the map, and no further.
		foreach ((KeyCode key, int page) in new[] { (KeyCode.S, 1), (KeyCode.S, 2), (KeyCode.S, 3), (KeyCode.S, 3), (KeyCode.A, 2), (KeyCode.A, 1), (KeyCode.A, 0), (KeyCode.A, 0) })
		{
			Tap(key, 30);
			Assert.Equal(-640f * page, slidePanel.localPosition.x);
			Assert.Equal(Color.white, pause.headerTexts[page].color);
			Assert.Equal(Color.gray, pause.headerTexts[page == 0 ? 1 : 0].color);
		}
		Assert.Equal(zoeX, pl_Movement.instance.transform.position.x);

		Tap(KeyCode.Escape);
		Assert.False(pause.pauseActive);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(File.Exists(settings));
	}

	[Fact]
	public void EnteringARoomAddsItsPieceAndTheMapShowsThePiecesHerRoomAndEachAreasCompletion()
	{
		Play(save =>
		{
			save.map = 1;
			save.visibleMapPieces.AddRange(new[] { 1, 3 });
			save.areasVisited.AddRange(new[] { 9, 0 });
			save.collectedItems.Add(40);
		});
		Assert.True(Piece(1).enabled);
		Assert.False(Piece(2).enabled);

		// Out of the first room to the right: the camera turns to the second.
		Host.Press(KeyCode.RightArrow);
		Host.Seconds(2f);
		Host.Release(KeyCode.RightArrow);
		Host.Seconds(1f);
		Assert.Equal(new[] { 1, 3, 2 }, SaveManager.instance.visibleMapPieces);
		Assert.True(Piece(2).enabled);

		Tap(KeyCode.Tab);
		Assert.True(Piece(1).enabled && Piece(2).enabled && Piece(3).enabled);
		Assert.Equal(Piece(2).transform.position, pause.playerPositionMarker.transform.position);
		// The valley: both rooms and one of its two collectibles; the town: its room, none of its two collectibles.
		Assert.Contains(Tr("Map_Area9"), Host.ScreenTexts());
		Assert.Contains(Tr("Map_Completion") + " 75 %", Host.ScreenTexts());
		Tap(KeyCode.RightArrow);
		Assert.Contains(Tr("Map_Area0"), Host.ScreenTexts());
		Assert.Contains(Tr("Map_Completion") + " 33 %", Host.ScreenTexts());
	}

	[Fact]
	public void OwnedItemsOpenTheirDetailsALockedOneNothingAndTheBookTurnsToItsLastUnlockedPage()
	{
		// The map and the book owned, the ring not; two bosses beaten, so two pages written.
		Play(save =>
		{
			save.map = 1;
			save.book = 1;
			save.savedEventVariables.AddRange(new[] { 1005, 1007 });
		});
		ItemPickupGui panel = pause.itemPickup;
		Tap(KeyCode.Tab);
		Tap(KeyCode.S, 30);
		Tap(KeyCode.Return);
		Assert.True(panel.parentNode.activeInHierarchy);
		Assert.Contains(Tr("Item_map_Desc"), Host.ScreenTexts());
		Tap(KeyCode.Escape);
		Assert.False(panel.parentNode.activeInHierarchy);
		Assert.True(pause.pauseActive);

		Tap(KeyCode.RightArrow);
		Tap(KeyCode.Return);
		Assert.False(panel.parentNode.activeInHierarchy);
		Assert.DoesNotContain(Tr("Item_ring"), Host.ScreenTexts());

		Tap(KeyCode.RightArrow);
		Tap(KeyCode.Return);
		Assert.Contains(Tr("Book_Page1"), Host.ScreenTexts());
		Tap(KeyCode.RightArrow);
		Tap(KeyCode.RightArrow);
		Assert.Contains(Tr("Book_Page2"), Host.ScreenTexts());
		Assert.DoesNotContain(Tr("Book_Page1"), Host.ScreenTexts());
		Assert.DoesNotContain(Tr("Book_Page3"), Host.ScreenTexts());
		Tap(KeyCode.Escape);
		Assert.False(pause.book.activeSelf);
		Assert.True(pause.pauseActive);
	}

	// The three magics owned and the orbs to spend, at the wizard: his dialog ends in moving the tree to him.
	void AtTheWizard(int orbs)
	{
		Play(save =>
		{
			save.blockMagic = save.bubbleMagic = save.lightningMagic = 1;
			save.totalOrbCount = save.availableOrbsToSpend = orbs;
		});
		toWizard.Trigger();
		Host.Frames(2);
	}

	[Fact]
	public void AtTheWizardStepsSpendTheirCostsRefundAndResetGiveThemBackAndAllStepsGrantTheFeat()
	{
		AtTheWizard(4);
		Tap(KeyCode.Return);
		Tap(KeyCode.RightArrow);
		Tap(KeyCode.Return);
		Assert.Equal("01", wizard.availableOrbCountText.text);
		// The third step costs 3.
		Tap(KeyCode.RightArrow);
		Tap(KeyCode.Return);
		Assert.Equal("01", wizard.availableOrbCountText.text);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { SaveManager.instance.skillBlockOne, SaveManager.instance.skillBlockTwo, SaveManager.instance.skillBlockThree });

		// The ability button refunds the step under the cursor, the attack button every step.
		Tap(KeyCode.LeftArrow);
		Tap(KeyCode.C);
		Assert.Equal("03", wizard.availableOrbCountText.text);
		Assert.Equal(0, SaveManager.instance.skillBlockTwo);
		Tap(KeyCode.X);
		Assert.Equal("04", wizard.availableOrbCountText.text);
		Assert.Equal(0, SaveManager.instance.skillBlockOne);
		Tap(KeyCode.Escape);
		Assert.False(wizard.skillTreeActive);

		Restart();
		AtTheWizard(30);
		for (int row = 0; row < 3; row++)
		{
			Tap(KeyCode.Return);
			for (int step = 1; step < 4; step++)
			{
				Tap(KeyCode.RightArrow);
				Tap(KeyCode.Return);
			}
			Tap(KeyCode.DownArrow);
			Tap(KeyCode.LeftArrow);
			Tap(KeyCode.LeftArrow);
			Tap(KeyCode.LeftArrow);
		}
		Assert.Equal("00", wizard.availableOrbCountText.text);
		Assert.Contains("ACH_ALLORBSUPGRADE", File.ReadAllLines(Path.Combine(dataFolder, "achievements.txt")));
	}

	// Playing from a slot that holds no file yet: to the pause menu's settings page, down to an entry, pressing it.
	void PressSettingsEntry(int slot, int entry)
	{
		Play(save =>
		{
			save.cp_area = "Valley";
			save.totalOrbCount = 7;
		});
		SystemSaveSettings.instance.saveFileIndex = slot;
		Tap(KeyCode.Tab);
		for (int page = 1; page <= 3; page++)
		{
			Tap(KeyCode.S, 30);
		}
		for (int i = 0; i < entry; i++)
		{
			Tap(KeyCode.DownArrow);
		}
		Assert.False(File.Exists(Path.Combine(dataFolder, "SaveSlot" + slot + ".dat")));
		Tap(KeyCode.Return);
	}

	[Fact]
	public void QuitToMenuSavesTheSlotAndLoadsTheMenuAndTheCreditsEntryLoadsThemWithoutSaving()
	{
		PressSettingsEntry(2, 1);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Restart();
		Host.Build(Level.Managers);
		SystemSaveSettings.instance.saveFileIndex = 2;
		SaveManager.instance.Load();
		Assert.Equal("Valley", SaveManager.instance.cp_area);
		Assert.Equal(7, SaveManager.instance.totalOrbCount);
		Assert.InRange(SaveManager.instance.gameplayTimer, 2f, 10f);

		Restart();
		PressSettingsEntry(3, 2);
		Assert.Equal("Credits", SceneManager.GetActiveScene().name);
		Assert.False(File.Exists(Path.Combine(dataFolder, "SaveSlot3.dat")));
	}
}
