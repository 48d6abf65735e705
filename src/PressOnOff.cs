/*
 * Drives a settings row that flips one saved on/off value and shows its state as a localized word
 * beside the row. The enum field picks which SystemSaveSettings value the row reads and writes.
 * OnPress toggles that value between 0 and 1, applies the side effect for that setting and
 * rewrites the text through ChangeOnOffText, while UpdateValues only rewrites the text. The text
 * is a stripped copy of this node that CreateValueText builds 0.3 s after Start, so it has to
 * exist before ChangeOnOffText runs. The brightness entry builds no text and opens the brightness
 * state when pressed.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public class PressOnOff : SettPressNode {

	/// <summary>
	/// Chooses which saved setting this row controls; every switch below reads it, so each entry
	/// has to name the same SystemSaveSettings field in OnStartDelay, OnPress and UpdateValues.
	/// </summary>
	public TypeOfOnOffs onOffs;

    /// <summary>
    /// Text component of the copy made by CreateValueText; it stays null for the brightness entry
    /// and until OnStartDelay runs, so ChangeOnOffText cannot be called before then.
    /// </summary>
    private Text myAdjustText;

    /// <summary>
    /// Swaps which translation stands for a saved 0: when false, 0 shows entry 0 and any other
    /// value shows entry 1; when true, the reverse.
    /// </summary>
    public bool offIsZero;

    /// <summary>
    /// Taken from the SettingsManager object rather than from this node, so every on/off row reads
    /// the same translation list.
    /// </summary>
    private LabelLocalization myLabel;

    [Header("Audio Files")]
	public AudioFiles confirmAudio;
    /// <summary>
    /// Read once in Start, so presses on this row play at the effect volume saved when the row
    /// started, unlike rows that re-read it on each press.
    /// </summary>
    private float soundEffectVolume;

    private void Start()
    {
        myLabel = SettingsManager.instance.GetComponent<LabelLocalization>();
        soundEffectVolume = SettingsManager.instance.ChangeValues(SystemSaveSettings.instance.soundEffectIndex, soundEffectVolume);
        // Invoke finds the method by its string name, so renaming OnStartDelay breaks the call
        // without a compile error; the value text and its first state are set up here after a 0.3
        // s delay.
        Invoke("OnStartDelay", 0.3f);
    }

    private void OnStartDelay()
    {
        // No switch that calls ChangeOnOffText has a brightness case, so the null myAdjustText is
        // never read for that entry.
        if(onOffs != TypeOfOnOffs.adjustBrightness)
        {
            CreateValueText();
        }
        // Shows the stored state once the text exists; until then the copy shows whatever text it
        // inherited from this node.
        switch (onOffs)
        {
            case TypeOfOnOffs.fullscreen:
                ChangeOnOffText(SystemSaveSettings.instance.fullscreenIndex);
                break;
            case TypeOfOnOffs.vSync:
                ChangeOnOffText(SystemSaveSettings.instance.vSyncIndex);
                break;
            case TypeOfOnOffs.magicIndicators:
                ChangeOnOffText(SystemSaveSettings.instance.magicIndicatorIndex);
                break;
            case TypeOfOnOffs.noHud:
                ChangeOnOffText(SystemSaveSettings.instance.noHudIndex);
                break;
            case TypeOfOnOffs.abilityToggle:
                ChangeOnOffText(SystemSaveSettings.instance.abilityToggle);
                break;
            case TypeOfOnOffs.monoAudio:
                ChangeOnOffText(SystemSaveSettings.instance.monoAudio);
                break;
            case TypeOfOnOffs.removeBackground:
                ChangeOnOffText(SystemSaveSettings.instance.removeBackground);
                break;
            case TypeOfOnOffs.assistQuickRespawn:
                ChangeOnOffText(SystemSaveSettings.instance.assistModeRespawn);
                break;
            case TypeOfOnOffs.itemOnMap:
                ChangeOnOffText(SystemSaveSettings.instance.assistItemOnMap);
                break;
        }
    }

    public override void OnPress()
	{
		// The sound plays for every entry, brightness included, before any setting changes.
		SoundEffectManager.instance.PlaySound(confirmAudio, soundEffectVolume);
        // Each toggle case maps 0 to 1 and any other value to 0, stores the result, then redraws
        // the text from the stored value; a saved 2 becomes 0 on the first press.
        switch (onOffs)
        {
            case TypeOfOnOffs.fullscreen:
                if (SystemSaveSettings.instance.fullscreenIndex == 0)
                {
                    SystemSaveSettings.instance.fullscreenIndex = 1;
                    ChangeOnOffText(SystemSaveSettings.instance.fullscreenIndex);
                }
                else
                {
                    SystemSaveSettings.instance.fullscreenIndex = 0;
                    ChangeOnOffText(SystemSaveSettings.instance.fullscreenIndex);
                }
                // The fullscreen flag is stored first, and then the saved resolution index is
                // passed back to ChangeResolution.
                SettingsManager.instance.ChangeResolution(SystemSaveSettings.instance.resolutionIndex, false);
                break;
            case TypeOfOnOffs.vSync:
                if (SystemSaveSettings.instance.vSyncIndex == 0)
                {
                    SystemSaveSettings.instance.vSyncIndex = 1;
                    ChangeOnOffText(SystemSaveSettings.instance.vSyncIndex);
                }
                else
                {
                    SystemSaveSettings.instance.vSyncIndex = 0;
                    ChangeOnOffText(SystemSaveSettings.instance.vSyncIndex);
                }
                // The new index is stored before this call, which takes no argument.
                SettingsManager.instance.AdjustVSync();
                break;
            case TypeOfOnOffs.magicIndicators:
                if (SystemSaveSettings.instance.magicIndicatorIndex == 0)
                {
                    SystemSaveSettings.instance.magicIndicatorIndex = 1;
                    ChangeOnOffText(SystemSaveSettings.instance.magicIndicatorIndex);
                }
                else
                {
                    SystemSaveSettings.instance.magicIndicatorIndex = 0;
                    ChangeOnOffText(SystemSaveSettings.instance.magicIndicatorIndex);
                }
                // Magic indicators only change the stored value and the text; nothing else is
                // updated on press.
                break;
            case TypeOfOnOffs.noHud:
                if (SystemSaveSettings.instance.noHudIndex == 0)
                {
                    SystemSaveSettings.instance.noHudIndex = 1;
                    ChangeOnOffText(SystemSaveSettings.instance.noHudIndex);
                    // Setting the value to 1 passes false to ManageHudPositions, and setting it to
                    // 0 passes true; when no HudManager instance exists, the value is still saved
                    // and shown.
                    if(HudManager.instance != null)
                    {
                        HudManager.instance.ManageHudPositions(false);
                    }
                }
                else
                {
                    SystemSaveSettings.instance.noHudIndex = 0;
                    ChangeOnOffText(SystemSaveSettings.instance.noHudIndex);
                    if (HudManager.instance != null)
                    {
                        HudManager.instance.ManageHudPositions(true);
                    }
                }
                break;
            case TypeOfOnOffs.abilityToggle:
                if (SystemSaveSettings.instance.abilityToggle == 0)
                {
                    SystemSaveSettings.instance.abilityToggle = 1;
                    ChangeOnOffText(SystemSaveSettings.instance.abilityToggle);
                }
                else
                {
                    SystemSaveSettings.instance.abilityToggle = 0;
                    ChangeOnOffText(SystemSaveSettings.instance.abilityToggle);
                }
                break;
            case TypeOfOnOffs.monoAudio:
                if(SystemSaveSettings.instance.monoAudio == 0)
                {
                    SystemSaveSettings.instance.monoAudio = 1;
                    ChangeOnOffText(SystemSaveSettings.instance.monoAudio);
                    // Changing the speaker mode resets Unity's audio output, so the music is
                    // started again with EnterLoop right afterwards, in both directions.
                    AudioSettings.speakerMode = AudioSpeakerMode.Mono;
                    MusicManager.instance.EnterLoop();
                }
                else
                {
                    SystemSaveSettings.instance.monoAudio = 0;
                    ChangeOnOffText(SystemSaveSettings.instance.monoAudio);
                    AudioSettings.speakerMode = AudioSpeakerMode.Stereo;
                    MusicManager.instance.EnterLoop();
                }
                break;
            case TypeOfOnOffs.removeBackground:
                if (SystemSaveSettings.instance.removeBackground == 0)
                {
                    SystemSaveSettings.instance.removeBackground = 1;
                    ChangeOnOffText(SystemSaveSettings.instance.removeBackground);
                    // A value of 1 turns parallax off (false) and 0 turns it on; the camera call
                    // is skipped when no CameraScript instance exists.
                    if(CameraScript.instance != null)
                    {
                        CameraScript.instance.ManageOnOffParallax(false);
                    }
                }
                else
                {
                    SystemSaveSettings.instance.removeBackground = 0;
                    ChangeOnOffText(SystemSaveSettings.instance.removeBackground);
                    if (CameraScript.instance != null)
                    {
                        CameraScript.instance.ManageOnOffParallax(true);
                    }
                }
                break;
            case TypeOfOnOffs.assistQuickRespawn:
                if(SystemSaveSettings.instance.assistModeRespawn == 0)
                {
                    SystemSaveSettings.instance.assistModeRespawn = 1;
                    ChangeOnOffText(SystemSaveSettings.instance.assistModeRespawn);
                }
                else
                {
                    SystemSaveSettings.instance.assistModeRespawn = 0;
                    ChangeOnOffText(SystemSaveSettings.instance.assistModeRespawn);
                }
                break;
            case TypeOfOnOffs.itemOnMap:
                if (SystemSaveSettings.instance.assistItemOnMap == 0)
                {
                    SystemSaveSettings.instance.assistItemOnMap = 1;
                    ChangeOnOffText(SystemSaveSettings.instance.assistItemOnMap);
                    // ItemOnMapStatus takes no argument and is called in both branches, after the
                    // new value has been stored.
                    if(PauseManager.instance != null)
                    {
                        PauseManager.instance.ItemOnMapStatus();
                    }
                }
                else
                {
                    SystemSaveSettings.instance.assistItemOnMap = 0;
                    ChangeOnOffText(SystemSaveSettings.instance.assistItemOnMap);
                    if (PauseManager.instance != null)
                    {
                        PauseManager.instance.ItemOnMapStatus();
                    }
                }
                break;
            case TypeOfOnOffs.adjustBrightness:
                // Brightness is not a toggle: nothing is stored or redrawn here; pressing it only
                // enters the brightness state.
                BrightnessSetting.instance.EnterState();
                break;
        }
	}



	/// <summary>
	/// Redraws the text from the saved value without changing anything; it needs the value text
	/// created by OnStartDelay to exist first.
	/// </summary>
	public override void UpdateValues()
	{
		switch(onOffs)
		{
			case TypeOfOnOffs.fullscreen:
				ChangeOnOffText(SystemSaveSettings.instance.fullscreenIndex);
				break;
            case TypeOfOnOffs.vSync:
                ChangeOnOffText(SystemSaveSettings.instance.vSyncIndex);
                break;
            case TypeOfOnOffs.magicIndicators:
                ChangeOnOffText(SystemSaveSettings.instance.magicIndicatorIndex);
                break;
            case TypeOfOnOffs.noHud:
                ChangeOnOffText(SystemSaveSettings.instance.noHudIndex);
                break;
            case TypeOfOnOffs.abilityToggle:
                ChangeOnOffText(SystemSaveSettings.instance.abilityToggle);
                break;
            case TypeOfOnOffs.monoAudio:
                ChangeOnOffText(SystemSaveSettings.instance.monoAudio);
                break;
            case TypeOfOnOffs.removeBackground:
                ChangeOnOffText(SystemSaveSettings.instance.removeBackground);
                break;
            case TypeOfOnOffs.assistQuickRespawn:
                ChangeOnOffText(SystemSaveSettings.instance.assistModeRespawn);
                break;
            case TypeOfOnOffs.itemOnMap:
                ChangeOnOffText(SystemSaveSettings.instance.assistItemOnMap);
                break;
        }
    }

    /// <summary>
    /// Picks one of the first two translations from the stored value. Example: index 1 with
    /// offIsZero false shows multipleTranslations[1], and the same index with offIsZero true shows
    /// [0]. Any non-zero index is treated like 1, and the list must hold at least two entries.
    /// </summary>
    private void ChangeOnOffText(int index)
    {
        if (index == 0)
        {
            if(offIsZero == true)
            {
                myAdjustText.text = myLabel.multipleTranslations[1];
            }
            else
            {
                myAdjustText.text = myLabel.multipleTranslations[0];
            }
        }
        else
        {
            if (offIsZero == true)
            {
                myAdjustText.text = myLabel.multipleTranslations[0];
            }
            else
            {
                myAdjustText.text = myLabel.multipleTranslations[1];
            }
        }
    }

    private void CreateValueText()
    {
        // The copy is made from this whole object, so it starts with this node's Text and its
        // current text; the PressOnOff, OrderNode and LabelLocalization components are destroyed
        // below so those scripts do not stay on it.
        GameObject myCopy = Instantiate(gameObject, transform.position, Quaternion.identity);
        myAdjustText = myCopy.GetComponent<Text>();
        // Parenting it to this node with unit scale and zero local position puts it exactly on the
        // node; SetAsFirstSibling moves it before the other children in draw order.
        myCopy.transform.SetParent(gameObject.transform);
        myCopy.transform.localScale = Vector3.one;
        myCopy.transform.localPosition = Vector3.zero;
        myCopy.transform.SetAsFirstSibling();
        // The 200-unit shift runs 0.5 s later through a name-based Invoke, which is 0.8 s after
        // Start in total.
        Invoke("SetPositionOfValueText", 0.5f);
        Destroy(myCopy.GetComponent<PressOnOff>());
        Destroy(myCopy.GetComponent<OrderNode>());
        Destroy(myCopy.GetComponent<LabelLocalization>());
    }

    private void SetPositionOfValueText()
    {
        // Adds 200 to the current local x, so every call moves the text further; CreateValueText
        // schedules it once. Example: a copy at local (0, 0) ends at (200, 0).
        Vector2 newPos = new Vector2(myAdjustText.transform.localPosition.x + 200f, myAdjustText.transform.localPosition.y);
        myAdjustText.transform.localPosition = newPos;
    }

	/// <summary>
	/// Unity stores an enum field as its integer, so inserting or reordering values changes the
	/// choice already saved on existing rows; add new values at the end.
	/// </summary>
	public enum TypeOfOnOffs
	{
		fullscreen,
        vSync,
        magicIndicators,
        noHud,
        abilityToggle,
        monoAudio,
        removeBackground,
        assistQuickRespawn,
        itemOnMap,
        adjustBrightness
	}

}
