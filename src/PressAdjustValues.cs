/*
 * Steps one settings value with left and right input and shows it as a number with a pair of
 * arrows. Increase and Decrease change an index stored in SystemSaveSettings (0 to 10), or
 * SettingsManager.changedResolutionIndex (0 to 4). Volume-like values go through
 * SettingsManager.ChangeValues, and whichever audio managers exist are told. Each step plays a
 * navigation sound and calls UpdateValues, which redraws the value and colours each arrow by
 * whether the value is at an end. Start builds two copies of this node as child labels before the
 * first UpdateValues, and shifts them into place half a second later. Resolution changes are only
 * staged until OnPress applies them, while language rows apply on press.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Overrides Increase, Decrease, OnPress and UpdateValues of SettPressNode.
/// </summary>
public class PressAdjustValues : SettPressNode
{
    public enum AdjustTypes
    {
        soundEffects,
        musicEffects,
        resolution,
        fullScreen,
        dialogBeep,
        language,
        vibration,
        ambienceEffects
    }
    /// <summary>
    /// fullScreen has no case in any switch here, so such a row only plays the navigation sound and
    /// rebuilds its arrows.
    /// </summary>
    public AdjustTypes adjustType;

    /// <summary>
    /// Value label made by CreateValueText; UpdateValues writes to it without a null check, so
    /// every type except language needs it.
    /// </summary>
    private Text myAdjustText;
    private Text myAdjustArrowsText;
    /// <summary>
    /// Rich-text markup for each arrow, picked in UpdateValues and joined in
    /// UpdateAdjustArrowsText.
    /// </summary>
    private string leftColor;
    private string rightColor;
    GameObject arrows;
    
    [Header("Awaiting Press Settings")]
    public bool valueNotSaved;
    /// <summary>
    /// Decides what OnPress applies; none and fullScreen only play the confirm sound when a value
    /// is pending.
    /// </summary>
    public ButtonTypes buttonType;
    public ArrowSizes arrowSize;

    [Header("Language specific")]
    public LanguageFile langFile;

    [Header("Audio Files")]
    public AudioFiles navigationAudio;
    public AudioFiles confirmAudio;

    public enum ArrowSizes
    {
        small,
        medium
    }

    public enum ButtonTypes
    {
        none,
        resolution,
        fullScreen,
        language
    }

    /// <summary>
    /// Both arrows start with the same colour markup; UpdateValues replaces it right after the
    /// labels exist. For language rows, CreateValueText returns early and UpdateValues draws
    /// nothing.
    /// </summary>
    void Start()
    {
        leftColor = "<color=#ffffff19><</color>";       
        rightColor = "<color=#ffffff19>></color>";
        CreateValueText();
        UpdateValues();
    }

    /// <summary>
    /// Each index stops at 10, yet ChangeValues is still called at the cap with the index and the
    /// current volume, and its result replaces the stored volume.
    /// </summary>
    public override void Increase()
    {
        switch (adjustType)
        {
            case AdjustTypes.soundEffects:
                if (SystemSaveSettings.instance.soundEffectIndex < 10)
                    SystemSaveSettings.instance.soundEffectIndex++;

                SettingsManager.instance.soundEffectVolume = SettingsManager.instance.ChangeValues(SystemSaveSettings.instance.soundEffectIndex, SettingsManager.instance.soundEffectVolume);

                // The pause, music, menu music and ambience managers are only told when their
                // instance exists.
                if (PauseManager.instance != null)
                    PauseManager.instance.WorldSoundVolume();
                break;

            case AdjustTypes.musicEffects:

                if (SystemSaveSettings.instance.musicIndex < 10)
                    SystemSaveSettings.instance.musicIndex++;

                SettingsManager.instance.musicVolume = SettingsManager.instance.ChangeValues(SystemSaveSettings.instance.musicIndex, SettingsManager.instance.musicVolume);

                if (MusicManager.instance != null)
                    MusicManager.instance.AdjustVolume(false);

                if (MenuMusicManager.instance != null)
                    MenuMusicManager.instance.AdjustVolume(false);
                break;

            case AdjustTypes.resolution:
                Resolution(true);
                break;

            case AdjustTypes.dialogBeep:

                if (SystemSaveSettings.instance.dialogBeepIndex < 10)
                    SystemSaveSettings.instance.dialogBeepIndex++;

                SettingsManager.instance.dialogBeepVolume = SettingsManager.instance.ChangeValues(SystemSaveSettings.instance.dialogBeepIndex, SettingsManager.instance.dialogBeepVolume);
                break;

            // Language rows do not step on left or right; they act in OnPress.
            case AdjustTypes.language:
                break;

            case AdjustTypes.vibration:
                if (SystemSaveSettings.instance.vibrationIndex < 10)
                    SystemSaveSettings.instance.vibrationIndex++;

                SettingsManager.instance.vibrationVolume = SettingsManager.instance.ChangeValues(SystemSaveSettings.instance.vibrationIndex, SettingsManager.instance.vibrationVolume);
                // Passes the new strength and 0.1 to VibrateController, so each step triggers a
                // vibration at once.
                PlatformScript.instance.VibrateController(SettingsManager.instance.vibrationVolume, 0.1f);
                break;

            case AdjustTypes.ambienceEffects:
                if (SystemSaveSettings.instance.ambienceIndex < 10)
                    SystemSaveSettings.instance.ambienceIndex++;

                SettingsManager.instance.ambienceVolume = SettingsManager.instance.ChangeValues(SystemSaveSettings.instance.ambienceIndex, SettingsManager.instance.ambienceVolume);

                if (AmbienceManager.instance != null)
                    AmbienceManager.instance.AdjustVolume(false);
                break;
        }

        // In Increase every type, dialogBeep included, plays the navigation sound at
        // soundEffectVolume.
        SoundEffectManager.instance.PlaySound(navigationAudio, SettingsManager.instance.soundEffectVolume);
        Debug.Log("Increase with a volume of " + SettingsManager.instance.soundEffectVolume);

        UpdateValues();
    }

    /// <summary>
    /// Mirrors Increase, with each index stopping at 0 instead of 10.
    /// </summary>
    public override void Decrease()
    {
        switch (adjustType)
        {
            case AdjustTypes.soundEffects:

                if (SystemSaveSettings.instance.soundEffectIndex > 0)
                    SystemSaveSettings.instance.soundEffectIndex--;

                SettingsManager.instance.soundEffectVolume = SettingsManager.instance.ChangeValues(SystemSaveSettings.instance.soundEffectIndex, SettingsManager.instance.soundEffectVolume);

                if (PauseManager.instance != null)
                    PauseManager.instance.WorldSoundVolume();
                break;

            case AdjustTypes.musicEffects:

                if (SystemSaveSettings.instance.musicIndex > 0)
                    SystemSaveSettings.instance.musicIndex--;

                SettingsManager.instance.musicVolume = SettingsManager.instance.ChangeValues(SystemSaveSettings.instance.musicIndex, SettingsManager.instance.musicVolume);

                if (MusicManager.instance != null)
                    MusicManager.instance.AdjustVolume(false);

                if (MenuMusicManager.instance != null)
                    MenuMusicManager.instance.AdjustVolume(false);
                break;

            case AdjustTypes.resolution:
                Resolution(false);
                break;

            case AdjustTypes.dialogBeep:

                if (SystemSaveSettings.instance.dialogBeepIndex > 0)
                    SystemSaveSettings.instance.dialogBeepIndex--;

                SettingsManager.instance.dialogBeepVolume = SettingsManager.instance.ChangeValues(SystemSaveSettings.instance.dialogBeepIndex, SettingsManager.instance.dialogBeepVolume);
                break;

            case AdjustTypes.language:
                break;

            case AdjustTypes.vibration:
                if (SystemSaveSettings.instance.vibrationIndex > 0)
                    SystemSaveSettings.instance.vibrationIndex--;

                SettingsManager.instance.vibrationVolume = SettingsManager.instance.ChangeValues(SystemSaveSettings.instance.vibrationIndex, SettingsManager.instance.vibrationVolume);
                PlatformScript.instance.VibrateController(SettingsManager.instance.vibrationVolume, 0.1f);
                break;

            case AdjustTypes.ambienceEffects:
                if (SystemSaveSettings.instance.ambienceIndex > 0)
                    SystemSaveSettings.instance.ambienceIndex--;

                SettingsManager.instance.ambienceVolume = SettingsManager.instance.ChangeValues(SystemSaveSettings.instance.ambienceIndex, SettingsManager.instance.ambienceVolume);

                if (AmbienceManager.instance != null)
                    AmbienceManager.instance.AdjustVolume(false);
                break;
        }

        // Here the dialogBeep row plays the navigation sound at the beep volume it just set; every
        // other row uses the sound effect volume.
        if (adjustType == AdjustTypes.dialogBeep)
            SoundEffectManager.instance.PlaySound(navigationAudio, SettingsManager.instance.dialogBeepVolume);
        else
            SoundEffectManager.instance.PlaySound(navigationAudio, SettingsManager.instance.soundEffectVolume);
        
        Debug.Log("Decrease with a volume of " + SettingsManager.instance.soundEffectVolume);

        UpdateValues();
    }

    /// <summary>
    /// A pending resolution is applied with changedResolutionIndex and true, and then the flag is
    /// cleared. The language block below runs on every press whether or not a value is pending, so
    /// a pending language row plays the confirm sound twice.
    /// </summary>
    public override void OnPress()
    {
        if (valueNotSaved)
        {
            switch (buttonType)
            {
                case ButtonTypes.resolution:
                    SettingsManager.instance.ChangeResolution(SettingsManager.instance.changedResolutionIndex, true);
                    break;

                case ButtonTypes.language:
                    break;
            }

            SoundEffectManager.instance.PlaySound(confirmAudio, SettingsManager.instance.soundEffectVolume);
            valueNotSaved = false;
        }

        if (buttonType == ButtonTypes.language)
        {
            SettingsManager.instance.QuickChangeLanguate(langFile);
            SoundEffectManager.instance.PlaySound(confirmAudio, SettingsManager.instance.soundEffectVolume);
        }
    }

    /// <summary>
    /// Keeps the staged index within 0 to 4. A match with the saved resolutionIndex hides the
    /// accept prompt; this branch leaves valueNotSaved as it was. Example: saved 2, step up to 3
    /// shows the prompt and marks the row; stepping back to 2 hides the prompt, but the row stays
    /// marked.
    /// </summary>
    void Resolution(bool increase)
    {
        if (increase && SettingsManager.instance.changedResolutionIndex < 4)
            SettingsManager.instance.changedResolutionIndex++;

        if (!increase && SettingsManager.instance.changedResolutionIndex > 0)
            SettingsManager.instance.changedResolutionIndex--;

        if (SystemSaveSettings.instance.resolutionIndex == SettingsManager.instance.changedResolutionIndex)
            SettingsManager.instance.AcceptPrompt(false);
        else
        {
            SettingsManager.instance.AcceptPrompt(true);
            // Marks the row selected in navigationList rather than this one, so the selected row
            // must carry a PressAdjustValues component.
            SettingsManager.instance.navigationList[SettingsManager.instance.navigationIndex].GetComponent<PressAdjustValues>().valueNotSaved = true;
        }
    }

    /// <summary>
    /// Bounds the staged index by the number of language files: with 3 files it stays within 0 to
    /// 2. Unlike Resolution, a match with the saved index also clears valueNotSaved.
    /// </summary>
    void Language(bool increase)
    {
        if (increase && SettingsManager.instance.changedLanguageIndex < SettingsManager.instance.languageFiles.Length - 1)
            SettingsManager.instance.changedLanguageIndex++;

        if (!increase && SettingsManager.instance.changedLanguageIndex > 0)
            SettingsManager.instance.changedLanguageIndex--;

        if (SystemSaveSettings.instance.languageIndex == SettingsManager.instance.changedLanguageIndex)
        {
            SettingsManager.instance.AcceptPrompt(false);
            SettingsManager.instance.navigationList[SettingsManager.instance.navigationIndex].GetComponent<PressAdjustValues>().valueNotSaved = false;
        }
        else
        {
            SettingsManager.instance.AcceptPrompt(true);
            SettingsManager.instance.navigationList[SettingsManager.instance.navigationIndex].GetComponent<PressAdjustValues>().valueNotSaved = true;
        }
    }
    
    /// <summary>
    /// Clones this whole node as the value label, then strips the node scripts from the clone so it
    /// acts only as text. Language rows get no labels.
    /// </summary>
    void CreateValueText()
    {
        if(adjustType == AdjustTypes.language)
        {
            return;
        }

        GameObject tempText = Instantiate(gameObject, transform.position, Quaternion.identity);
        myAdjustText = tempText.GetComponent<Text>();
        tempText.transform.SetParent(gameObject.transform);
        tempText.transform.localScale = Vector3.one;
        tempText.transform.localPosition = Vector3.zero;
        // Being first among the children makes the clone draw behind the node's own graphics.
        tempText.transform.SetAsFirstSibling();
        Destroy(tempText.GetComponent<PressAdjustValues>());
        Destroy(tempText.GetComponent<OrderNode>());
        Destroy(tempText.GetComponent<LabelLocalization>());

        // Unity's Destroy only takes effect after the current frame's update, so this second clone
        // still carries the scripts removed above, and they must be destroyed on it as well.
        arrows = Instantiate(tempText, transform.position, Quaternion.identity);
        // Runs once arrows is assigned, so the null guard passes and rich text is switched on
        // before the colour tags are written.
        UpdateAdjustArrowsText();
        arrows.transform.SetParent(gameObject.transform);
        arrows.transform.localScale = Vector3.one;
        arrows.transform.localPosition = Vector3.zero;
        arrows.transform.SetAsFirstSibling();
        Destroy(arrows.GetComponent<PressAdjustValues>());
        Destroy(arrows.GetComponent<OrderNode>());
        Destroy(arrows.GetComponent<LabelLocalization>());
        // Invoke finds the method by its name string, which must match SetPositionOfValueText; it
        // runs once, half a second later.
        Invoke("SetPositionOfValueText", 0.5f);

        // Gives SettingsManager this row's value label to write resolution text into.
        if (adjustType == AdjustTypes.resolution)
            SettingsManager.instance.resolutionText = myAdjustText;
    }

    /// <summary>
    /// Reads the Text from arrows once and caches it. small puts a tab and a space between the
    /// arrows, medium three tabs.
    /// </summary>
    void UpdateAdjustArrowsText()
    {
        if (arrows == null)
        {
            return;
        }
        
        if(myAdjustArrowsText == null)
        {
            myAdjustArrowsText = arrows.GetComponent<Text>();
            myAdjustArrowsText.supportRichText = true;
        }

        switch (arrowSize)
        {
            case ArrowSizes.small:
                myAdjustArrowsText.text = leftColor + "\t " + rightColor;
                break;

            case ArrowSizes.medium:
                myAdjustArrowsText.text = leftColor + "\t\t\t" + rightColor;
                break;
        }
    }

    /// <summary>
    /// Offsets are added to the labels' current local positions (value 200 right, arrows 187 right
    /// and 1.5 up), so each further call would shift them again. The arrows label is created
    /// together with the value label, so it exists whenever this check passes.
    /// </summary>
    void SetPositionOfValueText()
    {
        if (myAdjustText == null)
        {
            return;
        }

        Vector2 tempPos = new Vector2(myAdjustText.transform.localPosition.x + 200, myAdjustText.transform.localPosition.y);
        myAdjustText.transform.localPosition = tempPos;

        Vector2 tempPos2 = new Vector2(myAdjustArrowsText.transform.localPosition.x + 187, myAdjustArrowsText.transform.localPosition.y + 1.5f);
        myAdjustArrowsText.transform.localPosition = tempPos2;
    }

    /// <summary>
    /// At the lowest value the left arrow gets the starting colour and the right one white; at the
    /// highest it is the other way round; in between both are white. Example: musicIndex 0 gives a
    /// white right arrow only and text "0".
    /// </summary>
    public override void UpdateValues()
    {
        switch (adjustType)
        {
            case AdjustTypes.soundEffects:
                if (SystemSaveSettings.instance.soundEffectIndex == 0)
                {
                    leftColor = "<color=#ffffff19><</color>";
                    rightColor = "<color=white>></color>";
                }
                else if (SystemSaveSettings.instance.soundEffectIndex == 10)
                {
                    leftColor = "<color=white><</color>";
                    rightColor = "<color=#ffffff19>></color>";
                }
                else
                {
                    leftColor = "<color=white><</color>";
                    rightColor = "<color=white>></color>";
                }

                myAdjustText.text = SystemSaveSettings.instance.soundEffectIndex.ToString();
                
                // Only the sound effect row asks SoundEffectManager to refresh its volumes.
                if (SoundEffectManager.instance != null)
                    SoundEffectManager.instance.UpdateVolumes();
                break;

            case AdjustTypes.musicEffects:
                if (SystemSaveSettings.instance.musicIndex == 0)
                {
                    leftColor = "<color=#ffffff19><</color>";
                    rightColor = "<color=white>></color>";
                }
                else if (SystemSaveSettings.instance.musicIndex == 10)
                {
                    leftColor = "<color=white><</color>";
                    rightColor = "<color=#ffffff19>></color>";
                }
                else
                {
                    leftColor = "<color=white><</color>";
                    rightColor = "<color=white>></color>";
                }

                myAdjustText.text = SystemSaveSettings.instance.musicIndex.ToString();
                break;

            case AdjustTypes.resolution:
                if (SettingsManager.instance.changedResolutionIndex == 0)
                {
                    leftColor = "<color=#ffffff19><</color>";
                    rightColor = "<color=white>></color>";
                }
                else if (SettingsManager.instance.changedResolutionIndex == 4)
                {
                    leftColor = "<color=white><</color>";
                    rightColor = "<color=#ffffff19>></color>";
                }
                else
                {
                    leftColor = "<color=white><</color>";
                    rightColor = "<color=white>></color>";
                }

                // Shows the staged resolution, not the saved one, so resolutionTexts needs at
                // least five entries for indexes 0 to 4.
                myAdjustText.text = SettingsManager.instance.resolutionTexts[SettingsManager.instance.changedResolutionIndex];
                break;

            case AdjustTypes.dialogBeep:
                if (SystemSaveSettings.instance.dialogBeepIndex == 0)
                {
                    leftColor = "<color=#ffffff19><</color>";
                    rightColor = "<color=white>></color>";
                }
                else if (SystemSaveSettings.instance.dialogBeepIndex == 10)
                {
                    leftColor = "<color=white><</color>";
                    rightColor = "<color=#ffffff19>></color>";
                }
                else
                {
                    leftColor = "<color=white><</color>";
                    rightColor = "<color=white>></color>";
                }

                myAdjustText.text = SystemSaveSettings.instance.dialogBeepIndex.ToString();
                break;

            case AdjustTypes.ambienceEffects:
                if (SystemSaveSettings.instance.ambienceIndex == 0)
                {
                    leftColor = "<color=#ffffff19><</color>";
                    rightColor = "<color=white>></color>";
                }
                else if (SystemSaveSettings.instance.ambienceIndex == 10)
                {
                    leftColor = "<color=white><</color>";
                    rightColor = "<color=#ffffff19>></color>";
                }
                else
                {
                    leftColor = "<color=white><</color>";
                    rightColor = "<color=white>></color>";
                }

                myAdjustText.text = SystemSaveSettings.instance.ambienceIndex.ToString();
                break;

            case AdjustTypes.language:
                break;

            case AdjustTypes.vibration:
                if (SystemSaveSettings.instance.vibrationIndex == 0)
                {
                    leftColor = "<color=#ffffff19><</color>";
                    rightColor = "<color=white>></color>";
                }
                else if (SystemSaveSettings.instance.vibrationIndex == 10)
                {
                    leftColor = "<color=white><</color>";
                    rightColor = "<color=#ffffff19>></color>";
                }
                else
                {
                    leftColor = "<color=white><</color>";
                    rightColor = "<color=white>></color>";
                }

                myAdjustText.text = SystemSaveSettings.instance.vibrationIndex.ToString();
                break;
        }

        // Rebuilt after the colours are chosen, so the arrow markup matches the new value.
        UpdateAdjustArrowsText();
    }
}
