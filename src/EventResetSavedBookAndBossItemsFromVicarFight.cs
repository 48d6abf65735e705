using UnityEngine;

/// <summary>
/// Records the finish time from the current gameplay timer and clears the saved book and all four
/// boss item icons. It then writes the save and continues.
/// </summary>
public class EventResetSavedBookAndBossItemsFromVicarFight : EventBase
{
    public override void Trigger()
    {
        SaveManager.instance.gameFinishedTimer = SaveManager.instance.gameplayTimer;
        SaveManager.instance.book = 0;
        SaveManager.instance.bossItemIconOne = 0;
        SaveManager.instance.bossItemIconTwo = 0;
        SaveManager.instance.bossItemIconThree = 0;
        SaveManager.instance.bossItemIconFour = 0;
        SaveManager.instance.Save();
        NextInLine();
    }
}//class
