// The pause menu of a level (J34): the map (J35), inventory and book (J36), skill tree (J37) and quitting (J39).
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PauseMenuTests : Scene
{
	readonly Valley valley = new Valley();

	PauseManager pause => valley.pause;

	void Play(System.Action<SaveManager> save)
	{
		valley.Play(save);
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
			Assert.Equal(-640f * page, valley.slidePanel.localPosition.x);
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
		valley.toWizard.Trigger();
		Host.Frames(2);
	}

	[Fact]
	public void AtTheWizardStepsSpendTheirCostsRefundAndResetGiveThemBackAndAllStepsGrantTheFeat()
	{
		AtTheWizard(4);
		Tap(KeyCode.Return);
		Tap(KeyCode.RightArrow);
		Tap(KeyCode.Return);
		Assert.Equal("01", valley.wizard.availableOrbCountText.text);
		// The third step costs 3.
		Tap(KeyCode.RightArrow);
		Tap(KeyCode.Return);
		Assert.Equal("01", valley.wizard.availableOrbCountText.text);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { SaveManager.instance.skillBlockOne, SaveManager.instance.skillBlockTwo, SaveManager.instance.skillBlockThree });

		// The ability button refunds the step under the cursor, the attack button every step.
		Tap(KeyCode.LeftArrow);
		Tap(KeyCode.C);
		Assert.Equal("03", valley.wizard.availableOrbCountText.text);
		Assert.Equal(0, SaveManager.instance.skillBlockTwo);
		Tap(KeyCode.X);
		Assert.Equal("04", valley.wizard.availableOrbCountText.text);
		Assert.Equal(0, SaveManager.instance.skillBlockOne);
		Tap(KeyCode.Escape);
		Assert.False(valley.wizard.skillTreeActive);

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
		Assert.Equal("00", valley.wizard.availableOrbCountText.text);
		Assert.Contains("ACH_ALLORBSUPGRADE", File.ReadAllLines(Path.Combine(dataFolder, "achievements.txt")));
	}

	// Playing from a slot that holds no file yet: to the pause menu's settings page, down to an entry (audio, video,
	// language, controls, reset, quit to menu, credits), pressing it.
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
		PressSettingsEntry(2, 5);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Restart();
		Host.Build(Level.Managers);
		SystemSaveSettings.instance.saveFileIndex = 2;
		SaveManager.instance.Load();
		Assert.Equal("Valley", SaveManager.instance.cp_area);
		Assert.Equal(7, SaveManager.instance.totalOrbCount);
		Assert.InRange(SaveManager.instance.gameplayTimer, 2f, 10f);

		Restart();
		PressSettingsEntry(3, 6);
		Assert.Equal("Credits", SceneManager.GetActiveScene().name);
		// The roll moves, and its skip fills, with game time: the pause's stop must not come along.
		Assert.Equal(1f, Time.timeScale);
		Assert.False(File.Exists(Path.Combine(dataFolder, "SaveSlot3.dat")));
	}
}
