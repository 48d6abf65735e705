/*
 * Provides platform services through local files and in-game UI rather than a store backend. Save
 * slots and settings go to binary files under Unity's persistent data path, achievements become
 * popups with flags kept in the system settings, and a controller name picks the glyph font. Save
 * and Load pass a data object to SaveManager to fill or apply, while the settings methods do the
 * same through SystemSaveSettings. The slot number is read from
 * SystemSaveSettings.instance.saveFileIndex on every call, so it must be set before Save, Load or
 * ResetSave run.
 */
using System.IO;
using Rewired;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DrmFreePlatform : IManager
{
	public static PlatformScript instance;

	public DrmFreePlatform()
	{
	}

	/// <summary>
	/// Gives UI text a font before any controller has been detected, using the keyboard glyphs as
	/// the default; a font chosen earlier is kept.
	/// </summary>
	public void MyStart()
	{
		if(PlatformScript.instance.currentFont == null)
		{
			PlatformScript.instance.currentFont = PlatformScript.instance.keyboardFont;
		}
	}

	public void Save()
	{
		int mySaveFileIndex = SystemSaveSettings.instance.saveFileIndex;


		// The empty string has no effect: slot index 2 gives "/SaveSlot2.dat", and the leading
		// slash joins it onto persistentDataPath.
		string mySaveFileName = "/SaveSlot" + "" + mySaveFileIndex + ".dat";
		BinaryFormatter bf = new BinaryFormatter();
		// File.Create replaces any existing slot file, so the previous save is gone from disk as
		// soon as this line runs.
		FileStream file = File.Create (Application.persistentDataPath + mySaveFileName); 

		var data = new DaldaliaData();
		var ms = new System.IO.MemoryStream();

		// SaveManager copies the live game state into data; only data is then written to the file.
		SaveManager.instance.InternalSave(data, ms);
		bf.Serialize(file, data);
		file.Close();
	}

	public void Load()
	{
		int mySaveFileIndex = SystemSaveSettings.instance.saveFileIndex;

		string mySaveFileName = "/SaveSlot" + "" + mySaveFileIndex + ".dat";

		// With no file for this slot, Load does nothing and the state already in memory stays as
		// it is.
		if (File.Exists(Application.persistentDataPath + mySaveFileName))
		{
			BinaryFormatter bf = new BinaryFormatter();
			// The binder from SaveManager decides which types the formatter resolves while reading
			// the file.
			bf.Binder = new SaveManager.SaveSlotBinder();
			FileStream file = File.Open(Application.persistentDataPath + mySaveFileName, FileMode.Open);
			DaldaliaData data = (DaldaliaData)bf.Deserialize(file);
			file.Close();

			// Runs only after the stream is closed, so the game state changes only once the whole
			// file has been read.
			SaveManager.instance.InternalLoad (data);
		}
	}

	/// <summary>
	/// Deletes the slot file before clearing the in-memory save, so a later Load finds nothing and
	/// the next Save starts from the reset state.
	/// </summary>
	public void ResetSave()
	{
		string mySaveFileName = "/SaveSlot" + "" + SystemSaveSettings.instance.saveFileIndex + ".dat";
		if(File.Exists (Application.persistentDataPath + mySaveFileName))
		{
			File.Delete (Application.persistentDataPath + mySaveFileName);
		}

		SaveManager.instance.ResetCurrentSave ();
	}

	/// <summary>
	/// Settings share one file across all slots; the method is virtual so a subclass can store them
	/// elsewhere.
	/// </summary>
	public virtual void SaveSettings()
	{
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create (Application.persistentDataPath + "/Settings.dat"); 

		var data = new SettingsData();
		var ms = new System.IO.MemoryStream();

		SystemSaveSettings.instance.InternalSave(data, ms);
		bf.Serialize(file, data);
		file.Close();
	}

	public virtual void LoadSettings()
	{
		if (File.Exists(Application.persistentDataPath + "/Settings.dat"))
		{
			BinaryFormatter bf = new BinaryFormatter();
			// Reuses the save-slot binder, so settings and slot files resolve types the same way.
			bf.Binder = new SaveManager.SaveSlotBinder();
			FileStream file = File.Open(Application.persistentDataPath + "/Settings.dat", FileMode.Open);
			SettingsData data = (SettingsData)bf.Deserialize(file);
			file.Close();

			SystemSaveSettings.instance.InternalLoad(data);
		}
	}

	/// <summary>
	/// Matching is exact and case-sensitive: "XInput Gamepad 1" selects the Xbox font, while any
	/// other name, including "XInput Gamepad 2", keeps the keyboard font set on the line below.
	/// </summary>
	public void GetFont(string controllerName)
	{
		PlatformScript.instance.currentFont = PlatformScript.instance.keyboardFont;

		if(controllerName == "Sony DualShock 4")
		{
			PlatformScript.instance.currentFont = PlatformScript.instance.playstationFont;
		}
		else if(controllerName == "XInput Gamepad 1")
		{
			PlatformScript.instance.currentFont = PlatformScript.instance.xboxFont;
		}
		else if(controllerName == "Pro Controller")
		{
			PlatformScript.instance.currentFont = PlatformScript.instance.NintendoSwitchFont;
		}
		else if(controllerName == "Steam Controller")
		{
			PlatformScript.instance.currentFont = PlatformScript.instance.steamFont;
		}

		// SettingsManager may not exist in the current scene; when it does, its texts are redrawn
		// with the new font.
		if(SettingsManager.instance != null)
		{
			SettingsManager.instance.UpdateFontOnTexts();
		}
	}

	/// <summary>
	/// Each known id shows its popup only while its flag is 0, then sets the flag to 1, so a
	/// repeated call for the same id shows nothing. An unknown id matches no branch but still
	/// reaches the save at the end.
	/// </summary>
	public void RewardAchievement(string ach)
	{
		if(ach == "KilledChainKnight" && SystemSaveSettings.instance.killedChainKnight == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_ChainKnight",2,0);
			SystemSaveSettings.instance.killedChainKnight = 1;
		}
		if(ach == "KilledSerpent" && SystemSaveSettings.instance.killedSerpent == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_Serpent",2,0);
			SystemSaveSettings.instance.killedSerpent = 1;
		}
		if(ach == "KilledStoneface" && SystemSaveSettings.instance.killedStoneface == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_Stoneface",2,0);
			SystemSaveSettings.instance.killedStoneface = 1;
		}
		if(ach == "KilledTentacle" && SystemSaveSettings.instance.killedTentacle == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_Tentacle",2,0);
			SystemSaveSettings.instance.killedTentacle = 1;
		}
		if(ach == "HundredPercentageAllAreas" && SystemSaveSettings.instance.hundredPercentageAllAreas == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_FullPercentage",2,0);
			SystemSaveSettings.instance.hundredPercentageAllAreas = 1;
		}
		if(ach == "AllOrbsUpgrades" && SystemSaveSettings.instance.allOrbUpgrades == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_AllOrbsUpgrade",2,0);
			SystemSaveSettings.instance.allOrbUpgrades = 1;
		}
		if(ach == "FinishedPacifist" && SystemSaveSettings.instance.finishedPacifist == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_FinishPacifist",2,0);
			SystemSaveSettings.instance.finishedPacifist = 1;
		}
		if(ach == "FinishedGame" && SystemSaveSettings.instance.finishedGame == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_FinishGame",2,0);
			SystemSaveSettings.instance.finishedGame = 1;
		}
		if(ach == "KnightEvent" && SystemSaveSettings.instance.knightEvent == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_KnightEvent",2,0);
			SystemSaveSettings.instance.knightEvent = 1;
		}
		if(ach == "TenOrbsPetalsTears" && SystemSaveSettings.instance.tenOrbsPetalsTears == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_TenCollectibles",2,0);
			SystemSaveSettings.instance.tenOrbsPetalsTears = 1;
		}
		if(ach == "DieInValleyWater" && SystemSaveSettings.instance.dieInValleyWater == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_ValleyWater",2,0);
			SystemSaveSettings.instance.dieInValleyWater = 1;
		}
		if(ach == "ReuniteFatherWithSon" && SystemSaveSettings.instance.reuniteFatherSon == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_ReuniteFather",2,0);
			SystemSaveSettings.instance.reuniteFatherSon = 1;
		}
		if(ach == "BridgeSneak" && SystemSaveSettings.instance.bridgeSneak == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_BridgeSneak",2,0);
			SystemSaveSettings.instance.bridgeSneak = 1;
		}
		if(ach == "FullAttackAbility" && SystemSaveSettings.instance.fullAttackAbility == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_FullAttack",2,0);
			SystemSaveSettings.instance.fullAttackAbility = 1;
		}
		if(ach == "DefeatAllGuardians" && SystemSaveSettings.instance.defeatAllGuardians == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_Guardians",2,0);
			SystemSaveSettings.instance.defeatAllGuardians = 1;
		}
		if(ach == "FinishChapterOne" && SystemSaveSettings.instance.finishChapterOne == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_ChapterOne",2,0);
			SystemSaveSettings.instance.finishChapterOne = 1;
		}
		if(ach == "FinishChapterTwo" && SystemSaveSettings.instance.finishChapterTwo == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_ChapterTwo",2,0);
			SystemSaveSettings.instance.finishChapterTwo = 1;
		}
		if(ach == "GhostFallThreeTimes" && SystemSaveSettings.instance.ghostFallThreeTimes == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_GhostFall",2,0);
			SystemSaveSettings.instance.ghostFallThreeTimes = 1;
		}
		if(ach == "BossAttackAbility" && SystemSaveSettings.instance.bossAttackAbility == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_BossAttack",2,0);
			SystemSaveSettings.instance.bossAttackAbility = 1;
		}
		if(ach == "NotBeingHitBoss" && SystemSaveSettings.instance.notBeingHitBoss == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_NotHitBoss",2,0);
			SystemSaveSettings.instance.notBeingHitBoss = 1;
		}
		if(ach == "DropBlockOnEnemy" && SystemSaveSettings.instance.dropBlockOnEnemy == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_DropBlock",2,0);
			SystemSaveSettings.instance.dropBlockOnEnemy = 1;
		}
		if(ach == "CatacombsAllLit" && SystemSaveSettings.instance.catacombsAllLit == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_CatacombsLit",2,0);
			SystemSaveSettings.instance.catacombsAllLit = 1;
		}
		if(ach == "TransformAllWarps" && SystemSaveSettings.instance.transformAllWarps == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_TransformWarp",2,0);
			SystemSaveSettings.instance.transformAllWarps = 1;
		}
		if(ach == "FinishChapterThree" && SystemSaveSettings.instance.finishChapterThree == 0)
		{
			InfoPopup.instance.ShowMessageFeats("TrophyName_FinishChapterThree",2,0);
			SystemSaveSettings.instance.finishChapterThree = 1;
		}
		// Writes the settings file on every call, even when no flag changed, which keeps the
		// awarded flags on disk.
		PlatformScript.instance.SaveSettings();
	}

	public void VibrateController(float motorLevel, float duration)
	{
		// Sets the level and duration for motor index 0 of the Rewired player held by
		// InputManager.
		InputManager.instance.rewiredPlayer.SetVibration(0, motorLevel, duration);
	}
}
