/*
 * Trades four petals to the gardener for one more point of max health, capped at 6. It then points
 * the gardener's after-dialog event at the reached or the not-reached branch.
 */
using UnityEngine;

public class EventGiveRosePetals : EventBase
{
    public int maxPetalsLimit;
    public EventBase eventReachedMaxLimit;
    public EventBase eventNotReachedLimit;
    [SerializeField] NpcScript gardenerNPC;
    public AudioFiles hpUpgradeSfx;

    public override void Trigger()
    {
        // Runs first so the comparison counts this gift: with a limit of 12 and 8 given before,
        // the count becomes 12 and the reached event is chosen.
        GivePetals();

        // Tests equality only, so a count past the limit picks the not-reached event.
        if(maxPetalsLimit == SaveManager.instance.gardenerPetals)
        {
            Debug.Log("Enough petals");
            gardenerNPC.eventAfterDialog = eventReachedMaxLimit;
        }
        else
        {
            Debug.Log("Not enough petals");
            gardenerNPC.eventAfterDialog = eventNotReachedLimit;
        }

        NextInLine();
    }

    void GivePetals()
    {
        Debug.Log("Starting maxhealth " + SaveManager.instance.maxHealth);
        SaveManager.instance.maxHealth += 1;
        if(SaveManager.instance.maxHealth > 6)
        {
            SaveManager.instance.maxHealth = 6;
        }
        pl_Health.instance.maxHealthValue = SaveManager.instance.maxHealth;
        // Refills health to the new maximum and mirrors it into the save.
        pl_Health.instance.SetHealth(pl_Health.instance.maxHealthValue);
        SaveManager.instance.currentHealth = pl_Health.instance.maxHealthValue;
        Debug.Log("Updated health: maxhealth" + SaveManager.instance.maxHealth);

        SaveManager.instance.gardenerPetals += 4;
        InventoryManager.instance.petals -= 4;
        SaveManager.instance.petals = InventoryManager.instance.petals;
        SoundEffectManager.instance.PlaySound(hpUpgradeSfx, SettingsManager.instance.soundEffectVolume);
        PauseManager.instance.CollectibleAchievementCheck();
    }
}
