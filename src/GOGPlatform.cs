/*
 * Stores and restores one save slot and a shared settings file as binary-formatted files under
 * Unity's persistent data folder, and picks the button-prompt font from a controller name. Save
 * and Load go through SaveManager, which fills or applies a DaldaliaData object, while the
 * settings methods do the same with SystemSaveSettings and SettingsData.
 * SystemSaveSettings.saveFileIndex picks the slot file, so it must be set before Save, Load or
 * ResetSave runs. Fonts are written into the shared PlatformScript instance and pushed to
 * on-screen text through SettingsManager when it exists.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class GOGPlatform : IManager
{
    #region Variables
    public static PlatformScript instance;
    #endregion

    /// <summary>
    /// Only fills in the keyboard font when no font has been chosen yet, so an earlier GetFont
    /// result is kept.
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
        // With saveFileIndex 2 this gives "/SaveSlot2.dat"; the leading slash separates it from
        // persistentDataPath.
        string saveName = "/SaveSlot" + save + ".dat";
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any existing slot file, so the old contents are gone before the
        // new data is written.
        FileStream file = File.Create(Application.persistentDataPath + saveName);

        DaldaliaData savedData = new DaldaliaData();
        MemoryStream ms = new MemoryStream();
        SaveManager.instance.InternalSave(savedData, ms);

        bf.Serialize(file, savedData);
        file.Close();
    }

    public void Load()
    {
        int save = SystemSaveSettings.instance.saveFileIndex;
        string saveName = "/SaveSlot" + save + ".dat";
        // A missing slot file leaves the current game state untouched rather than resetting it.
        if (File.Exists(Application.persistentDataPath + saveName))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder decides how type names stored in the file are mapped to types while
            // reading.
            bf.Binder = new SaveManager.SaveSlotBinder();
            FileStream file = File.Open(Application.persistentDataPath + saveName, FileMode.Open);

            DaldaliaData savedData = (DaldaliaData)bf.Deserialize(file);
            file.Close();

            SaveManager.instance.InternalLoad(savedData);
        }
    }

    public void ResetSave()
    {
        int save = SystemSaveSettings.instance.saveFileIndex;
        string saveName = "/SaveSlot" + save + ".dat";
        if (File.Exists(Application.persistentDataPath + saveName))
        {
            File.Delete(Application.persistentDataPath + saveName);
        }

        // The in-memory save is reset even when no file existed.
        SaveManager.instance.ResetCurrentSave();
    }

    public void GetFont(string controllerName)
    {
        // Every branch below overwrites this default; names not listed, such as "XInput Gamepad
        // 2", fall to the Xbox font.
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
        // The chosen font is stored even without a SettingsManager; texts are only refreshed when
        // one exists.
        if (SettingsManager.instance != null)
        {
            SettingsManager.instance.UpdateFontOnTexts();
        }
    }

    #region Settings

    public virtual void SaveSettings()
    {
        BinaryFormatter bf = new BinaryFormatter();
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
            // Settings are read with the same binder as save slots.
            bf.Binder = new SaveManager.SaveSlotBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/Settings.dat", FileMode.Open);

            SettingsData settingsdata = (SettingsData)bf.Deserialize(file);
            file.Close();

            SystemSaveSettings.instance.InternalLoad(settingsdata);
        }
    }
    #endregion

    public void RewardAchievement(string ach) { }
    public void VibrateController(float motorLevel, float duration)
    {
        Debug.Log("Vibrating - " + motorLevel + " is the motorlevel and " + duration + " is the duration.");
        // Drives motor 0 of the Rewired player at motorLevel for the given duration.
        InputManager.instance.rewiredPlayer.SetVibration(0, motorLevel, duration);
    }
}
