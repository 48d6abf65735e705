/*
 * Holds a static instance slot and inspector-editable settings for save data (mount name, path and
 * two buffer sizes), plus tracked controller and focus integers; none of its Unity hooks or public
 * methods read or change these fields.
 */
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

public class NintendoManager : MonoBehaviour
{
    #region Variables

    public static NintendoManager instance;

    public int resolutionIndexCheck;
    public int joyConLeft;
    public int joyConRight;
    public int gameInFocus;

    public string mountName = "saveData";
    /// <summary>
    /// The default path is the mount name "saveData" followed by ":/", so changing one default
    /// means changing the other to match.
    /// </summary>
    public string saveDataPath = "saveData:/";

    /// <summary>
    /// 64 * 1000 gives 64000, a decimal figure rather than 65536.
    /// </summary>
    public int journalSaveDataSize = 64 * 1000;
    public int loadBufferSize = 64 * 1000;

    #endregion

    #region Events
    private void OnGUI()
    {
    }

    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
    }


    #endregion

    #region Functions
    public void CheckIfSingleJoycon()
    {
    }


    public void initialize()
    {
    }

    void OnDestroy()
    {
    }
    #endregion

    public void StopVibrating()
    {
    }


}
