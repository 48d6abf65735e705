/*
 * Opens the book in one of three ways, chosen by openType, then continues the chain.
 */
using UnityEngine;

public class EventTriggerOpenBook : EventBase
{
    private enum OpenType
    {
        normal,
        specificPage,
        bossItem
    }

    /// <summary>
    /// Defaults to the boss-item opening unless changed in the inspector.
    /// </summary>
    [SerializeField] OpenType openType = OpenType.bossItem;
    /// <summary>
    /// Read only for the specificPage case.
    /// </summary>
    [SerializeField] private int bookPageIndex;
    [SerializeField] private bool openSpecificPage;
    
    public override void Trigger()
    {
        // Each case calls a different PauseManager method. Any other enum value opens nothing but
        // still continues the chain.
        switch (openType) {
            case OpenType.bossItem:
                PauseManager.instance.OpenBookFromBossItemPickupEvent();
                break;
            case OpenType.normal:
                PauseManager.instance.OpenBookWithNormalIndex();
                break;
            case OpenType.specificPage:
                PauseManager.instance.OpenBookFromSpecificPage(bookPageIndex);
                break;
        }

        NextInLine();
    }
}//class
