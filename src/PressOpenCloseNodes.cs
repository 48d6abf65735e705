/*
 * Switches the settings menu from one page to another when this node is pressed. OnPress plays the
 * confirm sound, then MyLeave moves the page named by noteToLeave to SettingsManager's away
 * height. MyEnter then moves the page named by nodeToEnter to the origin and hands its node list
 * to SettingsManager for navigation. Leaving runs first, so a node that leaves and enters the same
 * page still ends with that page at the origin. The remap pages also renumber and relabel their
 * bind buttons on entry, and the controller remap page opens only when a controller is plugged in.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public class PressOpenCloseNodes : SettPressNode 
{

	/// <summary>
	/// Page moved away on press; none, accessibility and assistMode match no case in MyLeave, so no
	/// page moves for them.
	/// </summary>
	public ParentNodes noteToLeave;

	public NodesToEnter nodeToEnter;

	[Space]
	public NodeOrders nodeOrder;

    [Header("Audio Files")]
	public AudioFiles confirmAudio;
    private float soundEffectVolume;

    public override void OnPress()
	{
        // The effect volume is re-read on every press, so a changed volume setting applies from
        // the next press on.
        soundEffectVolume = SettingsManager.instance.ChangeValues(SystemSaveSettings.instance.soundEffectIndex, soundEffectVolume);
        SoundEffectManager.instance.PlaySound(confirmAudio, soundEffectVolume);
        MyLeave();
        MyEnter();
	}

	private void MyLeave()
	{
		switch(noteToLeave)
		{
			case ParentNodes.main:
				// Only the y of awayPos is used; x is forced to 0 on both leave and enter.
				SettingsManager.instance.mainNode.transform.localPosition = new Vector2(0, SettingsManager.instance.awayPos.y);
				break;
			case ParentNodes.audio:
				SettingsManager.instance.audioNode.transform.localPosition = new Vector2(0, SettingsManager.instance.awayPos.y);
				break;
            case ParentNodes.language:
                SettingsManager.instance.languageNode.transform.localPosition = new Vector2(0, SettingsManager.instance.awayPos.y);
                break;
            case ParentNodes.video:
                SettingsManager.instance.videoNode.transform.localPosition = new Vector2(0, SettingsManager.instance.awayPos.y);
                break;
			case ParentNodes.controller:
                // The controller page stays in place only when the remap controller page is
                // requested and no controller is plugged in; MyEnter then opens nothing, so the
                // player stays on the controller page with the navigation index reset to 0.
                if((nodeToEnter == NodesToEnter.remapController && SettingsManager.instance.controllerIsPluggedIn) || nodeToEnter != NodesToEnter.remapController)
                {
                    SettingsManager.instance.controllerNode.transform.localPosition = new Vector2(0, SettingsManager.instance.awayPos.y);
                }
				break;
			case ParentNodes.remapKeyboard:
				SettingsManager.instance.remapKeyboardNode.transform.localPosition = new Vector2(0, SettingsManager.instance.awayPos.y);
				break;
			case ParentNodes.remapController:
				SettingsManager.instance.remapControllerNode.transform.localPosition = new Vector2(0, SettingsManager.instance.awayPos.y);
                // Clears the flag that MyEnter sets when the controller remap page opens.
                SettingsManager.instance.insideControllerRemap = false;
				break;
			case ParentNodes.gameplay:
				SettingsManager.instance.gameplayNode.transform.localPosition = new Vector2(0, SettingsManager.instance.awayPos.y);
				break;
        }
		// Runs for every leave value, including those with no case.
		SettingsManager.instance.switchJoyconTimer = 0f;
	}

    private void MyEnter()
	{
		// Resetting the index first makes every newly shown list start at its first node.
		SettingsManager.instance.navigationIndex = 0;
		bool isGameplayPage = false;
		switch(nodeToEnter)
		{
			case NodesToEnter.main:
				SettingsManager.instance.mainNode.transform.localPosition = new Vector2(0, 0);
				SettingsManager.instance.navigationList = SettingsManager.instance.mainNodeList;
				break;
			case NodesToEnter.audio:
				SettingsManager.instance.audioNode.transform.localPosition = new Vector2(0, 0);
				SettingsManager.instance.navigationList = SettingsManager.instance.audioNodeList;
				break;
            case NodesToEnter.language:
                SettingsManager.instance.languageNode.transform.localPosition = new Vector2(0, 0);
                SettingsManager.instance.navigationList = SettingsManager.instance.languageNodeList;
                break;
            case NodesToEnter.video:
                SettingsManager.instance.videoNode.transform.localPosition = new Vector2(0, 0);
                SettingsManager.instance.navigationList = SettingsManager.instance.videoNodeList;
                break;
			case NodesToEnter.controller:
				SettingsManager.instance.controllerNode.transform.localPosition = new Vector2(0, 0);
				SettingsManager.instance.navigationList = SettingsManager.instance.controllerNodeList;
				break;
			case NodesToEnter.remapKeyboard:
				// myNum is incremented before use, so button i gets buttonInt i + 1: of three
				// buttons, the first gets 1 and the last gets 3.
				int myNum = 0;
				SettingsManager.instance.remapButtonText.text = SettingsManager.instance.remapButtonText.GetComponent<LabelLocalization>().translatedText;
				SettingsManager.instance.remapCheck = SettingsManager.RemapChecks.keyboard;
				for(int i = 0; i < RemapManagerKeyboard.instance.bindButtons.Count; i++)
				{
					myNum++;
                    // Keyboard rows get the keyboard font before their labels and icons are
                    // rebuilt.
                    RemapManagerKeyboard.instance.bindButtons[i].myRemapIcon.GetComponent<Text>().font = PlatformScript.instance.keyboardFont;
					RemapManagerKeyboard.instance.bindButtons[i].GetComponent<LabelLocalization>().buttonInt = myNum;
					RemapManagerKeyboard.instance.bindButtons[i].GetComponent<LabelLocalization>().RemapKeyboardLabels();
					RemapManagerKeyboard.instance.bindButtons[i].myRemapIcon.SetIconAtStart();
				}
				SettingsManager.instance.remapKeyboardNode.transform.localPosition = new Vector2(0, 0);
				SettingsManager.instance.navigationList = SettingsManager.instance.remapKeyboardNodeList;
				break;
			case NodesToEnter.remapController:
                // Without a controller this case does nothing, so navigationList keeps its
                // previous value.
                if(SettingsManager.instance.controllerIsPluggedIn)
                {
                    SettingsManager.instance.insideControllerRemap = true;
                    SettingsManager.instance.remapButtonText.text = SettingsManager.instance.remapButtonText.GetComponent<LabelLocalization>().translatedText;
                    SettingsManager.instance.remapCheck = SettingsManager.RemapChecks.controller;
                    int myNum2 = 0;
                    for (int i = 0; i < RemapManagerT.instance.bindButtons.Count; i++)
                    {
                        myNum2++;
                        RemapManagerT.instance.bindButtons[i].GetComponent<LabelLocalization>().buttonInt = myNum2;
                        RemapManagerT.instance.bindButtons[i].GetComponent<LabelLocalization>().RemapLabels();
                        // The icon receives the primary label text before SetIconAtStart is called
                        // for it.
                        RemapManagerT.instance.bindButtons[i].myRemapIcon.myPrimaryLabel = RemapManagerT.instance.bindButtons[i].primaryLabel.text;
                        RemapManagerT.instance.bindButtons[i].myRemapIcon.SetIconAtStart();
                    }
                    SettingsManager.instance.remapControllerNode.transform.localPosition = new Vector2(0, 0);
                    SettingsManager.instance.navigationList = SettingsManager.instance.remapControllerNodeList;
                }
				break;
            case NodesToEnter.gameplay:
                SettingsManager.instance.gameplayNode.transform.localPosition = new Vector2(0, 0);
                SettingsManager.instance.navigationList = SettingsManager.instance.gameplayNodeList;
                break;
        }
		if(isGameplayPage == false)
		{
			// The local enum values are mapped by name onto SettingsManager's own enum, so the two
			// enums can differ in order.
			switch(nodeOrder)
			{
				case NodeOrders.first:
					SettingsManager.instance.nodeOrder = SettingsManager.NodeOrders.first;
					break;
				case NodeOrders.second:
					SettingsManager.instance.nodeOrder = SettingsManager.NodeOrders.second;
					break;
			}
			SettingsManager.instance.ChangeNavigationText();
		}
	}

	/// <summary>
	/// This enum starts with none, so its integers run one ahead of NodesToEnter (main is 1 here
	/// and 0 there); the two enums are matched only through switches, never by casting.
	/// </summary>
	public enum ParentNodes
	{
		none,
		main,
		audio,
        language,
        video,
        controller,
		remapKeyboard,
		remapController,
		gameplay,
        accessibility,
        assistMode
	}

	/// <summary>
	/// accessibility and assistMode have no case in MyEnter, which then only resets the navigation
	/// index, sets the node order and refreshes the navigation text.
	/// </summary>
	public enum NodesToEnter
	{
		main,
		audio,
        language,
        video,
        controller,
		remapKeyboard,
		remapController,
		gameplay,
        accessibility,
        assistMode
	}

	public enum NodeOrders
	{
		first,
		second
	}
}
