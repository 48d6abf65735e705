/*
 * Drives the HUD: magic icons and mana dots, the health ring and number, the special-magic icon,
 * an orb-count number and an ability glow. It reads player and inventory state from singletons
 * such as InventoryManager, pl_Health and pl_MagicCircle, and AddSpecialMagicSprite writes unlocks
 * back into InventoryManager and SaveManager. Start defers magic setup and ability checks by 0.1
 * seconds; Update then refills mana, updates the orb number and glow, and dims the top corners
 * when the player is behind them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HudManager : MonoBehaviour
{

     /// <summary>
     /// Besides naming a trigger, "Empty" is compared with the special-magic sprite's name to tell
     /// that no item is shown.
     /// </summary>
     const string animTriggerEmpty = "Empty";
     const string animTriggerFilled = "Filled";
     const string animTriggerFlashing = "Flashing";
     const string animTriggerUpdateFlash = "UpdateFlash";
  

    /// <summary>
    /// Only none and timeAbility change anything: none hides the slowdown glow, timeAbility shows
    /// it at marker index 3, and other values leave every glow as it was.
    /// </summary>
    public enum ActiveAbility { none, shieldAbility, timeAbility, attackAbility, ghostAbility };

    public static HudManager instance;

    public Transform parentNode;
    /// <summary>
    /// Mana runs from 0 to 100; Update adds 40 per second and clamps at 100, so a refill from empty
    /// takes 2.5 seconds.
    /// </summary>
    public float manaAmount = 100;

    public float coolDownMultiplier = 1;


    public Image[] myMagicIcons;
    public Sprite[] magicSprites, greyMagicSprites;

    /// <summary>
    /// Indexes myMagicIcons, magicSprites and greyMagicSprites together, so all three share one
    /// order: 0 block, 1 bubble, 2 lightning.
    /// </summary>
    public int selectedMagicIndex = 0;


    public enum HudStates { magic, noMagic };
    HudStates hudState;

    public Image[] manaDots;
    Vector3 manaBarScale;

    [Header("HealthValues")]
    public Animator[] healthDots;
    public Sprite healthFilled, healthEmpty;

    public Image smallHeartSlow, smallHeartFast, healthRing, healthNumber, heartFlash, ringFlash, hpBase;

    /// <summary>
    /// Each ring array is indexed by current health, so it needs a sprite for every value from 0 to
    /// its maximum; fourRings needs five entries.
    /// </summary>
    public Sprite[] twoRings, threeRings, fourRings, fiveRings, sixRings;

    public Sprite[] hpBaseRings;

    public Sprite[] healthNumberSprites;
    

    [Header("Audio Files")]
    public AudioFiles magicRefilled;

    /// <summary>
    /// Cleared while mana is below 100; when mana reaches 100 with it false, the refill sound plays
    /// once and it is set again.
    /// </summary>
    bool manaFilledTrigger = true;

    [Header("Special Magic")]
    public bool spMagicRefilled = false;

    public Sprite[] specialMagicSprites;

    private Sprite ring;

    public Image specialMagicIcon;

    private int currentSpMagicCooldown;

    private float cooldownTimer;

    bool visible;


    public Image attackAbilityNumber;
    public List<Sprite> attackAbilityNumbers = new List<Sprite>();

    void Awake()
    {
        instance = this;

        manaFilledTrigger = true;
    }

    private void Start()
    {
        StartCoroutine(StartDelay());
        UpdateHealth();
        // Invoke finds the method by its string name, so renaming CheckAbilityUnlocks breaks this
        // call without any compile error.
        Invoke("CheckAbilityUnlocks", 0.1f);

        if (SystemSaveSettings.instance.noHudIndex == 1)
        {
            ManageHudPositions(false);
        }
    }

    private void CheckAbilityUnlocks()
    {
        // Each owned item goes through AddSpecialMagicSprite, which also sets the marker index;
        // the saved marker at the end then replaces it and picks the matching icon.
        if (InventoryManager.instance.ring == 1)
        {
            AddSpecialMagicSprite("Ring");
        }
        if (InventoryManager.instance.medallion == 1)
        {
            AddSpecialMagicSprite("Item_Medallion");
        }
        if (InventoryManager.instance.necklace == 1)
        {
            AddSpecialMagicSprite("Item_Necklace");
        }
        if (InventoryManager.instance.slowdown == 1)
        {
            AddSpecialMagicSprite("Item_Slowdown");
        }


        if (InventoryManager.instance.ring == 1 ||
            InventoryManager.instance.medallion == 1 ||
            InventoryManager.instance.necklace == 1 ||
            InventoryManager.instance.slowdown == 1)
        {
            
            pl_MagicCircle.instance.markerIndex = SaveManager.instance.currentMarkerIndex;
            ChangeSpecialMagicIcon(pl_MagicCircle.instance.markerIndex);
        }
    }

    private IEnumerator StartDelay()
    {
        yield return new WaitForSeconds(0.1f);

        // With none of the three attack magics owned the HUD drops to noMagic; otherwise hudState
        // keeps its value, magic by default.
        if (InventoryManager.instance.blockMagic == 0 &&
            InventoryManager.instance.bubbleMagic == 0 &&
            InventoryManager.instance.lightningMagic == 0)
        {
            hudState = HudStates.noMagic;
        }

        switch (hudState)
        {
            case HudStates.magic:
                manaAmount = 100;
                manaFilledTrigger = true;
                selectedMagicIndex = pl_AttackMagic.instance.selectedMagic;
                CheckMagicStatusAtStart();
                ChangeMagicHud(selectedMagicIndex);
                break;
            case HudStates.noMagic:
                HideMagics();
                break;
        }
    }

    public Vector3 playerScreenPos;
    float screenX;
    float screenY;
    Vector2 topOutsidePos = new Vector2(0, 100);
    Color alphaColor;
    private void Update()
    {

        


        switch (hudState)
        {
            case HudStates.magic:
                //mana management
                manaAmount += 40 * Time.deltaTime;

                if (manaAmount < 100)
                {
                    ManaManagement();
                }

                if (manaAmount >= 100)
                {
                    manaAmount = 100;

                    if (!manaFilledTrigger)
                    {
                        SoundEffectManager.instance.PlaySound(magicRefilled, SettingsManager.instance.soundEffectVolume);
                        manaFilledTrigger = true;
                    }
                }
                break;
        }

        

        switch (activeAbility)
        {
            case ActiveAbility.none:
                slowdownGlow.gameObject.SetActive(false);
                break;
            default:
                ManageGlow();
                break;
        }

        if (InventoryManager.instance.medallion == 1 && pl_MagicCircle.instance.markerIndex == 2 && pl_States.instance.state != pl_States.ZoeStates.circleMagic)
        {
            attackAbilityNumber.gameObject.SetActive(true);

            // Shown only with the medallion, marker index 2 and the player outside circleMagic.
            // Orb counts 0 to 24 use entry 0, 25 to 49 entry 1, 50 to 74 entry 2, 75 to 98 entry
            // 3, and 99 or more entry 4.
            if (InventoryManager.instance.totalOrbCount < 25)
            {
                attackAbilityNumber.sprite = attackAbilityNumbers[0];
            }
            else if (InventoryManager.instance.totalOrbCount < 50)
            {
                attackAbilityNumber.sprite = attackAbilityNumbers[1];
            }
            else if (InventoryManager.instance.totalOrbCount < 75)
            {
                attackAbilityNumber.sprite = attackAbilityNumbers[2];
            }
            else if (InventoryManager.instance.totalOrbCount < 99)
            {
                attackAbilityNumber.sprite = attackAbilityNumbers[3];
            }
            else
            {
                attackAbilityNumber.sprite = attackAbilityNumbers[4];
            }
        }
        else
        {
            attackAbilityNumber.gameObject.SetActive(false);
        }

        FadeHudWhenBehind();
    }

    private void FadeHudWhenBehind()
    {
        playerScreenPos = Camera.main.WorldToScreenPoint(pl_States.instance.transform.position);
        screenX = Screen.width;
        screenY = Screen.height;

        for (int i = 0; i < topLeftHud.Length; i++)
        {
            // The top-left zone is the left fifth and top fifth of the screen: on 1920 by 1080, x
            // below 384 and y above 864.
            if (playerScreenPos.x < screenX / 5 && playerScreenPos.y > ((screenY / 5) * 4))
            {
                alphaColor = topLeftHud[i].color;
                alphaColor.a = 0.25f;
                // Lerp by 3 times deltaTime eases alpha toward the target, closing about 5% of the
                // gap per frame at 60 fps; colour channels are kept.
                topLeftHud[i].color = Color.Lerp(topLeftHud[i].color, alphaColor, 3 * Time.deltaTime);
            }
            else
            {
                alphaColor = topLeftHud[i].color;
                alphaColor.a = 1;
                topLeftHud[i].color = Color.Lerp(topLeftHud[i].color, alphaColor, 3 * Time.deltaTime);
            }
        }
        for (int i = 0; i < topRightHud.Length; i++)
        {
            // The top-right zone uses the right seventh instead: on a 1920-wide screen, x above
            // about 1646.
            if (playerScreenPos.x > ((screenX / 7) * 6) && playerScreenPos.y > ((screenY / 5) * 4))
            {
                alphaColor = topRightHud[i].color;
                alphaColor.a = 0.25f;
                topRightHud[i].color = Color.Lerp(topRightHud[i].color, alphaColor, 3 * Time.deltaTime);
            }
            else
            {
                alphaColor = topRightHud[i].color;
                alphaColor.a = 1;
                topRightHud[i].color = Color.Lerp(topRightHud[i].color, alphaColor, 3 * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// The parameter shadows the visible field. Showing restores the position only when noHudIndex
    /// is 0, so the no-HUD setting wins; hiding always moves parentNode to local (0, 100).
    /// </summary>
    public void ManageHudPositions(bool visible)
    {
        if (visible)
        {
            if (SystemSaveSettings.instance.noHudIndex == 0)
            {
                parentNode.localPosition = Vector2.zero;
            }
        }
        else
        {
            parentNode.localPosition = topOutsidePos;
        }
    }

    void ManaManagement()
    {
        manaFilledTrigger = false;

        // 99 / manaDots.Length is integer division before conversion: with 5 dots the threshold is
        // 19, so 60 mana gives 3.15 and lights 3 dots.
        float threshold = 99 / manaDots.Length;

        for(int i = 0; i < manaDots.Length; i++)
        {
            manaDots[i].gameObject.SetActive(false);
        }

        float tempFloat = manaAmount / threshold;

        for (int i = 0; i < (int)tempFloat; i++)
        {
            manaDots[i].gameObject.SetActive(true);
        }

       
    }

    public void ChangeMagicHud(int o)
    {
        for (int i = 0; i < myMagicIcons.Length; i++)
        {
            myMagicIcons[i].sprite = greyMagicSprites[i];
        }

        myMagicIcons[o].sprite = magicSprites[o];
    }



    public void PickUpMagic(int magicIndex)
    {
        switch (hudState)
        {
            // Picking up the first magic from noMagic starts mana at 0 so the bar refills; later
            // pickups leave mana as it is.
            case HudStates.noMagic:
                manaAmount = 0;
                break;
        }

        hudState = HudStates.magic;

        pl_AttackMagic.instance.selectedMagic = magicIndex;
        SaveManager.instance.selectedMagic = magicIndex;
        selectedMagicIndex = magicIndex;
        myMagicIcons[selectedMagicIndex].gameObject.SetActive(true);
        pl_AttackMagic.instance.CheckMagicColorAtStart();
        ChangeMagicHud(selectedMagicIndex);
    }

    private void CheckMagicStatusAtStart()
    {
        for (int i = 0; i < myMagicIcons.Length; i++)
        {
            myMagicIcons[i].gameObject.SetActive(false);
        }

        if (InventoryManager.instance.blockMagic == 1)
        {
            myMagicIcons[0].gameObject.SetActive(true);
        }

        if (InventoryManager.instance.bubbleMagic == 1)
        {
            myMagicIcons[1].gameObject.SetActive(true);
        }
        if (InventoryManager.instance.lightningMagic == 1)
        {
            myMagicIcons[2].gameObject.SetActive(true);
        }


        manaAmount = 100;

        float threshold = 99 / manaDots.Length;

        float tempFloat = manaAmount / threshold;

        for (int i = 0; i < (int)tempFloat; i++)
        {
            manaDots[i].gameObject.SetActive(true);
        }
    }

    public void HideMagics()
    {
        for (int i = 0; i < myMagicIcons.Length; i++)
        {
            myMagicIcons[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < manaDots.Length; i++)
        {
            manaDots[i].gameObject.SetActive(false);
        }
    }

    public void UpdateHealth()
    {
        int hV = pl_Health.instance.healthValue;
        int mV = pl_Health.instance.maxHealthValue;
        
        // The number sprite uses raw health before the clamp below, so healthNumberSprites needs
        // an entry for every health value that can occur.
        healthNumber.sprite = healthNumberSprites[hV];

        // 0 health hides both small hearts, 1 shows only the fast one, and 2 or more only the slow
        // one.
        if (hV == 0)
        {
            smallHeartFast.gameObject.SetActive(false);
            smallHeartSlow.gameObject.SetActive(false);
        }
        else if (hV == 1)
        {
            smallHeartSlow.gameObject.SetActive(false);
            smallHeartFast.gameObject.SetActive(true);
        }
        else
        {
            smallHeartSlow.gameObject.SetActive(true);
            smallHeartFast.gameObject.SetActive(false);
        }

        hpBase.sprite = hpBaseRings[mV];


        //need this so health ring doesn't go out of array
        if (hV > mV)
        {
            hV = mV;
        }

        //set health graphic
        switch (mV)
        {
            case 6:
                healthRing.sprite = sixRings[hV];
                break;
            case 5:
                healthRing.sprite = fiveRings[hV];
                break;
            case 4:
                healthRing.sprite = fourRings[hV];
                break;
            case 3:
                healthRing.sprite = threeRings[hV];
                break;
            case 2:
                healthRing.sprite = twoRings[hV];
                break;
        }
    }

    /// <summary>
    /// Shows both flash images for 0.2 seconds; it must be run with StartCoroutine for the wait to
    /// happen.
    /// </summary>
    public IEnumerator FlashHealth()
    {
        ringFlash.gameObject.SetActive(true);
        heartFlash.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        ringFlash.gameObject.SetActive(false);
        heartFlash.gameObject.SetActive(false);
    }

    void LastHealthCheck(int i)
    {
        // At 1 health the first dot gets the flashing trigger whatever i is; otherwise dot i gets
        // filled.
        if (pl_Health.instance.healthValue == 1)
        {
            healthDots[0].SetTrigger(animTriggerFlashing);
        }
        else
        {
            healthDots[i].SetTrigger(animTriggerFilled);
        }
    }

    public void UseSpecialMagic()
    {
        // An icon sprite named Empty means no item; otherwise the use marks the magic spent,
        // restarts the cooldown timer and greys the icon.
        if (specialMagicIcon.sprite.name != animTriggerEmpty)
        {
            spMagicRefilled = false;
            visible = true;
            cooldownTimer = 0;
            specialMagicIcon.color = Color.grey;
        }
    }

    public void AddSpecialMagicSprite(string spriteName)
    {
        for (int i = 0; i < specialMagicSprites.Length; i++)
        {
            // A request for Item_Necklace also matches a sprite named Item_Cloak; if several
            // sprites match, the last wins, and with no match the icon keeps its sprite.
            if (specialMagicSprites[i].name == spriteName || ((spriteName == "Item_Necklace") && specialMagicSprites[i].name == "Item_Cloak"))
            {
                specialMagicIcon.sprite = specialMagicSprites[i];
            }
        }
        // Each item sets its unlock flag, copies it to SaveManager and selects its marker: 0 ring,
        // 1 necklace, 2 medallion, 3 slowdown. ChangeSpecialMagicIcon picks from
        // specialMagicSprites by marker index, so that array must follow this order.
        if (spriteName == "Ring")
        {
            InventoryManager.instance.ring = 1;
            SaveManager.instance.ring = InventoryManager.instance.ring;
            pl_MagicCircle.instance.markerIndex = 0;
        }
        if (spriteName == "Item_Necklace")
        {
            InventoryManager.instance.necklace = 1;
            pl_MagicCircle.instance.markerIndex = 1;
            SaveManager.instance.necklace = InventoryManager.instance.necklace;
        }
        if (spriteName == "Item_Medallion")
        {
            InventoryManager.instance.medallion = 1;
            pl_MagicCircle.instance.markerIndex = 2;
            SaveManager.instance.medallion = InventoryManager.instance.medallion;
        }
        if (spriteName == "Item_Slowdown")
        {
            InventoryManager.instance.slowdown = 1;
            pl_MagicCircle.instance.markerIndex = 3;
            SaveManager.instance.slowdown = InventoryManager.instance.slowdown;
        }
    }

    public void ChangeSpecialMagicIcon(int index)
    {
        // Nothing changes while the Empty sprite shows, so the icon can only be switched once an
        // item sprite has been set.
        if (specialMagicIcon.sprite.name != animTriggerEmpty)
        {
            specialMagicIcon.sprite = specialMagicSprites[index];
        }
    }

    [Space]
    public Image[] topLeftHud, topRightHud;

    [Header("Flash Glow")]
    public ActiveAbility activeAbility;

    public Image slowdownGlow, shieldGlow, attackGlow, ghostGlow;

    public void ManageGlow()
    {
        switch (activeAbility)
        {
            case ActiveAbility.timeAbility:
                // Only the slowdown glow is driven here, for the time ability at marker index 3;
                // the shield, attack and ghost glows are untouched.
                if (pl_MagicCircle.instance.markerIndex == 3)
                {
                    slowdownGlow.gameObject.SetActive(true);
                }
                else
                {
                    slowdownGlow.gameObject.SetActive(false);
                }
                break;
        }
    }
}
