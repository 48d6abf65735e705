using UnityEngine;

/// <summary>
/// Reads the petal count from the inventory, triggers one of two events, then continues the chain.
/// </summary>
public class EventRosePetalCheck : EventBase
{
    public int currentPetals;

    [Header("Check in inventory")]
    public EventBase eventIfThereArePetals;
    public EventBase eventIfThereAreNoPetals;
    public override void Trigger()
    {
        CheckPetals();

        // Fewer than 4 petals takes the no-petals branch; 4 or more takes the petals branch.
        if (currentPetals < 4)
        {
            eventIfThereAreNoPetals.Trigger();
        }

        else
        {
            eventIfThereArePetals.Trigger();
        }

        NextInLine();
    }

    private void CheckPetals()
    {
        currentPetals = InventoryManager.instance.petals;
    }
}//class
