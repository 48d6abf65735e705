/*
 * Collectible item that applies its effect once on contact with the player layer and then hides
 * itself. Start deactivates it when the save already lists itemId, except for id 25. ManageItem
 * branches on itemType to set inventory and save flags, HUD entries and the marker index. It then
 * shows the pickup popup, records itemId and eventId, saves unless ignoreSaveOnPickup is set,
 * fires the pickup event and checks collectible achievements. After pickup the object stays active
 * with its visuals and collider off. Update bobs it along wobbleCurve, and SetNewVerticalPosition
 * resets the height it bobs around.
 */
using UnityEngine;

public class ItemPickup : MonoBehaviour
{
    #region declarations 
    private InventoryManager invMng;
    public ItemTypes itemType;
    public EventBase eventOnPickup;
    public GameObject sparkAnimObject;
    public Glow glow;
    //grid type background effect
    public GameObject bgEffect;

    [Space]
    public int itemId;
    //we will save an event id for these not dia compat items
    public int eventId;

    [Space]
    public string itemNameId;

    public string itemDescriptionId;
    public string itemSecondDescriptionId;
    /// <summary>
    /// Guards against a second trigger arriving before the collider is disabled.
    /// </summary>
    private bool pickedUp;
    public bool ignoreSaveOnPickup; //because of extra dungeon fading issues 

    /// <summary>
    /// When set, the pickup popup is skipped even if name and description ids are filled in.
    /// </summary>
    [SerializeField] private bool dontShowPickupUI;

    [Header("Audio Files")]
    public AudioFiles pickedUpAudio;

    [Header("Wobble")]
    public bool useWobble;
    public AnimationCurve wobbleCurve;
    private float timer;
    private float startPosY;

    /// <summary>
    /// Unity serializes enum fields by their numeric value. Inserting or reordering entries here
    /// changes which type existing scene objects refer to.
    /// </summary>
    public enum ItemTypes
    {
        map,
        key,
        blockMagic,
        bubbleMagic,
        lightningMagic,
        cloak,
        medallion,
        shieldRing,
        ghostDuplicate,
        feather,
        pendant,
        musicBox,
        lantern,
        catacombsKey,
        bookOfZoe,
        goldNugget,
        slowdown,
        petal,
        rose,
        goldBell,
        staffUpgrade,
        staff,
        book
    }

    [SerializeField] Animator animator;
    #endregion declarations

    #region methods
    // Start is called before the first frame update
    void Start()
    {
        invMng = InventoryManager.instance;
        // The glow assigned in the inspector is replaced by whatever Glow is found on this object
        // or its children, which may be none.
        glow = GetComponentInChildren<Glow>();
        CheckIfItemIsCollected();

        startPosY = transform.position.y;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // is the player touching the item pickup
        if (collision.gameObject.layer == 11 && !pickedUp)
        {
            if (pickedUpAudio != null)
            {
                SoundEffectManager.instance.PlaySound(pickedUpAudio, SettingsManager.instance.soundEffectVolume);
            }

            // ManageItem passes this object's sprite to the popup. Below, the renderer is only
            // disabled, not cleared.
            ManageItem();

            if (animator != null)
            {
                animator.enabled = false;
            }
            // Components are turned off instead of deactivating the object. This is because
            // coroutines started on this behaviour, such as the popup, stop when the object
            // deactivates.
            GetComponent<SpriteRenderer>().enabled = false;
            GetComponent<BoxCollider2D>().enabled = false;

            if (bgEffect != null)
            {
                bgEffect.SetActive(false);
            }

            if (GetComponent<NpcScript>() != null)
            {
                GetComponent<NpcScript>().enabled = false;
            }
            if (sparkAnimObject != null)
            {
                Instantiate(sparkAnimObject, transform.position, Quaternion.identity);
            }
            if (glow != null)
            {
                glow.ToggleGlow(false);
            }
            pickedUp = true;
        }
    }

