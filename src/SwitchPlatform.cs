/*
 * Provides a Switch backend for the platform interface. Its start-up gives PlatformScript the
 * Switch font when no font is set yet; the save and settings loaders report true, and its other
 * members perform no work.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SwitchPlatform : IManager
{
    public void MyStart()
    {
        // This requires PlatformScript.instance to exist already, and it keeps any font that was
        // chosen earlier.
        if (PlatformScript.instance.currentFont == null)
        {
            PlatformScript.instance.currentFont = PlatformScript.instance.NintendoSwitchFont;
        }
    }
    public void Save()
    {
    }

    public void Load()
    {
    }

    public bool LoadData()
    {
        return true;
    }

    public void ResetSave()
    {
    }

    #region Settings

    public virtual void SaveSettings()
    {
    }

    public virtual void LoadSettings()
    {
    }

    bool LoadSettingsData()
    {
        return true;
    }
    #endregion


    public void GetFont(string controllerName) { }

    public void RewardAchievement(string ach) { }

    public void VibrateController(float motorLevel, float duration) { }

}
