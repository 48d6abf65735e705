/*
 * Fills a UI Text with the translation of id through TranslationsManager, either after an optional
 * delay, on enable, or on demand. CustomStart does the lookup, also translates every entry of
 * multipleStrings into multipleTranslations, and then applies the asterisk and quote options.
 * RemapLabels and RemapKeyboardLabels instead pick id from a sibling remap button according to
 * buttonInt and write the translation to that button's action label. GetAction sets newIcon and
 * ReplaceIcon writes it into a string.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;

public class LabelLocalization : MonoBehaviour
{
    [HideInInspector]
    public int buttonInt;

    public string id;

    TextAsset myTextFile;
    string[] lines;
    Text myText;
    public string translatedText;

    public float delayFirstCustomStart;

    public bool specialButton;

    public bool asteriskLineBreak;
    public bool removeQuotations;

    [SerializeField] bool updateTextOnEnable;

    [Header("Switch Specific")]
    public string switchId;

    [Header("Multiple Id's")]
    public string[] multipleStrings;
    public List<string> multipleTranslations = new List<string>();

    void Awake()
    {
        myText = GetComponent<Text>();
    }

    void Start()
    {
        if(!specialButton)
        {
            // && binds tighter than ||, so this reads as (id non-empty and Text present) or a
            // positive delay. With a delay, the call is scheduled even without a Text.
            if (id != string.Empty && myText != null || delayFirstCustomStart > 0)
            {
                Invoke("CustomStart", delayFirstCustomStart);
            }
        }
    }

    public void CustomStart()
    {
        translatedText = string.Empty;

        translatedText = TranslationsManager.instance.FindOutput(id);

        if(multipleStrings.Length > 0)
		{
            // Cleared first so repeated calls replace the list instead of growing it; it keeps the
            // same order as multipleStrings.
            multipleTranslations.Clear();
            for (int i = 0; i < multipleStrings.Length; i++)
			{
                string multipleTranslation = TranslationsManager.instance.FindOutput(multipleStrings[i]);
                multipleTranslations.Add(multipleTranslation);
            }
		}

        // An empty translation falls back to showing the raw id.
        if(translatedText == string.Empty && myText != null)
        {
            myText.text = id;
        }

        if (translatedText != string.Empty && myText != null)
        {
            myText.text = translatedText;
        }

        // These two steps assume a Text component is present.
        if (asteriskLineBreak)
        {
            myText.text = myText.text.Replace("*", "\n");
        }

        if (removeQuotations)
        {
            myText.text = myText.text.Replace("\"", string.Empty);
        }
    }

    public void AdjustIcon()
    {
        // Starts again from translatedText, so the asterisk and quote options are not reapplied to
        // this result.
        if (translatedText != string.Empty && myText != null)
        {
            string imbuedText = TranslationsManager.instance.ReplaceMyIcon(translatedText);
            myText.text = imbuedText;
        }
    }
    /// <summary>
    /// Finds the first character from the listed set, replaces every occurrence of that character
    /// with newIcon, and returns. Other listed characters appearing later are left as they are, and
    /// a string with none comes back unchanged.
    /// </summary>
    string ReplaceIcon(string myString)
    {
        char _char;
        for (int i = 0; i < myString.Length; i++)
        {
            _char = myString[i];
            if (_char == '\u24B6' || _char == '\u24B7' || _char == '\u24B8' || _char == '\u24B9' || _char == '\u24BA'
                || _char == '\u24BB' || _char == '\u24BC' || _char == '\u24BD' || _char == '\u24BE' || _char == '\u24BF'
            || _char == '\u24C0' || _char == '\u24C1' || _char == '\u24C2' || _char == '\u24C3'
            || _char == '\u24C4' || _char == '\u24C5')
            {
                myString = myString.Replace(_char, newIcon);
                return myString;
            }
        }

        return myString;
    }

    char newIcon;
    string actionString;
    /// <summary>
    /// Maps the character to an action id; a character with no mapping leaves actionString at its
    /// previous value. It then scans RemapManagerT.bindButtons for the button whose label id
    /// matches, and stores in newIcon the last listed character found in that button's currentIcon.
    /// </summary>
    void GetAction(char myChar)
    {
        if (myChar == '\u24B6')
        {
            actionString = "Remap_Jump";
        }

        if (myChar == '\u24B7')
        {
            actionString = "Remap_UseMagic";
        }

        if (myChar == '\u24B8')
        {
            actionString = "Remap_UseAbility";
        }

        if (myChar == '\u24B9')
        {
            actionString = "Remap_Attack";
        }

        if (myChar == '\u24BA')
        {
            actionString = "Remap_Down";
        }

        if (myChar == '\u24BB')
        {
            actionString = "Remap_Left";
        }

        if (myChar == '\u24BC')
        {
            actionString = "Remap_Up";
        }

        if (myChar == '\u24BD')
        {
            actionString = "Remap_Right";
        }

        if (myChar == '\u24BE')
        {
            actionString = "Remap_ChangeMagic";
        }

        if (myChar == '\u24BF')
        {
            actionString = "Remap_Inventory";
        }

        if (myChar == '\u24C1')
        {
            actionString = "Remap_ChangeAbility";
        }

        for (int i = 0; i < RemapManagerT.instance.bindButtons.Count; i++)
        {
            if (RemapManagerT.instance.bindButtons[i].GetComponent<LabelLocalization>().id == actionString)
            {
                char _char;
                string icons = RemapManagerT.instance.bindButtons[i].myRemapIcon.currentIcon;
                for (int j = 0; j < icons.Length; j++)
                {
                    _char = icons[j];
                    if (_char == '\u24B6' || _char == '\u24B7' || _char == '\u24B8' || _char == '\u24B9' || _char == '\u24BA'
                    || _char == '\u24BB' || _char == '\u24BC' || _char == '\u24BD' || _char == '\u24BE' || _char == '\u24BF'
                || _char == '\u24C0' || _char == '\u24C1' || _char == '\u24C2' || _char == '\u24C3'
                || _char == '\u24C4' || _char == '\u24C5')
                    {
                        newIcon = _char;
                    }
                }
            }
        }
    }

    public void RemapLabels()
    {
        // buttonInt above 4 uses the descriptive id, 1 or 3 the positive id, and 2 or 4 the
        // negative id. A value of 0 or below keeps the current id.
        if (buttonInt > 4)
        {
            id = GetComponent<RemapButtonT>().descriptiveId;
        }

        if (buttonInt == 1 || buttonInt == 3)
        {
            id = GetComponent<RemapButtonT>().positiveId;
        }

        if (buttonInt == 2 || buttonInt == 4)
        {
            id = GetComponent<RemapButtonT>().negativeId;
        }

        translatedText = TranslationsManager.instance.FindOutput(id);

        GetComponent<RemapButtonT>().actionLabel.text = translatedText;
    }
    /// <summary>
    /// Same selection as RemapLabels, read from and written to RemapButtonKeyboard.
    /// </summary>
    public void RemapKeyboardLabels()
    {
        if (buttonInt > 4)
        {
            id = GetComponent<RemapButtonKeyboard>().descriptiveId;
        }

        if (buttonInt == 1 || buttonInt == 3)
        {
            id = GetComponent<RemapButtonKeyboard>().positiveId;
        }

        if (buttonInt == 2 || buttonInt == 4)
        {
            id = GetComponent<RemapButtonKeyboard>().negativeId;
        }

        translatedText = TranslationsManager.instance.FindOutput(id);

        GetComponent<RemapButtonKeyboard>().actionLabel.text = translatedText;
    }

    private void OnEnable()
    {
        // Unity calls OnEnable before Start, so with this flag set the text is translated at
        // enable time as well as by Start's scheduled call.
        if(updateTextOnEnable)
            CustomStart();
    }
}
