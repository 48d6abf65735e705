/*
 * Drives a UI marker Image whose visibility and sprite follow game progress. Each component is
 * given one exclamationType, and CheckStatus dispatches on it to a matching handler. The handler
 * reads saved event ids from SaveManager, the petal count from InventoryManager, or the orb
 * upgrade check on PauseManager. It sets state from that data, then shows, hides or reskins
 * myImage. Awake must run before CheckStatus, because every handler except the none case uses
 * myImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExclamationMark : MonoBehaviour
{
    /// <summary>
    /// Picks which progress rule CheckStatus applies; it is set per instance, since the code here
    /// never changes it.
    /// </summary>
    public Exclamations exclamationType;
    /// <summary>
    /// Overwritten by the chosen handler on every CheckStatus, so it holds only the latest result;
    /// the handler reads it back to choose the Image's look.
    /// </summary>
    public ExclamationStates state;
    /// <summary>
    /// Hidden from the Inspector because Awake fills it from the Image on the same GameObject.
    /// </summary>
    [HideInInspector]
    public Image myImage;

    public enum Exclamations
    {
        none,
        dungeonOneEntrance,
        dungeonOneBoss,
        dungeonTwoBoss,
        dungeonThreeBoss,
        dungeonFourBoss,
        gardener,
        traderAttackAbility,
        demonOne,
        demonTwo,
        demonThree,
        demonFour,
        fortressEntrance,
        vicar,
        wizard
    }

    /// <summary>
    /// inactive hides the marker and show displays it; closed means the ending event id is saved,
    /// and how it looks depends on the handler.
    /// </summary>
    public enum ExclamationStates
    {
        inactive,
        show,
        closed
    }

    /// <summary>
    /// Only the four boss handlers swap this in, when their state is closed; no handler here sets
    /// any other sprite.
    /// </summary>
    public Sprite closedSprite;
    

    void Awake()
    {
        myImage = GetComponent<Image>();
    }

    /// <summary>
    /// Re-evaluates the marker from current data each time it is called; with none nothing is
    /// touched, so the Image keeps whatever it showed before.
    /// </summary>
    public void CheckStatus()
    {
        switch (exclamationType)
        {
            case Exclamations.dungeonOneEntrance:
                DungeonOneEntrance();
                break;
            case Exclamations.dungeonOneBoss:
                DungeonOneBoss();
                break;
            case Exclamations.dungeonTwoBoss:
                DungeonTwoBoss();
                break;
            case Exclamations.dungeonThreeBoss:
                DungeonThreeBoss();
                break;
            case Exclamations.dungeonFourBoss:
                DungeonFourBoss();
                break;
            case Exclamations.gardener:
                Gardener();
                break;
            case Exclamations.traderAttackAbility:
                TraderAttackAbility();
                break;
            case Exclamations.demonOne:
                DemonOne();
                break;
            case Exclamations.demonTwo:
                DemonTwo();
                break;
            case Exclamations.demonThree:
                DemonThree();
                break;
            case Exclamations.demonFour:
                DemonFour();
                break;
            case Exclamations.fortressEntrance:
                FortressEntrance();
                break;
            case Exclamations.vicar:
                Vicar();
                break;
            case Exclamations.wizard:
                Wizard();
                break;
            case Exclamations.none:
                break;
        }
    }

    /// <summary>
    /// Starts inactive, shows once id 1001 is saved but 1113 is not, and becomes closed once 1113
    /// is saved. Unlike the boss handlers, closed hides the Image here, so the marker disappears
    /// instead of changing sprite.
    /// </summary>
    void DungeonOneEntrance()
    {
        state = ExclamationStates.inactive;
        if (SaveManager.instance.savedEventVariables.Contains(1001) && !SaveManager.instance.savedEventVariables.Contains(1113))
        {
            state = ExclamationStates.show;
        }
        
        // Tested after the show check, so it takes precedence: 1001 with 1113 saved gives closed,
        // and 1113 alone also gives closed.
        if (SaveManager.instance.savedEventVariables.Contains(1113))
        {
            state = ExclamationStates.closed;
        }
        if (state == ExclamationStates.closed || state == ExclamationStates.inactive)
            myImage.enabled = false;
        if (state == ExclamationStates.show)
            myImage.enabled = true;
    }
    /// <summary>
    /// Same pattern, with 1001 as the start id and 1005 as the end id, but closed keeps the Image
    /// visible and switches it to closedSprite. The next three boss handlers repeat this with start
    /// 1006 and ends 1007, 1066 and 1067, so all three appear together once 1006 is saved.
    /// </summary>
    void DungeonOneBoss()
    {
        state = ExclamationStates.inactive;
        if (SaveManager.instance.savedEventVariables.Contains(1001) && !SaveManager.instance.savedEventVariables.Contains(1005))
        {
            state = ExclamationStates.show;
        }
        if (SaveManager.instance.savedEventVariables.Contains(1005))
        {
            state = ExclamationStates.closed;
        }
        if (state == ExclamationStates.inactive)
            myImage.enabled = false;
        if (state == ExclamationStates.show)
            myImage.enabled = true;
        if (state == ExclamationStates.closed)
        {
            myImage.enabled = true;
            myImage.sprite = closedSprite;
        }
    }
    void DungeonTwoBoss()
    {
        state = ExclamationStates.inactive;
        if (SaveManager.instance.savedEventVariables.Contains(1006) && !SaveManager.instance.savedEventVariables.Contains(1007))
        {
            state = ExclamationStates.show;
        }
        if (SaveManager.instance.savedEventVariables.Contains(1007))
        {
            state = ExclamationStates.closed;
        }
        if (state == ExclamationStates.inactive)
            myImage.enabled = false;
        if (state == ExclamationStates.show)
            myImage.enabled = true;
        if (state == ExclamationStates.closed)
        {
            myImage.enabled = true;
            myImage.sprite = closedSprite;
        }
    }

    void DungeonThreeBoss()
    {
        state = ExclamationStates.inactive;
        if (SaveManager.instance.savedEventVariables.Contains(1006) && !SaveManager.instance.savedEventVariables.Contains(1066))
        {
            state = ExclamationStates.show;
        }
        if (SaveManager.instance.savedEventVariables.Contains(1066))
        {
            state = ExclamationStates.closed;
        }
        if (state == ExclamationStates.inactive)
            myImage.enabled = false;
        if (state == ExclamationStates.show)
            myImage.enabled = true;
        if (state == ExclamationStates.closed)
        {
            myImage.enabled = true;
            myImage.sprite = closedSprite;
        }
    }


    void DungeonFourBoss()
    {
        state = ExclamationStates.inactive;
        if (SaveManager.instance.savedEventVariables.Contains(1006) && !SaveManager.instance.savedEventVariables.Contains(1067))
        {
            state = ExclamationStates.show;
        }
        if (SaveManager.instance.savedEventVariables.Contains(1067))
        {
            state = ExclamationStates.closed;
        }
        if (state == ExclamationStates.inactive)
            myImage.enabled = false;
        if (state == ExclamationStates.show)
            myImage.enabled = true;
        if (state == ExclamationStates.closed)
        {
            myImage.enabled = true;
            myImage.sprite = closedSprite;
        }
    }

    /// <summary>
    /// Depends on inventory rather than events: 3 petals hides the marker and 4 or more shows it;
    /// this handler never sets closed.
    /// </summary>
    void Gardener()
    {
        state = ExclamationStates.inactive;
        if (InventoryManager.instance.petals >= 4)
        {
            state = ExclamationStates.show;
        }
        if (state == ExclamationStates.inactive)
            myImage.enabled = false;
        if (state == ExclamationStates.show)
            myImage.enabled = true;
    }

    /// <summary>
    /// Shows while 1103 is saved and 1023 is not. There is no closed branch, so saving 1023 simply
    /// hides the marker again. The four demon handlers and FortressEntrance follow the same rule,
    /// each with its own pair of ids.
    /// </summary>
    void TraderAttackAbility()
    {
        state = ExclamationStates.inactive;
        if (SaveManager.instance.savedEventVariables.Contains(1103) && !SaveManager.instance.savedEventVariables.Contains(1023))
        {
            state = ExclamationStates.show;
        }
        if (state == ExclamationStates.inactive)
            myImage.enabled = false;
        if (state == ExclamationStates.show)
            myImage.enabled = true;
    }

    void DemonOne()
    {
        state = ExclamationStates.inactive;
        if (SaveManager.instance.savedEventVariables.Contains(1114) && !SaveManager.instance.savedEventVariables.Contains(1091))
        {
            state = ExclamationStates.show;
        }
        if (state == ExclamationStates.inactive)
            myImage.enabled = false;
        if (state == ExclamationStates.show)
            myImage.enabled = true;
    }
    void DemonTwo()
    {
        state = ExclamationStates.inactive;
        if (SaveManager.instance.savedEventVariables.Contains(1115) && !SaveManager.instance.savedEventVariables.Contains(1092))
        {
            state = ExclamationStates.show;
        }
        if (state == ExclamationStates.inactive)
            myImage.enabled = false;
        if (state == ExclamationStates.show)
            myImage.enabled = true;
    }

    void DemonThree()
    {
        state = ExclamationStates.inactive;
        if (SaveManager.instance.savedEventVariables.Contains(1116) && !SaveManager.instance.savedEventVariables.Contains(1093))
        {
            state = ExclamationStates.show;
        }
        if (state == ExclamationStates.inactive)
            myImage.enabled = false;
        if (state == ExclamationStates.show)
            myImage.enabled = true;
    }

    void DemonFour()
    {
        state = ExclamationStates.inactive;
        if (SaveManager.instance.savedEventVariables.Contains(1117) && !SaveManager.instance.savedEventVariables.Contains(1094))
        {
            state = ExclamationStates.show;
        }
        if (state == ExclamationStates.inactive)
            myImage.enabled = false;
        if (state == ExclamationStates.show)
            myImage.enabled = true;
    }

    void FortressEntrance()
    {
        state = ExclamationStates.inactive;
        if (SaveManager.instance.savedEventVariables.Contains(1082) && !SaveManager.instance.savedEventVariables.Contains(1118))
        {
            state = ExclamationStates.show;
        }
        if (state == ExclamationStates.inactive)
            myImage.enabled = false;
        if (state == ExclamationStates.show)
            myImage.enabled = true;
    }

    /// <summary>
    /// Needs only 1082 and has no end id, so once 1082 is saved the marker stays shown on every
    /// later check.
    /// </summary>
    void Vicar()
    {
        state = ExclamationStates.inactive;
        if (SaveManager.instance.savedEventVariables.Contains(1082))
        {
            state = ExclamationStates.show;
        }
        if (state == ExclamationStates.inactive)
            myImage.enabled = false;
        if (state == ExclamationStates.show)
            myImage.enabled = true;
    }


    void Wizard()
    {
        state = ExclamationStates.inactive;
        // Evaluated before the 1006 check, so the PauseManager query runs even when that event is
        // absent.
        bool orbUpgradeAvailable = PauseManager.instance.CanUnlockOrbUpgrade();
        // Both conditions are required: an available upgrade without 1006, or 1006 without an
        // upgrade, leaves the marker hidden.
        if (orbUpgradeAvailable && SaveManager.instance.savedEventVariables.Contains(1006))
        {
            state = ExclamationStates.show;
        }
        if (state == ExclamationStates.inactive)
            myImage.enabled = false;
        if (state == ExclamationStates.show)
            myImage.enabled = true;
    }
            

}
