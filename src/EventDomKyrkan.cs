/*
 * Sets domkyrkanTimer to 120 more than gameplayTimer, logs both values and continues the chain;
 * with a timer of 300 the result is 420.
 */
using UnityEngine;

public class EventDomKyrkan : EventBase
{
    public override void Trigger()
    {
        SaveManager.instance.domkyrkanTimer = SaveManager.instance.gameplayTimer + 120;
        Debug.Log("Current GameplayTimer is " + SaveManager.instance.gameplayTimer + " and the Domkyrkan timer is " + SaveManager.instance.domkyrkanTimer);
        NextInLine();
    }
}
