// The saves: a slot saved and loaded back (J02) and the system settings in Settings.dat (J03).
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveTests : Scene
{
	/// <summary>
	/// The slot index is set before the chain is built, so it is already in place when the save or
	/// load step runs.
	/// </summary>
	static void ManageSave(int slot, EventManageSave.Types type)
	{
		SystemSaveSettings.instance.saveFileIndex = slot;
		Chain<EventManageSave>(step => step.type = type);
	}

	[Fact]
	public void TwoSlotsComeBackWithTheirOwnProgressAndAnEmptyOneChangesNothing()
	{
		Boot();
		SaveManager save = SaveManager.instance;
		save.cp_area = "Valley";
		save.totalOrbCount = 3;
		save.savedEventVariables.Add(1120);
		ManageSave(1, EventManageSave.Types.save);
		save.cp_area = "Town";
		save.totalOrbCount = 9;
		// The event list is not cleared between saves, so slot 2 holds both 1120 and 1200, as its
		// load checks below.
		save.savedEventVariables.Add(1200);
		ManageSave(2, EventManageSave.Types.save);
		// The restart keeps the same data folder, so both slot files are still there for the next
		// boot.
		Restart();

		Boot();
		save = SaveManager.instance;
		ManageSave(1, EventManageSave.Types.load);
		Assert.Equal("Valley", save.cp_area);
		Assert.Equal(3, save.totalOrbCount);
		Assert.Equal(new[] { 1120 }, save.savedEventVariables);
		ManageSave(2, EventManageSave.Types.load);
		Assert.Equal("Town", save.cp_area);
		Assert.Equal(9, save.totalOrbCount);
		Assert.Equal(new[] { 1120, 1200 }, save.savedEventVariables);
		// Slot 3 was never saved, so loading it leaves slot 2's area and orb count as they were.
		ManageSave(3, EventManageSave.Types.load);
		Assert.Equal("Town", save.cp_area);
		Assert.Equal(9, save.totalOrbCount);
	}

	[Fact]
	public void ThePickedLanguageAndThePacifistUnlockComeBackAfterARestart()
	{
		Boot();
		Host.Seconds(3.5f);
		// Three steps down and Return pick the language that the next boot reads back as index 3,
		// with the French prompt on screen.
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		// The ending: the run kept the rose, and the stats screen's enabler is in the scene.
		SaveManager.instance.rose = 1;
		Host.Build(() => new GameObject("StatsScreenEnabler").AddComponent<StatsScreenEnabler>());
		Chain<EventUnlockPacifistMode>();
		Assert.True(StatsScreenEnabler.instance.pacifistModeUnlockedInThisPlayThrough);
		Restart();

		Boot();
		Host.Seconds(3.5f);
		Assert.Equal(3, SystemSaveSettings.instance.languageIndex);
		Assert.Equal(1, SystemSaveSettings.instance.pacifistModeUnlocked);
		Assert.Contains("Une manette est recommandée", Host.ScreenTexts());
	}

	// A record of a type the game never saves, which notes when a load makes it.
	[Serializable]
	class Stranger
	{
		/// <summary>
		/// The field is static because the instance that a load would build is never returned to
		/// the test.
		/// </summary>
		public static bool made;

		[OnDeserialized]
		void Made(StreamingContext context)
		{
			made = true;
		}
	}

	[Fact]
	public void ASlotFileOrSettingsFileHoldingAnotherTypeIsRefusedBeforeThatTypeIsMade()
	{
		Boot();
		SystemSaveSettings.instance.saveFileIndex = 1;
		foreach (string name in new[] { "SaveSlot1.dat", "Settings.dat" })
		{
			using (FileStream file = File.Create(Path.Combine(dataFolder, name)))
			{
				// Each file gets a Stranger record in place of a slot or the settings.
				new BinaryFormatter().Serialize(file, new Stranger());
			}
		}
		// The flag is cleared just before the loads, so only a load can set it.
		Stranger.made = false;
		Assert.Throws<SerializationException>(() => PlatformScript.instance.Load());
		Assert.Throws<SerializationException>(() => PlatformScript.instance.LoadSettings());
		Assert.False(Stranger.made);
	}
}
