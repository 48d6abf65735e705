/*
 * Loads a comma-separated text asset from Resources for the language index in SystemSaveSettings
 * and splits it into two index-aligned lists: ids and display strings. FindOutput looks up an id
 * and returns its string, with marker characters swapped for input-binding glyphs. Which glyph a
 * marker gets depends on whether SettingsManager reports a controller. NewLanguage must run before
 * lookups succeed; until then every id comes back unchanged. A single instance persists across
 * scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TranslationsManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later copies destroy themselves in Awake.
    /// </summary>
    public static TranslationsManager instance;

    private TextAsset myTextFile;

    public bool splashScreen;

    /// <summary>
    /// Cleared and refilled on each NewLanguage call; FindOutput pairs them by shared index.
    /// </summary>
    public List<string> fullIds = new List<string>();
    public List<string> stringOutputs = new List<string>();

    string[] myLines;
    string[] myName;

    string[] myFullId;

    [SerializeField]
    bool printAllStringsInDebug;

    /// <summary>
    /// Holds only the most recent FindOutput result.
    /// </summary>
    string outPutString;

    /// <summary>
    /// This field keeps its value between KeyboardButton and ReplaceIcon calls; ReplaceMyIcon
    /// declares a local of the same name that hides it.
    /// </summary>
    char newIcon;

    void Awake()
    {
        // DontDestroyOnLoad only works on root objects, so the object is detached from its parent
        // first.
        transform.parent = null;

        if (instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        // Delayed by 0.2 seconds and invoked by name, so renaming NewLanguage silently stops the
        // first load.
        Invoke("NewLanguage", 0.2f);
    }

    /// <summary>
    /// Order matters: SplitAllLines reads the myTextFile that SetLanguage picks.
    /// </summary>
    public void NewLanguage()
    {
        SetLanguage();
        SplitAllLines();
    }

    void SetLanguage()
    {

        // With no SystemSaveSettings, English is used.
        if (SystemSaveSettings.instance != null)
        {
            // An index outside 0 to 5 matches no branch and leaves myTextFile as it was, which is
            // null before any load, so SplitAllLines would throw on it.
            if (SystemSaveSettings.instance.languageIndex == 0)
            {
                myTextFile = (TextAsset)Resources.Load("Daldalia_English_Export");
            }
            if (SystemSaveSettings.instance.languageIndex == 1)
            {
                myTextFile = (TextAsset)Resources.Load("Daldalia_Swedish_Export");
            }
            if (SystemSaveSettings.instance.languageIndex == 2)
            {
                myTextFile = (TextAsset)Resources.Load("Daldalia_Italian_Export");
            }
            if (SystemSaveSettings.instance.languageIndex == 3)
            {
                myTextFile = (TextAsset)Resources.Load("Daldalia_French_Export");
            }
            if (SystemSaveSettings.instance.languageIndex == 4)
            {
                myTextFile = (TextAsset)Resources.Load("Daldalia_German_Export");
            }
            if (SystemSaveSettings.instance.languageIndex == 5)
            {
                myTextFile = (TextAsset)Resources.Load("Daldalia_Spanish_Export");
            }
        }
        else
        {
            myTextFile = (TextAsset)Resources.Load("Daldalia_English_Export");
        }

    }
    void SplitAllLines()
    {
        Debug.Log("Splitting lines");

        // Clearing first keeps a language switch from appending to the previous language's
        // entries.
        fullIds.Clear();
        stringOutputs.Clear();
        myLines = null;
        myName = null;
        myFullId = null;
        // Each line of the file with at least two commas adds exactly one entry to both lists, so
        // fullIds and stringOutputs stay index-aligned.
        myLines = myTextFile.text.Split("\n"[0]);

        // Splitting on '\n' alone leaves any '\r' from CRLF files at the end of the last field.
        foreach (string lines in myLines)
        {
            // Split into at most three fields, so commas after the second stay in the text. For
            // example, "menu_start,note,Start, Game" gives "Start, Game". Lines with fewer than
            // two commas are skipped, because field 2 is read.
            myName = lines.Split(new string[] { "," }, 3, System.StringSplitOptions.None);
            if (myName.Length < 3)
            {
                continue;
            }

            // Element 0 is the text before the first comma, the same as myName[0].
            myFullId = lines.Split(new string[] { "," }, 2, System.StringSplitOptions.None);

            fullIds.Add(myFullId[0]);

            if (printAllStringsInDebug)
            {
                for (int i = 0; i < myName.Length; i++)
                {
                    Debug.Log("Number: " + i);
                    Debug.Log(myName[i]);
                }
            }

            stringOutputs.Add(myName[2]);
        }
    }

    /// <summary>
    /// Linear search where the first matching id wins. An unknown id is returned as given, so
    /// missing keys show up as raw ids on screen. Icons are replaced on every call, so the text
    /// follows the current input device.
    /// </summary>
    public string FindOutput(string id)
    {
        for (int i = 0; i < fullIds.Count; i++)
        {
            if (fullIds[i] == id)
            {
                string MyOutPutString = stringOutputs[i];
                outPutString = ReplaceMyIcon(MyOutPutString);
                return outPutString;
            }
        }
        return id;
    }

    /// <summary>
    /// Walks an unchanged copy of the text, and for each of the sixteen markers U+24B6 through
    /// U+24C5 it replaces every occurrence in the working string at once. A repeated marker is
    /// therefore handled on its first hit; later hits find nothing left to replace.
    /// </summary>
    public string ReplaceMyIcon(string myString)
    {
        int counter = 0;
        char newIcon;

        char oneSymbol;

        string sentence = myString;
        for (int i = 0; i < sentence.Length; i++)
        {
            oneSymbol = sentence[i];
            counter++;
            if (oneSymbol == '\u24B6' || oneSymbol == '\u24B7' || oneSymbol == '\u24B8' || oneSymbol == '\u24B9' || oneSymbol == '\u24BA' || oneSymbol == '\u24BB' || oneSymbol == '\u24BC' || oneSymbol == '\u24BD' || oneSymbol == '\u24BE' || oneSymbol == '\u24BF' || oneSymbol == '\u24C0' || oneSymbol == '\u24C1' || oneSymbol == '\u24C2' || oneSymbol == '\u24C3' || oneSymbol == '\u24C4' || oneSymbol == '\u24C5')
            {
                // A controller uses RemapManagerT glyphs and otherwise keyboard glyphs from
                // RemapManagerKeyboard.
                if (SettingsManager.instance != null)
                {
                    if (SettingsManager.instance.controllerIsPluggedIn)
                    {
                        newIcon = ReplaceIcon(oneSymbol);
                        myString = myString.Replace(oneSymbol, newIcon);
                    }
                    else
                    {
                        newIcon = KeyboardButton(oneSymbol);
                        myString = myString.Replace(oneSymbol, newIcon);
                    }
                }
                else
                {
                    // ReplaceIcon returns straight away when SettingsManager is missing, so here
                    // the marker becomes whatever the newIcon field last held, '\0' if it was
                    // never set.
                    newIcon = ReplaceIcon(oneSymbol);
                    myString = myString.Replace(oneSymbol, newIcon);
                }
            }
        }
        return myString;
    }

    /// <summary>
    /// Maps a marker to a bindButtons slot, for example U+24B6 to slot 4 and U+24BD to slot 0. It
    /// covers eleven markers with the same slot table as ReplaceIcon, so the two must be changed
    /// together. A marker with no branch returns the field's previous value.
    /// </summary>
    private char KeyboardButton(char myChar)
    {
        if (myChar == '\u24B6')
        {
            newIcon = RemapManagerKeyboard.instance.bindButtons[4].myRemapIcon.myChar;
        }
        if (myChar == '\u24B7')
        {
            newIcon = RemapManagerKeyboard.instance.bindButtons[6].myRemapIcon.myChar;
        }
        if (myChar == '\u24B8')
        {
            newIcon = RemapManagerKeyboard.instance.bindButtons[7].myRemapIcon.myChar;
        }
        if (myChar == '\u24B9')
        {
            newIcon = RemapManagerKeyboard.instance.bindButtons[5].myRemapIcon.myChar;
        }
        if (myChar == '\u24BA')
        {
            newIcon = RemapManagerKeyboard.instance.bindButtons[3].myRemapIcon.myChar;
        }
        if (myChar == '\u24BB')
        {
            newIcon = RemapManagerKeyboard.instance.bindButtons[1].myRemapIcon.myChar;
        }
        if (myChar == '\u24BC')
        {
            newIcon = RemapManagerKeyboard.instance.bindButtons[2].myRemapIcon.myChar;
        }
        if (myChar == '\u24BD')
        {
            newIcon = RemapManagerKeyboard.instance.bindButtons[0].myRemapIcon.myChar;
        }
        if (myChar == '\u24BE')
        {
            newIcon = RemapManagerKeyboard.instance.bindButtons[8].myRemapIcon.myChar;
        }
        if (myChar == '\u24BF')
        {
            newIcon = RemapManagerKeyboard.instance.bindButtons[10].myRemapIcon.myChar;
        }
        if (myChar == '\u24C1')
        {
            newIcon = RemapManagerKeyboard.instance.bindButtons[9].myRemapIcon.myChar;
        }

        return newIcon;
    }

    /// <summary>
    /// Same marker-to-slot table as KeyboardButton, read from RemapManagerT. Each branch also
    /// requires a plugged-in controller; otherwise the field's previous value is returned.
    /// </summary>
    private char ReplaceIcon(char myChar)
    {
        if (SettingsManager.instance == null)
        {
            return newIcon;
        }
        if (myChar == '\u24B6' && SettingsManager.instance.controllerIsPluggedIn)
        {
            newIcon = RemapManagerT.instance.bindButtons[4].myRemapIcon.myChar;
        }
        if (myChar == '\u24B7' && SettingsManager.instance.controllerIsPluggedIn)
        {
            newIcon = RemapManagerT.instance.bindButtons[6].myRemapIcon.myChar;
        }
        if (myChar == '\u24B8' && SettingsManager.instance.controllerIsPluggedIn)
        {
            newIcon = RemapManagerT.instance.bindButtons[7].myRemapIcon.myChar;
        }
        if (myChar == '\u24B9' && SettingsManager.instance.controllerIsPluggedIn)
        {
            newIcon = RemapManagerT.instance.bindButtons[5].myRemapIcon.myChar;
        }
        if (myChar == '\u24BA' && SettingsManager.instance.controllerIsPluggedIn)
        {
            newIcon = RemapManagerT.instance.bindButtons[3].myRemapIcon.myChar;
        }
        if (myChar == '\u24BB' && SettingsManager.instance.controllerIsPluggedIn)
        {
            newIcon = RemapManagerT.instance.bindButtons[1].myRemapIcon.myChar;
        }
        if (myChar == '\u24BC' && SettingsManager.instance.controllerIsPluggedIn)
        {
            newIcon = RemapManagerT.instance.bindButtons[2].myRemapIcon.myChar;
        }
        if (myChar == '\u24BD' && SettingsManager.instance.controllerIsPluggedIn)
        {
            newIcon = RemapManagerT.instance.bindButtons[0].myRemapIcon.myChar;
        }
        if (myChar == '\u24BE' && SettingsManager.instance.controllerIsPluggedIn)
        {
            newIcon = RemapManagerT.instance.bindButtons[8].myRemapIcon.myChar;
        }
        if (myChar == '\u24BF' && SettingsManager.instance.controllerIsPluggedIn)
        {
            newIcon = RemapManagerT.instance.bindButtons[10].myRemapIcon.myChar;
        }
        if (myChar == '\u24C1' && SettingsManager.instance.controllerIsPluggedIn)
        {
            newIcon = RemapManagerT.instance.bindButtons[9].myRemapIcon.myChar;
        }

        return newIcon;
    }
}
