/*
 * Keeps one persistent platform object per run and forwards save, settings, achievement, font and
 * vibration calls to an IManager backend. Awake creates that backend as a SteamPlatform and spawns
 * the Steam manager prefab under this object. Start then runs the backend's own start-up.
 */
using System.Runtime.Serialization.Formatters.Binary;

using Rewired;
using UnityEngine;

public class PlatformScript : MonoBehaviour
{
    #region Variables
    private IManager manager;
    public static PlatformScript instance;
    private Player rewiredPlayer;

    [Header("Fonts")]
    public Font currentFont;
    public Font playstationFont, xboxFont, NintendoSwitchFont, keyboardFont, steamFont;

    [Header("Platform Managers")]
    public GameObject nintendoManager;
    public GameObject steamManager;
    public GameObject galaxyManager;
    #endregion

    #region Events
    void Awake()
    {
        // DontDestroyOnLoad only applies to root objects, so the object is detached first.
        if (transform.parent != null)
        {
            transform.parent = null;
        }
        // The first instance persists across scenes and any later copy destroys its own game
        // object.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // Only the surviving instance builds a backend, and only once, so a re-run Awake does not
        // spawn a second Steam manager.
        if (manager == null && instance == this)
        {
            manager = new SteamPlatform();
            GameObject steam = Instantiate(steamManager, transform.position, Quaternion.identity);

            // As a child of this persistent object, the spawned manager also survives scene loads.
            steam.transform.parent = transform;
        }
    }
    private void Start()
    {
        // Relies on Awake having set the backend, which Unity guarantees by calling Awake before
        // Start.
        manager.MyStart();
    }

    #endregion

    #region Functions
    public virtual void MyStart() { }

    public virtual void Save() { manager.Save(); }
    public virtual void Load() { manager.Load(); }

    public virtual void SaveSettings() { manager.SaveSettings(); }

    public virtual void LoadSettings() { manager.LoadSettings(); }

    public virtual void ResetSave() { manager.ResetSave(); }

    public virtual void RewardAchievement(string achievementName) { manager.RewardAchievement(achievementName); }

    public virtual void GetFont(string controllerName)
    {
        manager.GetFont(controllerName);
    }

    public virtual void UserManagement() { }

    public virtual void VibrateController(float motorLevel, float duration)
    {
        manager.VibrateController(motorLevel, duration);
    }


    #endregion
}
