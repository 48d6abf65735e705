/*
 * Builds a version label when the scene starts. It joins the inspector's version and patch, a
 * platform code and the first Changeset value read from an XML text asset. The result is stored in
 * the static versionInfo and shown in changeLogText, with the build date shown beside it.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ChangesetReader : MonoBehaviour
{
    public TextAsset GameAsset;
    public static string versionInfo = string.Empty;
    List<Dictionary<string, string>> levels = new List<Dictionary<string, string>>();

    private Dictionary<string, string> statusEntry;

    public Text changeLogText;
    public string version;
    public string patch;
    private string platformString;
    private string cheatString;

    public Font myFont;

    private float timer;

    [Space]
    public BuildDate buildDate;
    public Text buildDateText;

    // Use this for initialization
    void Start()
    {
        buildDateText.text = buildDate.currentBuildDate;

        GetVersion();

        XmlDocument XmlDoc = new XmlDocument();
        // With no resolver, LoadXml does not fetch external DTDs or entities that the asset
        // references.
        XmlDoc.XmlResolver = null;
        XmlDoc.LoadXml(GameAsset.text);        
        XmlNodeList levelList = XmlDoc.GetElementsByTagName("Status"); // array of the level nodes.
      
        foreach (XmlNode levelInfo in levelList)
        {
            XmlNodeList levelContent = levelInfo.ChildNodes;
            statusEntry = new Dictionary<string, string>();

            foreach (XmlNode levelsItens in levelContent)
            {
                if (levelsItens.Name == "Changeset")
                {
                    // Add throws if one Status element holds two Changeset children.
                    statusEntry.Add("Changeset", levelsItens.InnerText);
                }
            }           
            levels.Add(statusEntry);     
        } 

        string Changeset = string.Empty;
        // Only the first Status is used. This throws when the asset has no Status element, and it
        // leaves Changeset null when that entry has none.
        levels[0].TryGetValue("Changeset", out Changeset);

        versionInfo = version + "." + patch + "." + platformString + "." + Changeset + cheatString;

        changeLogText.text = versionInfo;
    }

    private void Update()
    {
        timer += Time.deltaTime;

        // Reassigns the font on every frame for the first second after the object starts, then
        // leaves it alone.
        if(timer < 1.0f)
        {
            changeLogText.font = myFont;
        }
    }

    private void GetVersion()
    {
        //----- WINDOWS -----
        platformString = "0";
        platformString = "1";
    }
}
