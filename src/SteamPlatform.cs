/*
 * Saves, loads and deletes the current save slot and the settings file as binary-formatted files
 * in Unity's persistent data folder, chooses the button-prompt font from a controller name, and
 * forwards achievements to Steam. Save data flows through SaveManager into a DaldaliaData object,
 * and settings through SystemSaveSettings into SettingsData, before the formatter writes them;
 * loading runs the same path in reverse. Each call reads SystemSaveSettings.saveFileIndex to pick
 * the slot, so switching slots only needs that index changed. Fonts live on the shared
 * PlatformScript instance, and achievements reach Steam only while SteamManager reports it is
 * initialized.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Steamworks;
using UnityEngine;

public class SteamPlatform : IManager
{
    #region Variables
    public static PlatformScript instance;
    #endregion
    /// <summary>
    /// Guarantees a non-null font at start-up without replacing one GetFont may already have set.
    /// </summary>
    public void MyStart()
    {
        if (PlatformScript.instance.currentFont == null)
        {
            PlatformScript.instance.currentFont = PlatformScript.instance.keyboardFont;
        }
    }

    public void Save()
    {
        int save = SystemSaveSettings.instance.saveFileIndex;
        // Index 0 yields "/SaveSlot0.dat" appended to persistentDataPath, so each index has its
        // own file.
        string saveName = "/SaveSlot" + save + ".dat";
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates an existing slot file, so the previous save is replaced as a
        // whole.
        FileStream file = File.Create(Application.persistentDataPath + saveName);

        DaldaliaData savedData = new DaldaliaData();
        MemoryStream ms = new MemoryStream();
        // SaveManager fills savedData; the formatter then writes only that object to the file, not
        // the memory stream.
        SaveManager.instance.InternalSave(savedData, ms);

        bf.Serialize(file, savedData);
        file.Close();
    }

    public void Load()
    {
        int save = SystemSaveSettings.instance.saveFileIndex;
        string saveName = "/SaveSlot" + save + ".dat";
        // When the slot file is absent, Load returns without touching the game state, leaving
        // whatever is in memory.
        if (File.Exists(Application.persistentDataPath + saveName))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder maps type names stored in the file to types during deserialization.
            bf.Binder = new SaveManager.SaveSlotBinder();
            FileStream file = File.Open(Application.persistentDataPath + saveName, FileMode.Open);

            // The cast throws if the file's root object is of a different type.
            DaldaliaData savedData = (DaldaliaData)bf.Deserialize(file);
            file.Close();

            SaveManager.instance.InternalLoad(savedData);
        }
    }

    public void ResetSave()
    {
        // Same slot path as Save and Load, so the file deleted is the one the current index points
        // to.
        string saveName = "/SaveSlot" + SystemSaveSettings.instance.saveFileIndex + ".dat";
        if (File.Exists(Application.persistentDataPath + saveName))
        {
            File.Delete(Application.persistentDataPath + saveName);
        }

        // The in-memory save is reset whether or not a file was found.
        SaveManager.instance.ResetCurrentSave();
    }

    public void GetFont(string controllerName)
    {
        // Each branch below replaces this default; an unlisted name such as "Generic Gamepad" ends
        // up with the Xbox font, not the keyboard one.
        PlatformScript.instance.currentFont = PlatformScript.instance.keyboardFont;
        if (controllerName == "Sony DualShock 4")
        {
            PlatformScript.instance.currentFont = PlatformScript.instance.playstationFont;
        }
        else if (controllerName == "XInput Gamepad 1")
        {
            PlatformScript.instance.currentFont = PlatformScript.instance.xboxFont;
        }
        else if (controllerName == "Pro Controller")
        {
            PlatformScript.instance.currentFont = PlatformScript.instance.NintendoSwitchFont;
        }
        else if (controllerName == "Steam Controller")
        {
            PlatformScript.instance.currentFont = PlatformScript.instance.steamFont;
        }
        else if (controllerName == "Keyboard")
        {
            PlatformScript.instance.currentFont = PlatformScript.instance.keyboardFont;
        }
        else
        {
            PlatformScript.instance.currentFont = PlatformScript.instance.xboxFont;
        }
        // Texts are refreshed only when a SettingsManager exists; the font choice is stored either
        // way.
        if (SettingsManager.instance != null)
        {
            SettingsManager.instance.UpdateFontOnTexts();
        }
    }

    #region Settings

    public virtual void SaveSettings()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // Settings share one file across all save slots, unlike the per-index slot files.
        FileStream file = File.Create(Application.persistentDataPath + "/Settings.dat");

        SettingsData settingsdata = new SettingsData();
        MemoryStream ms = new MemoryStream();
        SystemSaveSettings.instance.InternalSave(settingsdata, ms);

        bf.Serialize(file, settingsdata);
        file.Close();
    }

    public virtual void LoadSettings()
    {
        if (File.Exists(Application.persistentDataPath + "/Settings.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // Settings are read with the save-slot binder too.
            bf.Binder = new SaveManager.SaveSlotBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/Settings.dat", FileMode.Open);

            SettingsData settingsdata = (SettingsData)bf.Deserialize(file);
            file.Close();

            SystemSaveSettings.instance.InternalLoad(settingsdata);
        }
    }
    #endregion

    public void RewardAchievement(string ach)
    {
        // When Steam is not initialized the call is dropped and nothing is queued for later.
        if (SteamManager.Initialized)
        {
            // The checks are independent ifs comparing exact, case-sensitive strings, so each name
            // maps to at most one Steam achievement ID, and an unknown or misspelled name sets
            // nothing.
            if (ach == "KilledChainKnight")
            {
                SteamUserStats.SetAchievement("ACH_CHAINKNIGHT");
            }
            if (ach == "KilledSerpent")
            {
                SteamUserStats.SetAchievement("ACH_SERPENT");
            }
            if (ach == "KilledStoneface")
            {
                SteamUserStats.SetAchievement("ACH_STONEFACE");
            }
            if (ach == "KilledTentacle")
            {
                SteamUserStats.SetAchievement("ACH_TENTACLE");
            }
            if (ach == "HundredPercentageAllAreas")
            {
                SteamUserStats.SetAchievement("ACH_FULLPERCENTAGE");
            }
            if (ach == "AllOrbsUpgrades")
            {
                SteamUserStats.SetAchievement("ACH_ALLORBSUPGRADE");
            }
            if (ach == "FinishedPacifist")
            {
                SteamUserStats.SetAchievement("ACH_FINISHPACIFIST");
            }
            if (ach == "FinishedGame")
            {
                SteamUserStats.SetAchievement("ACH_FINISHGAME");
            }
            if (ach == "KnightEvent")
            {
                SteamUserStats.SetAchievement("ACH_KNIGHTEVENT");
            }
            if (ach == "TenOrbsPetalsTears")
            {
                SteamUserStats.SetAchievement("ACH_TENCOLLECTIBLES");
            }

            if (ach == "DieInValleyWater")
            {
                SteamUserStats.SetAchievement("ACH_VALLEYWATER");
            }
            if (ach == "ReuniteFatherWithSon")
            {
                SteamUserStats.SetAchievement("ACH_REUNITEFATHER");
            }
            if (ach == "BridgeSneak")
            {
                SteamUserStats.SetAchievement("ACH_BRIDGESNEAK");
            }
            if (ach == "FullAttackAbility")
            {
                SteamUserStats.SetAchievement("ACH_FULLATTACK");
            }
            if (ach == "DefeatAllGuardians")
            {
                SteamUserStats.SetAchievement("ACH_GUARDIANS");
            }
            if (ach == "FinishChapterOne")
            {
                SteamUserStats.SetAchievement("ACH_CHAPTERONE");
            }
            if (ach == "FinishChapterTwo")
            {
                SteamUserStats.SetAchievement("ACH_CHAPTERTWO");
            }
            if (ach == "FinishChapterThree")
            {
                SteamUserStats.SetAchievement("ACH_CHAPTERTHREE");
            }
            if (ach == "GhostFallThreeTimes")
            {
                SteamUserStats.SetAchievement("ACH_GHOSTFALL");
            }
            if (ach == "BossAttackAbility")
            {
                SteamUserStats.SetAchievement("ACH_BOSSATTACK");
            }
            if (ach == "NotBeingHitBoss")
            {
                SteamUserStats.SetAchievement("ACH_NOTHITBOSS");
            }
            if (ach == "DropBlockOnEnemy")
            {
                SteamUserStats.SetAchievement("ACH_DROPBLOCK");
            }
            if (ach == "CatacombsAllLit")
            {
                SteamUserStats.SetAchievement("ACH_CATACOMBSLIT");
            }

            if (ach == "TransformAllWarps")
            {
                SteamUserStats.SetAchievement("ACH_TRANSFORMWARP");
            }

            // StoreStats runs after every initialized call, even when no name matched, sending
            // pending achievement changes to Steam.
            SteamUserStats.StoreStats();
        }
    }

    public void VibrateController(float motorLevel, float duration)
    {
        Debug.Log("Vibrating - " + motorLevel + " is the motorlevel and " + duration + " is the duration.");
        // Only motor index 0 of the Rewired player is driven.
        InputManager.instance.rewiredPlayer.SetVibration(0, motorLevel, duration);
    }
}
