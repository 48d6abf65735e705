/// <summary>
/// A platform back end (Steam, GOG, DRM-free, Switch) that PlatformScript forwards to.
/// </summary>
public interface IManager
{
    void MyStart();
    void Save();
    void Load();
    void SaveSettings();
    void LoadSettings();
    void ResetSave();
    void RewardAchievement(string achievementName);
    void GetFont(string controllerName);
    void VibrateController(float motorLevel, float duration);
}