    private void ManageItem()
    {
        switch (itemType)
        {
            case ItemTypes.map:
                invMng.invMap = 1;
                SaveManager.instance.map = 1;
                break;
            case ItemTypes.key:
                invMng.keys++;
                SaveManager.instance.keys = invMng.keys;
                // The save keeps a copy of the inventory's key count rather than a separate
                // increment.
                InfoPopup.instance.ShowMessage("InfoPopup_KeyPickup", 2f, 2);
                break;
            case ItemTypes.petal:
                invMng.petals++;
                SaveManager.instance.petals = invMng.petals;
                // The upgrade message replaces the normal petal message from the fourth petal on.
                // For example, going from 3 to 4 petals shows it.
                if (invMng.petals >= 4)
                {
                    InfoPopup.instance.ShowMessage("InfoPopup_HealthUpgradeAvailable", 2f, 2);
                }
                else
                {
                    InfoPopup.instance.ShowMessage("InfoPopup_Petal", 2f, 2);
                }
                break;
            case ItemTypes.blockMagic:
                InventoryManager.instance.blockMagic = 1;
                HudManager.instance.PickUpMagic(0);
                SaveManager.instance.blockMagic = 1;
                break;
            case ItemTypes.bubbleMagic:
                InventoryManager.instance.bubbleMagic = 1;
                HudManager.instance.PickUpMagic(1);
                SaveManager.instance.bubbleMagic = 1;
                break;
            case ItemTypes.lightningMagic:
                InventoryManager.instance.lightningMagic = 1;
                HudManager.instance.PickUpMagic(2);
                SaveManager.instance.lightningMagic = 1;
                break;
            case ItemTypes.medallion:
                invMng.medallion = 1;
                HudManager.instance.AddSpecialMagicSprite("Item_Medallion");
                SaveManager.instance.medallion = 1;
                // The achievement is only awarded if at least 99 orbs have been collected at the
                // moment the medallion is picked up.
                if (SaveManager.instance.totalOrbCount >= 99)
                {
                    PlatformScript.instance.RewardAchievement("FullAttackAbility");
                }

                // The medallion, ring and slowdown items each set a different marker index (2, 0
                // and 3), and the save stores the same value.
                pl_MagicCircle.instance.markerIndex = 2;
                SaveManager.instance.currentMarkerIndex = pl_MagicCircle.instance.markerIndex;
                break;
            case ItemTypes.cloak:
                invMng.necklace = 1;
                HudManager.instance.AddSpecialMagicSprite("Item_Necklace");
                SaveManager.instance.necklace = 1;
                break;
            case ItemTypes.shieldRing:
                invMng.ring = 1;
                HudManager.instance.AddSpecialMagicSprite("Ring");
                SaveManager.instance.ring = 1;

                pl_MagicCircle.instance.markerIndex = 0;
                SaveManager.instance.currentMarkerIndex = pl_MagicCircle.instance.markerIndex;
                break;
            // This type changes nothing in the switch but still goes through the shared steps
            // below.
            case ItemTypes.ghostDuplicate:
                break;
            case ItemTypes.feather:
                invMng.feather = 1;
                SaveManager.instance.feather = 1;
                break;
            case ItemTypes.rose:
                invMng.rose = 1;
                // The rose writes to the system-wide settings, not to SaveManager.
                SystemSaveSettings.instance.pacifistModeUnlocked = 1;
                break;
            case ItemTypes.pendant:
                invMng.pendant = 1;
                SaveManager.instance.pendant = 1;
                break;
            case ItemTypes.musicBox:
                invMng.musicBox = 1;
                SaveManager.instance.musicBox = 1;
                break;
            case ItemTypes.goldNugget:
                invMng.goldNugget = 1;
                SaveManager.instance.goldNugget = 1;
                break;
            case ItemTypes.goldBell:
                // The gold bell also grants the gold nugget flags.
                invMng.goldNugget = 1;
                SaveManager.instance.goldNugget = 1;
                invMng.goldBell = 1;
                SaveManager.instance.goldBell = 1;
                break;
            case ItemTypes.lantern:
                invMng.lantern = 1;
                SaveManager.instance.lantern = 1;
                break;
            case ItemTypes.bookOfZoe:
                invMng.bookOfZoe = 1;
                SaveManager.instance.bookOfZoe = 1;
                break;
            case ItemTypes.catacombsKey:
                invMng.catacombsKey = 1;
                SaveManager.instance.catacombsKey = 1;
                break;
            case ItemTypes.slowdown:
                invMng.slowdown = 1;
                HudManager.instance.AddSpecialMagicSprite("Item_Slowdown");
                SaveManager.instance.slowdown = 1;

                pl_MagicCircle.instance.markerIndex = 3;
                SaveManager.instance.currentMarkerIndex = pl_MagicCircle.instance.markerIndex;
                break;
            case ItemTypes.staffUpgrade:
                invMng.staffUpgrade = 1;
                SaveManager.instance.staffUpgrade = 1;
                break;
            case ItemTypes.staff:
                invMng.staff = 1;
                SaveManager.instance.staff = 1;
                break;
            case ItemTypes.book:
                //the boss item set
                invMng.book = 1;
                // The book's contents come from the boss flags already in the save.
                AddCollectedBossItemsToBookInPause();
                break;
        }

        // The popup needs both the name id and the description id to be non-empty. The second
        // description id is passed as it is.
        if (itemNameId != string.Empty && itemDescriptionId != string.Empty && dontShowPickupUI == false)
        {
            StartCoroutine(ItemPickupGui.instance.ShowPopUp(GetComponent<SpriteRenderer>().sprite, itemNameId,
                itemDescriptionId, itemSecondDescriptionId));
        }

        // This code records neither the itemId nor the eventId of book items, so
        // CheckIfItemIsCollected does not hide them on later loads.
        if(itemType != ItemTypes.book)
        {
            // Ids of zero or below mean there is no id to record.
            if (itemId > 0)
            {
                SaveManager.instance.collectedItems.Add(itemId);
            }
            if (eventId > 0)
            {
                SaveManager.instance.savedEventVariables.Add(eventId);
            }
        }

        // With ignoreSaveOnPickup set, the SaveManager fields changed above stay as they are, but
        // Save is not called.
        if (!ignoreSaveOnPickup)
        {
            SaveManager.instance.Save();
        }
        if (eventOnPickup != null)
        {
            eventOnPickup.Trigger();
        }
        PauseManager.instance.CollectibleAchievementCheck();
    }

    private void CheckIfItemIsCollected()
    {
        // Item id 25 is never hidden here, even if it is already collected.
        if (SaveManager.instance.collectedItems.Contains(itemId) && 
            itemId != 25)
        {
            gameObject.SetActive(false);
        }
    }

    private void AddCollectedBossItemsToBookInPause()
    {
        invMng.bossItemIconOne = SaveManager.instance.bossOne;
        invMng.bossItemIconTwo = SaveManager.instance.bossTwo;
        invMng.bossItemIconThree = SaveManager.instance.bossThree;
        invMng.bossItemIconFour = SaveManager.instance.bossFour;
    }

    private void Update()
    {
        if (useWobble)
        {
            // As in the gem, one bob cycle takes two seconds, sampling the curve between 0 and 1.
            timer += 0.5f * Time.deltaTime;

            if(timer >= 1f)
            {
                timer = 0f;
            }
            transform.position = new Vector2(transform.position.x,
                startPosY + wobbleCurve.Evaluate(timer));      
        }
    }

    public void SetNewVerticalPosition()
    {
        // Call this after moving the item so the bob is centred on its new height instead of
        // jumping back.
        startPosY = transform.position.y;
    }
    #endregion methods

}
