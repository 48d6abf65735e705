/*
 * OrderNode sits on an entry of a settings menu and moves the user between menu panels through the
 * shared SettingsManager.instance singleton. BackOut first runs MyLeave, which moves the panel
 * named by parentNode to the y of awayPos, then MyEnter, which moves the panel named by
 * nodeToEnter to the local origin and points navigationList at that panel's entry list. MyEnter
 * also resets navigationIndex, copies nodeOrder and refreshes the navigation text. CheckCondition
 * and RemoveMe take an entry out of its parent's list and hide it when a given singleton is
 * absent.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wraps one condition so an array of them can be edited in the inspector; CheckCondition acts only
/// on removeIfInMenu and removeIfInGame, so the other two values do nothing there.
/// </summary>
[System.Serializable]
public class SettingsConditions
{
    public enum SettConditions
    {
        removeOnConsole,
        Cheats,
        removeIfInGame,
        removeIfInMenu
    }
    public SettConditions removeIfRequirementMet;
}

public class OrderNode : MonoBehaviour
{
    /// <summary>
    /// Copied member by member into SettingsManager.NodeOrders at the end of MyEnter.
    /// </summary>
    public enum NodeOrders
    {
        first,
        second
    }

    /// <summary>
    /// Picks the panel MyEnter shows; realMainMenu, accessibility, assistMode and none have no case
    /// there, so they move nothing and keep the old navigationList, though navigationIndex and
    /// nodeOrder are still set.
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
        realMainMenu,
        gameplay,
        accessibility,
        assistMode,
        none
    }

    /// <summary>
    /// Chooses the panel MyLeave moves away and the list RemoveMe takes this entry out of.
    /// </summary>
    public ParentNodes parentNode;
    public NodesToEnter nodeToEnter;

    [Space]
    public NodeOrders nodeOrder;
    [Space]
    public SettingsConditions[] settingsConditions;

    /// <summary>
    /// In MyLeave, realMainMenu, accessibility, assistMode and none have no case and move no panel.
    /// </summary>
    public enum ParentNodes
    {
        main,
        audio,
        language,
        video,
        controller,
        keyboardRemap,
        controllerRemap,
        realMainMenu,
        gameplay,
        accessibility,
        assistMode,
        none
    }

    void Start()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides and removes this entry when a singleton is null: removeIfInMenu tests
    /// InventoryManager.instance, removeIfInGame tests MainMenuScript.instance. Any other value is
    /// ignored, and one call matches at most one of the two blocks.
    /// </summary>
    public void CheckCondition(SettingsConditions.SettConditions setCon)
    {
        if (setCon == SettingsConditions.SettConditions.removeIfInMenu)
        {
            if (InventoryManager.instance == null)
            {
                RemoveMe();
                gameObject.SetActive(false);
            }
        }

        if (setCon == SettingsConditions.SettConditions.removeIfInGame)
        {
            if (MainMenuScript.instance == null)
            {
                RemoveMe();
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only the main, video, realMainMenu and controller parents have a case; for any other parent
    /// the entry stays in its list. List.Remove only returns false when the entry is absent, so a
    /// repeated call changes nothing.
    /// </summary>
    public void RemoveMe()
    {
        switch (parentNode)
        {
            case ParentNodes.main:
                SettingsManager.instance.mainNodeList.Remove(this);
                break;

            case ParentNodes.video:
                SettingsManager.instance.videoNodeList.Remove(this);
                break;

            case ParentNodes.realMainMenu:
                // Needs MainMenuScript.instance to exist, and unlike the other cases it also hides
                // the entry, so it is hidden even when RemoveMe is called on its own.
                MainMenuScript.instance.saveFileMenuTexts.Remove(this);
                gameObject.SetActive(false);
                break;

            case ParentNodes.controller:
                Debug.Log("Removed " + gameObject.name);

                SettingsManager.instance.controllerNodeList.Remove(this);
                break;
        }
    }

    /// <summary>
    /// The leave must run before the enter: when parentNode and nodeToEnter name the same panel,
    /// that panel ends at the origin instead of off screen.
    /// </summary>
    public void BackOut()
    {
        MyLeave();
        MyEnter();
    }

    /// <summary>
    /// Keeps the panel's x at 0 and moves it only to the y of awayPos; a panel's position is the
    /// only thing that shows or hides it here.
    /// </summary>
    void MyLeave()
    {
        switch (parentNode)
        {
            case ParentNodes.main:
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
                // Reset runs after the video panel has been moved away.
                SettingsManager.instance.LeaveVideoNodeReset();
                break;

            case ParentNodes.controller:
                // When the target is remapController and no controller is plugged in, the
                // controller panel stays where it is. MyEnter then skips the remap panel too, so
                // the user stays on this panel.
                if ((nodeToEnter == NodesToEnter.remapController && SettingsManager.instance.controllerIsPluggedIn) || nodeToEnter != NodesToEnter.remapController)
                    SettingsManager.instance.controllerNode.transform.localPosition = new Vector2(0, SettingsManager.instance.awayPos.y);
                break;

            case ParentNodes.keyboardRemap:
                SettingsManager.instance.remapKeyboardNode.transform.localPosition = new Vector2(0, SettingsManager.instance.awayPos.y);
                break;

            case ParentNodes.controllerRemap:
                SettingsManager.instance.remapControllerNode.transform.localPosition = new Vector2(0, SettingsManager.instance.awayPos.y);
                // Cleared here and set again only by MyEnter's remapController case.
                SettingsManager.instance.insideControllerRemap = false;
                break;
            case ParentNodes.gameplay:
                SettingsManager.instance.gameplayNode.transform.localPosition = new Vector2(0, SettingsManager.instance.awayPos.y);
                break;
        }
    }

    /// <summary>
    /// navigationIndex goes to 0 before the list is swapped, so the selection starts at the first
    /// entry of the new panel. navigationList is given the panel's list object itself, so later
    /// RemoveMe calls on that list change what is navigated.
    /// </summary>
    void MyEnter()
    {
        SettingsManager.instance.navigationIndex = 0;

        switch (nodeToEnter)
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
                // Numbers the bind buttons from 1 in list order, so three buttons get buttonInt 1,
                // 2 and 3. Their labels are refreshed before the panel moves into view.
                int counter = 0;

                for (int i = 0; i < RemapManagerKeyboard.instance.bindButtons.Count; i++)
                {
                    counter++;
                    RemapManagerKeyboard.instance.bindButtons[i].GetComponent<LabelLocalization>().buttonInt = counter;
                    RemapManagerKeyboard.instance.bindButtons[i].GetComponent<LabelLocalization>().RemapKeyboardLabels();
                }

                SettingsManager.instance.remapKeyboardNode.transform.localPosition = new Vector2(0, 0);
                SettingsManager.instance.navigationList = SettingsManager.instance.remapKeyboardNodeList;
                break;

            case NodesToEnter.remapController:
                // Without a controller nothing is moved and navigationList keeps its old value;
                // only the index, order and text below still change.
                if (SettingsManager.instance.controllerIsPluggedIn)
                {
                    SettingsManager.instance.insideControllerRemap = true;
                    // The counter declared in the keyboard case shares the switch's scope, so it
                    // is reused here and must be set back to 0.
                    counter = 0;

                    for (int i = 0; i < RemapManagerT.instance.bindButtons.Count; i++)
                    {
                        counter++;
                        RemapManagerT.instance.bindButtons[i].GetComponent<LabelLocalization>().buttonInt = counter;
                        RemapManagerT.instance.bindButtons[i].GetComponent<LabelLocalization>().RemapLabels();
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

        switch (nodeOrder)
        {
            case NodeOrders.first:
                SettingsManager.instance.nodeOrder = SettingsManager.NodeOrders.first;
                break;

            case NodeOrders.second:
                SettingsManager.instance.nodeOrder = SettingsManager.NodeOrders.second;
                break;
        }

        // Runs last so the text reflects the list and order that were just set.
        SettingsManager.instance.ChangeNavigationText();
    }
}
