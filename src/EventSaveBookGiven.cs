using UnityEngine;

/// <summary>
/// Marks the book as given and adds item 25 to the collected list, then continues.
/// </summary>
public class EventSaveBookGiven : EventBase
{
    public override void Trigger()
    {
        SaveManager.instance.book = 1;
        SaveManager.instance.collectedItems.Add(25);
        NextInLine();
    }
}//class
