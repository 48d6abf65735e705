/*
 * Runs the player's staff swing and spell casting each frame, reading Rewired input together with
 * the shared state, inventory, HUD and save singletons. Update calls Attack first, which starts a
 * swing and, while attacking is true, linecasts from startPoint to each endPoints entry and hits
 * each collider at most once per swing. Then, if any magic is owned, it linecasts to
 * magicPointCheck to decide whether the cast point lies inside a blocker (magicPointBool). It
 * passes the cast input to NormalCastSpell or TestCastSpell, which call CastSpell, or to
 * SpellInWall. Spawned blocks, bubbles, lightnings and orbs are kept in fields so that later
 * casts, assist spawns and the freeze calls can reach them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class pl_AttackMagic : MonoBehaviour
{
    //This script is for attacking and casting magic

    public static pl_AttackMagic instance;

    private InputManager inputMng;
    private pl_Movement plMove;
    private pl_States plStates;
    private ColorSwap cs;
    private Player rewiredPlayer;
    /// <summary>
    /// Rewired action ids, copied from InputManager in Start and passed to GetButtonDown and
    /// GetAxis.
    /// </summary>
    private int attackInt, changeMagicInt, castSpellInt, verticalInt;
    /// <summary>
    /// Counts down by Time.deltaTime in Update. Swings and casts are allowed only while it is at or
    /// below zero.
    /// </summary>
    public float inputDelay;
    public bool attacking;
    /// <summary>
    /// Seconds since the last swing began. Attack resets it to 0 on a new swing and clears
    /// attacking once it reaches 0.25.
    /// </summary>
    public float attackTimer;
    public Transform startPoint;
    /// <summary>
    /// Each entry is the far end of one linecast from startPoint, so together they set the reach
    /// and spread of the staff hit.
    /// </summary>
    public Transform[] endPoints;
    public int damageValue = 1;
    private Transform[] groundBelowChecks;
    /// <summary>
    /// Set each frame by a one-unit raycast from the first ground check. A swing in cheatState is
    /// blocked while it is true.
    /// </summary>
    private bool standingOnDirectionPlate;
    public GameObject hitEffect;
    public AnimationClip attackAnimation;
    private Animator anim;
    [Header("Magic Variables")]
    public MagicIndicator magicIndicator;
    /// <summary>
    /// Spell index: 0 is block, 1 is bubble, 2 is lightning. It indexes magicList and picks the
    /// mana cost, colour and spawn offsets.
    /// </summary>
    public int selectedMagic;
    public Transform magicPointCheck;
    /// <summary>
    /// True when the linecast to magicPointCheck found a blocker, which routes the cast button to
    /// SpellInWall instead of CastSpell. It is reset to false at the start of every frame's magic
    /// block in Update.
    /// </summary>
    private bool magicPointBool;
    /// <summary>
    /// magicList is indexed directly by selectedMagic and by the assist spawns (0 block, 1 bubble),
    /// so its order must match those indices.
    /// </summary>
    public GameObject[] magicList, magicInWallEffectList;
    public GameObject energyOrb;
    /// <summary>
    /// The most recent block and bubble. CastSpell removes the previous one before storing a new
    /// one, so at most one of each is tracked.
    /// </summary>
    public GameObject spawnedBlock, spawnedBubble, spawnedBubbleProjectiles;
    /// <summary>
    /// Lightnings and orbs only accumulate here. Destroyed entries stay in the list and are skipped
    /// by the null checks in the freeze methods.
    /// </summary>
    public List <GameObject> spawnedLightnings = new List<GameObject>();
    public List <GameObject> spawnedOrbs = new List<GameObject>();
    /// <summary>
    /// Spawn position worked out in CastSpell. An orb from the lightning skill also spawns there.
    /// </summary>
    private Vector2 newSpawnPos;
    /// <summary>
    /// Layers that count as a blocker for the cast-point linecast in Update and in
    /// OverrideSpellInWall.
    /// </summary>
    public LayerMask createMagicBlockerLayers;
    [Header("Audio Files")]
    public AudioFiles swingStaff;
    public AudioFiles spawnBlock, spawnBubble, spawnLightning, notEnoughMana, failedPacifist, spellInWall;
    public AudioFiles[] magicInWallsAudio;

    //Lightning spell
    private bool lightningSpellByButtonOrBurnableObject;
    private Vector3 positionOfButtonOrBurnableObject;

    //Staff Attack check for doubles
    private bool bombWallHitDuringAttack;
    /// <summary>
    /// Once a bomb wall or a Destroyable has been hit in a swing, these flags make any other
    /// collider carrying that component count as already hit until ResetAlreadyHitValues runs.
    /// </summary>
    private bool barrelOrBoxHitDuringAttack;
    /// <summary>
    /// Colliders already damaged in the current swing. StartActualAttack clears it at the start of
    /// each swing.
    /// </summary>
    private List<Collider2D> gameObjectsHitDuringAttack = new List<Collider2D>();

    //Frozen bools
    private GenericBlockScript blockScript;
    private BubbleScript bubbleScript;

    private void Awake()
    {
        // Assigned in Awake so it exists before any Start reads pl_AttackMagic.instance.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Reads InputManager.instance and pl_States.instance, so both must be assigned before this
        // Start runs.
        inputMng = InputManager.instance;
        plStates = pl_States.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        attackInt = inputMng.xButton;
        changeMagicInt = inputMng.leftShoulder;
        castSpellInt = inputMng.bButton;
        verticalInt = inputMng.verticalInt;
        plMove = GetComponent<pl_Movement>();
        // The Animator is taken from the pl_Movement component's GameObject and receives the
        // SwingStaff and CastSpell triggers.
        anim = plMove.GetComponent<Animator>();

        cs = GetComponent<ColorSwap>();

        // Restores the saved selection and then moves it off any spell the save marks as not
        // owned.
        selectedMagic = SaveManager.instance.selectedMagic;
        CheckSelectedMagic();

        groundBelowChecks = GetComponent<pl_Movement>().groundChecks;
        // The colour is applied a tenth of a second later, not here. It reads InventoryManager
        // rather than the SaveManager flags used just above.
        Invoke("CheckMagicColorAtStart", 0.1f);
    }

    /// <summary>
    /// Steps forward through 0, 1 and 2 in order, skipping each spell whose SaveManager flag is not
    /// 1, and wraps 2 back to 0. Example: saved 0 with only bubble owned gives 0→1, and bubble is
    /// owned, so it stays 1. With lightning alone owned, 0→1→2 stays 2. With nothing owned,
    /// 0→1→2→0.
    /// </summary>
    private void CheckSelectedMagic()
    {
        //Do a check. If selected Magic is 0, either change to 1 or 2, if selected magic is 1 either change to 0 or 2 and so on
        if (selectedMagic == 0 && SaveManager.instance.blockMagic != 1)
        {
            selectedMagic++;
        }

        if (selectedMagic == 1 && SaveManager.instance.bubbleMagic != 1)
        {
            selectedMagic++;
        }

        if (selectedMagic == 2 && SaveManager.instance.lightningMagic != 1)
        {
            selectedMagic = 0;
        }
    }

    /// <summary>
    /// Uses grey when no spell is owned at all. Otherwise it uses the colour of selectedMagic, and
    /// any value other than 0 or 1 falls to lightning.
    /// </summary>
    public void CheckMagicColorAtStart()
    {
        if (InventoryManager.instance.blockMagic == 0 && InventoryManager.instance.bubbleMagic == 0 && InventoryManager.instance.lightningMagic == 0)
        {
            cs.newColors = cs.greyColor;
        }
        else if (selectedMagic == 0)
        {
            cs.newColors = cs.blockColor;
        }
        else if (selectedMagic == 1)
        {
            cs.newColors = cs.bubbleColor;
        }
        else
        {
            cs.newColors = cs.lightningColor;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //Directional platform check. Only here for debugging
        standingOnDirectionPlate = false;
        // Casts along transform.right for one unit from the first ground check. Only a
        // DirectionalPlatformsPlate on the hit collider sets the flag.
        RaycastHit2D sodp = Physics2D.Raycast(groundBelowChecks[0].position, transform.right, 1f);
        if (sodp.collider != null && sodp.collider.gameObject.GetComponent<DirectionalPlatformsPlate>() != null)
        {
            standingOnDirectionPlate = true;
        }

        // Runs before the input is read below and before the recharge early return, so Attack does
        // its own input, recharge and disabled-input checks.
        Attack();

        float vert = rewiredPlayer.GetAxis(verticalInt);
        bool buttonDownAttack = rewiredPlayer.GetButtonDown(attackInt);
        bool buttonDownChangeMagic = rewiredPlayer.GetButtonDown(changeMagicInt);

        // While input is disabled these local values are zeroed. The cast helpers read the buttons
        // again and apply the same check themselves.
        if (plStates.CheckDisabledInput())
        {
            vert = 0;
            buttonDownAttack = false;
            buttonDownChangeMagic = false;
        }

        //Change magic
        if ((buttonDownChangeMagic && plStates.state == pl_States.ZoeStates.navigating) || (buttonDownChangeMagic && plStates.state == pl_States.ZoeStates.climbing))
        {
            //Only change magic if the player owns either of the magic items
            if (InventoryManager.instance.blockMagic == 1 || InventoryManager.instance.bubbleMagic == 1 || InventoryManager.instance.lightningMagic == 1)
            {
                ChangeMagic();
            }
        }

        //Just an input delay to prevent spamming
        inputDelay -= Time.deltaTime;

        //Check if the player owns any magic at all. If not, no point in spending resources
        if (InventoryManager.instance.blockMagic == 1 || InventoryManager.instance.bubbleMagic == 1 || InventoryManager.instance.lightningMagic == 1)
        {
            // Both flags are cleared each frame before the linecast, so they only reflect this
            // frame's result from TryBlockSpell.
            magicPointBool = false;
            lightningSpellByButtonOrBurnableObject = false;

            // Checks the straight line from the staff start to the cast point. If a blocker lies
            // on it, the spell would appear inside a wall.
            RaycastHit2D rayCastHit = Physics2D.Linecast(startPoint.position, magicPointCheck.position, createMagicBlockerLayers.value);

            if (rayCastHit.collider != null)
            {
                TryBlockSpell(rayCastHit);
            }

            //No use doing the rest if on recharge
            if (pl_MagicCircle.instance.rechargeActive)
            {
                return;
            }

            bool buttonDown = rewiredPlayer.GetButtonDown(castSpellInt);

            //Forbidden Fountain
            if (plStates.CheckDisabledInput())
            {
                buttonDown = false;
            }

            // Without the staff upgrade every spell needs 99 mana (NormalCastSpell). With it, each
            // spell checks its own cost (TestCastSpell).
            if (InventoryManager.instance.staffUpgrade == 0)
            {
                NormalCastSpell();
            }
            else
            {
                TestCastSpell();
            }

            //Cast spell, in wall
            if ((buttonDown && plStates.state == pl_States.ZoeStates.navigating && HudManager.instance.manaAmount >= 99f && magicPointBool == true && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false) ||
                (vert > 0.5f && buttonDownAttack && plStates.state == pl_States.ZoeStates.navigating && HudManager.instance.manaAmount >= 99f && magicPointBool == true && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false))
            {
                SpellInWall();
            }

            //Not enough mana, in wall
            else if ((buttonDown && plStates.state == pl_States.ZoeStates.navigating && HudManager.instance.manaAmount < 99f && magicPointBool == true && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false) ||
              (vert > 0.5f && buttonDownAttack && plStates.state == pl_States.ZoeStates.navigating && HudManager.instance.manaAmount < 99f && magicPointBool == true && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false))
            {
                SoundEffectManager.instance.PlaySound(notEnoughMana, SettingsManager.instance.soundEffectVolume);
            }
        }
    }

    /// <summary>
    /// Decides magicPointBool for a blocker hit on the cast line. With lightning selected, a
    /// burnable door, a burnable vine or a yellow pressure plate becomes the lightning target and
    /// the cast is allowed. Any other hit is treated as a wall unless OverrideSpellInWall clears
    /// it.
    /// </summary>
    private void TryBlockSpell(RaycastHit2D rayCastHit)
    {
        if (selectedMagic == 2)
        {
            PressurePlates pp = rayCastHit.collider.GetComponent<PressurePlates>();
            BurnableDoor bd = rayCastHit.collider.GetComponent<BurnableDoor>();
            BurnableVine bv = rayCastHit.collider.GetComponent<BurnableVine>();

            if (bd != null)
            {
                positionOfButtonOrBurnableObject = bd.transform.position;
                magicPointBool = false;
                lightningSpellByButtonOrBurnableObject = true;
            }
            else if (bv != null)
            {
                positionOfButtonOrBurnableObject = bv.transform.position;
                magicPointBool = false;
                lightningSpellByButtonOrBurnableObject = true;
            }
            else if (pp != null)
            {
                // A pressure plate that is not yellow sets nothing, so magicPointBool stays false
                // from Update's reset and a normal forward cast is allowed.
                if (pp.yellowButton == true)
                {
                    positionOfButtonOrBurnableObject = pp.transform.position;
                    magicPointBool = false;
                    lightningSpellByButtonOrBurnableObject = true;
                }
            }
            else
            {
                // RaycastHit2D converts to true when it has a collider. Update calls this method
                // only on a hit, so the flag is set before the override check.
                if (rayCastHit == true)
                {
                    magicPointBool = true;
                }

                magicPointBool = OverrideSpellInWall();
            }
        }
        else
        {
            CheckIfSpellHitWall(rayCastHit);
        }
    }

    /// <summary>
    /// Used for block and bubble: any blocker hit marks the cast point as in a wall, and
    /// OverrideSpellInWall can then clear it.
    /// </summary>
    private void CheckIfSpellHitWall(RaycastHit2D rayCastHit)
    {
        if (rayCastHit == true)
        {
            magicPointBool = true;
        }

        magicPointBool = OverrideSpellInWall();
    }

    //Separate this so you always end up here if spell in wall not possible
    private void TestCastSpell()
    {
        // Cast input is the cast button, or the attack button while the vertical axis is above 0.5
        // (up plus attack). Attack ignores that combination because it needs vert below 0.5.
        bool buttonDown = rewiredPlayer.GetButtonDown(castSpellInt);
        float vert = rewiredPlayer.GetAxis(verticalInt);
        bool buttonDownAttack = rewiredPlayer.GetButtonDown(attackInt);

        if (plStates.CheckDisabledInput())
        {
            buttonDown = false;
            vert = 0;
            buttonDownAttack= false;
        }

        // Per-spell thresholds used with the staff upgrade. They must match the amounts
        // ReturnManaToRemove subtracts in its upgraded branch.
        float blockManaCost = 49f;
        float bubbleManaCost = 74f;
        float lightningManaCost = 99f;

        //BLOCK
        if ((selectedMagic == 0 && InventoryManager.instance.blockMagic == 1 && HudManager.instance.manaAmount >= blockManaCost && buttonDown && plStates.state == pl_States.ZoeStates.navigating && magicPointBool == false && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false) ||
            (selectedMagic == 0 && InventoryManager.instance.blockMagic == 1 && HudManager.instance.manaAmount >= blockManaCost && vert > 0.5f && buttonDownAttack && plStates.state == pl_States.ZoeStates.navigating && magicPointBool == false && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false))
        {
            CastSpell();
        }
        else if ((selectedMagic == 0 && InventoryManager.instance.blockMagic == 1 && buttonDown && plStates.state == pl_States.ZoeStates.navigating && HudManager.instance.manaAmount < blockManaCost && magicPointBool == false && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false) ||
            (selectedMagic == 0 && InventoryManager.instance.blockMagic == 1 && vert > 0.5f && buttonDownAttack && plStates.state == pl_States.ZoeStates.navigating && HudManager.instance.manaAmount < blockManaCost && magicPointBool == false && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false))
        {
            SoundEffectManager.instance.PlaySound(notEnoughMana, SettingsManager.instance.soundEffectVolume);
        }

        //BUBBLE
        if ((selectedMagic == 1 && InventoryManager.instance.bubbleMagic == 1 && HudManager.instance.manaAmount >= bubbleManaCost && buttonDown && plStates.state == pl_States.ZoeStates.navigating && magicPointBool == false && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false) ||
            (selectedMagic == 1 && InventoryManager.instance.bubbleMagic == 1 && HudManager.instance.manaAmount >= bubbleManaCost && vert > 0.5f && buttonDownAttack && plStates.state == pl_States.ZoeStates.navigating && magicPointBool == false && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false))
        {
            CastSpell();
        }
        else if ((selectedMagic == 1 && InventoryManager.instance.bubbleMagic == 1 && buttonDown && plStates.state == pl_States.ZoeStates.navigating && HudManager.instance.manaAmount < bubbleManaCost && magicPointBool == false && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false) ||
            (selectedMagic == 1 && InventoryManager.instance.bubbleMagic == 1 && vert > 0.5f && buttonDownAttack && plStates.state == pl_States.ZoeStates.navigating && HudManager.instance.manaAmount < bubbleManaCost && magicPointBool == false && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false))
        {
            SoundEffectManager.instance.PlaySound(notEnoughMana, SettingsManager.instance.soundEffectVolume);
        }

        //Lightning
        if ((selectedMagic == 2 && InventoryManager.instance.lightningMagic == 1 && HudManager.instance.manaAmount >= lightningManaCost && buttonDown && plStates.state == pl_States.ZoeStates.navigating && magicPointBool == false && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false) ||
            (selectedMagic == 2 && InventoryManager.instance.lightningMagic == 1 && HudManager.instance.manaAmount >= lightningManaCost && vert > 0.5f && buttonDownAttack && plStates.state == pl_States.ZoeStates.navigating && magicPointBool == false && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false))
        {
            CastSpell();
        }
        else if ((selectedMagic == 2 && InventoryManager.instance.lightningMagic == 1 && buttonDown && plStates.state == pl_States.ZoeStates.navigating && HudManager.instance.manaAmount < lightningManaCost && magicPointBool == false && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false) ||
            (selectedMagic == 2 && InventoryManager.instance.lightningMagic == 1 && vert > 0.5f && buttonDownAttack && plStates.state == pl_States.ZoeStates.navigating && HudManager.instance.manaAmount < lightningManaCost && magicPointBool == false && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false))
        {
            SoundEffectManager.instance.PlaySound(notEnoughMana, SettingsManager.instance.soundEffectVolume);
        }
    }

    /// <summary>
    /// Path without the staff upgrade: one 99-mana threshold for every spell. Any owned-or-not
    /// check is left to CastSpell, which spawns magicList[selectedMagic] regardless.
    /// </summary>
    private void NormalCastSpell()
    {
        bool buttonDown = rewiredPlayer.GetButtonDown(castSpellInt);
        float vert = rewiredPlayer.GetAxis(verticalInt);
        bool buttonDownAttack = rewiredPlayer.GetButtonDown(attackInt);

        if (plStates.CheckDisabledInput())
        {
            buttonDown = false;
            vert = 0;
            buttonDownAttack = false;
        }

        //Cast spell
        if ((buttonDown && plStates.state == pl_States.ZoeStates.navigating && HudManager.instance.manaAmount >= 99f && magicPointBool == false && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false) ||
             (vert > 0.5f && buttonDownAttack && plStates.state == pl_States.ZoeStates.navigating && HudManager.instance.manaAmount >= 99f && magicPointBool == false && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false))
        {
            CastSpell();
        }

        //Not enough mana
        else if ((buttonDown && plStates.state == pl_States.ZoeStates.navigating && HudManager.instance.manaAmount < 99f && magicPointBool == false && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false) ||
            (vert > 0.5f && buttonDownAttack && plStates.state == pl_States.ZoeStates.navigating && HudManager.instance.manaAmount < 99f && magicPointBool == false && !plMove.crouching && inputDelay <= 0 && plMove.pushing == false))
        {
            SoundEffectManager.instance.PlaySound(notEnoughMana, SettingsManager.instance.soundEffectVolume);
        }
    }

    private void Attack()
    {
        float vert = rewiredPlayer.GetAxis(verticalInt);
        bool buttonDown = rewiredPlayer.GetButtonDown(attackInt);

        if (plStates.CheckDisabledInput())
        {
            vert = 0;
            buttonDown = false;
        }


        // Example: the timer passes 0.25 after fifteen 60 fps frames of 1/60 s (0.25), and
        // attacking turns off on that frame.
        attackTimer += Time.deltaTime;
        //End attack after a set time
        if (attackTimer >= 0.25f)
        {
            attacking = false;
        }

        // A swing starts from navigating, or from cheatState when not standing on a direction
        // plate, always with vert below 0.5, not crouching and the input delay elapsed.
        if ((buttonDown && plStates.state == pl_States.ZoeStates.navigating && vert < 0.5f && !plMove.crouching && inputDelay <= 0) ||
            (buttonDown && plStates.state == pl_States.ZoeStates.cheatState && standingOnDirectionPlate == false && vert < 0.5f && !plMove.crouching && inputDelay <= 0))
        {
            if (plMove.pushing) { return; }
            // A new swing cannot start while the previous one is still marked attacking, which is
            // within 0.25 s of its start.
            if (attacking || pl_MagicCircle.instance.rechargeActive) { return; }
            if (InventoryManager.instance.staff == 0) { return; }
            // This only starts the animation and the state. Hit detection needs attacking, which
            // in the shown code is set only by StartActualAttack.
            attackTimer = 0;
            anim.SetTrigger("SwingStaff");
            if (plStates.state != pl_States.ZoeStates.cheatState)
            {
                plStates.ChangeState(pl_States.ZoeStates.usingStaff);
            }
            float animWaitTime = attackAnimation.length;
            // Started by name with the clip length, so the state returns to navigating after the
            // animation if nothing else changed it.
            StartCoroutine("ResetStatus", animWaitTime);
        }

        if (attacking)
        {
            RaycastHit2D[] hit;
            bool hitEffectSpawned = false;
            for (int j = 0; j < endPoints.Length; j++)
            {
                // Each endpoint gives one linecast on the Punchable and Enemy layers, so a
                // collider crossed by several lines is returned several times. The hit list keeps
                // that to one HitGameObject call per swing.
                hit = Physics2D.LinecastAll(startPoint.position, endPoints[j].position, LayerMask.GetMask(new string[] { "Punchable", "Enemy" }));

                for (int i = 0; i < hit.Length; i++)
                {
                    if (hit[i].collider != null)
                    {
                        Collider2D collider = hit[i].collider;

                        // With an empty list the lookup below would return false anyway. Both
                        // branches record the collider before hitting it.
                        if (gameObjectsHitDuringAttack.Count == 0)
                        {
                            //Add to list and then hit object. If not in list, new attack is needed
                            gameObjectsHitDuringAttack.Add(collider);
                            HitGameObject(hit[i], hitEffectSpawned);
                        }
                        else if(ColliderHasBeenHitBeforeDuringThisAttack(collider) == false)
                        {
                            //Add to list and then hit object. If not in list, new attack is needed
                            gameObjectsHitDuringAttack.Add(collider);
                            HitGameObject(hit[i], hitEffectSpawned);
                        }
                    }
                }
            }
        } 
    }

    /// <summary>
    /// Reports true for an exact collider match. Once a bomb wall or a Destroyable has been hit
    /// this swing, it also reports true for any collider with that component. The component rules
    /// sit inside the loop, so they apply only when the list is non-empty, which it is whenever
    /// either flag is set.
    /// </summary>
    private bool ColliderHasBeenHitBeforeDuringThisAttack(Collider2D collider)
    {
        for(int i = 0; i < gameObjectsHitDuringAttack.Count; i++)
        {
            if (collider == gameObjectsHitDuringAttack[i])
            {
                return true;
            }
            else
            {
                //Add the bomb walls since Applewood bombs have multiple colliders
                if (bombWallHitDuringAttack == true && collider.GetComponent<BombWallSetup>() != null)
                {
                    return true;
                }
                if (barrelOrBoxHitDuringAttack == true && collider.GetComponent<Destroyable>() != null)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Sends one collider every reaction it supports. Shielder and ordinary enemy are exclusive,
    /// but the bomb, Destroyable, boss, block and attackable checks are independent, so one
    /// collider can trigger several of them.
    /// </summary>
    private void HitGameObject(RaycastHit2D hit, bool hitEffectSpawned)
    {
        //Shielder
        if (hit.collider != null && hit.collider.gameObject.GetComponent<ShielderEnemy>() != null)
        {
            ShielderEnemy thisEnemy = hit.collider.gameObject.GetComponent<ShielderEnemy>();
            //If blocking, block instead of taking damage
            if (thisEnemy.blocking == true)
            {
                thisEnemy.Block();
            }
            else
            {
                thisEnemy.ReceiveDamage(damageValue, false, false, true);
            }
            //Hit Effect
            hitEffectSpawned = CheckHitEffect(hitEffectSpawned, hit.point);
        }
        else if (hit.collider != null && hit.collider.gameObject.GetComponent<EnemyBaseManager>() != null)
        {
            EnemyBaseManager thisEnemyTwo = hit.collider.gameObject.GetComponent<EnemyBaseManager>();
            thisEnemyTwo.ReceiveDamage(damageValue, false, false, true);
            hitEffectSpawned = CheckHitEffect(hitEffectSpawned, hit.point);
        }
        //Used with Applewood bombs
        if(hit.collider != null && hit.collider.gameObject.GetComponent<BombWallSetup>() != null)
        {
            bombWallHitDuringAttack = true;
        }
        //Used with barrels and boxes
        if (hit.collider != null && hit.collider.gameObject.GetComponent<Destroyable>() != null)
        {
            barrelOrBoxHitDuringAttack = true;
            hit.collider.gameObject.GetComponent<Destroyable>().ReceiveDamage(damageValue, 0);
            hitEffectSpawned = CheckHitEffect(hitEffectSpawned, hit.point);
        }
        //Boss
        if (hit.collider != null && hit.collider.gameObject.GetComponent<BossBaseManager>() != null)
        {
            hit.collider.gameObject.GetComponent<BossBaseManager>().ReceiveDamage(damageValue, "StaffAttack");
            hitEffectSpawned = CheckHitEffect(hitEffectSpawned, hit.point);
        }
        //Block
        if (hit.collider != null && hit.collider.gameObject.GetComponent<GenericBlockScript>() != null)
        {
            // Blocks that also carry EyeBlockEnemy or WorldObject are not pushed by the staff.
            // Others get the player's facing sign from localScale.x.
            if (hit.collider.gameObject.GetComponent<EyeBlockEnemy>() == null)
            {
                if (hit.collider.gameObject.GetComponent<WorldObject>() == null)
                {
                    hit.collider.gameObject.GetComponent<GenericBlockScript>().GotHit((int)transform.localScale.x);

                    //Hit Effect
                    hitEffectSpawned = CheckHitEffect(hitEffectSpawned, hit.point);
                }           
            }
        }
        //Interactable being attacked
        if (hit.collider != null && hit.collider.gameObject.GetComponent<IAttackable>() != null)
        {
            // hitByStaff is true only for the duration of Attacked(), so the event can tell a
            // staff hit from other callers.
            if (hit.collider.gameObject.GetComponent<EventAttackable>())
            {
                EventAttackable ea = hit.collider.gameObject.GetComponent<EventAttackable>();
                ea.hitByStaff = true;
                ea.Attacked();
                hitEffectSpawned = CheckHitEffect(hitEffectSpawned, hit.point);
                ea.hitByStaff = false;
            }
            else
            {
                hit.collider.gameObject.GetComponent<IAttackable>().Attacked();
                hitEffectSpawned = CheckHitEffect(hitEffectSpawned, hit.point);
            }
        }
        else if (hit.collider != null && hit.collider.gameObject.GetComponentInParent<IAttackable>() != null)
        {
            hit.collider.gameObject.GetComponentInParent<IAttackable>().Attacked();
            hitEffectSpawned = CheckHitEffect(hitEffectSpawned, hit.point);
        }
    }

    /// <summary>
    /// Starts the damage window: clears the previous swing's hit records, sets attacking and plays
    /// the swing sound. Attack then scans hits each frame until the 0.25 s timer clears attacking.
    /// </summary>
    private void StartActualAttack()
    {
        ResetAlreadyHitValues();
        attacking = true;
        SoundEffectManager.instance.PlaySound(swingStaff, SettingsManager.instance.soundEffectVolume);
    }

    /// <summary>
    /// Clears both component flags and the collider list so a new swing can hit the same objects
    /// again.
    /// </summary>
    private void ResetAlreadyHitValues()
    {
        bombWallHitDuringAttack = false;
        barrelOrBoxHitDuringAttack = false;

        //Clear list
        if (gameObjectsHitDuringAttack != null)
        {
            gameObjectsHitDuringAttack.Clear();
        }
    }

    /// <summary>
    /// Spawns hitEffect at the hit point only when the given flag is false, and returns true in
    /// both cases.
    /// </summary>
    private bool CheckHitEffect(bool hitEffectSpawned, Vector2 point)
    {
        if (hitEffectSpawned == false)
        {
            Instantiate(hitEffect, point, Quaternion.identity);
            return true;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Stops the player's jump sound, if one is playing, and drops the reference. CastSpell calls
    /// it before spawning a spell.
    /// </summary>
    private void RemoveJumpSound()
    {
        if (pl_Movement.instance.jumpSoundFile != null)
        {
            pl_Movement.instance.jumpSoundFile.Stop();
            pl_Movement.instance.jumpSoundFile = null;
        }
    }

    //Check pacifist on kills too
    public void CheckEnemyPacifistFailed(EnemyBaseManager myEnemy)
    {
        if (myEnemy.healthValue <= 0 && SaveManager.instance.pacifistModeEnabled == 1 && SaveManager.instance.pacifistComplete == 0)
        {
            if (SaveManager.instance.brokenRose == 0)
            {
                InfoPopup.instance.ShowMessage("InfoPopup_NGPacifistFail", 2f, 2);
                SoundEffectManager.instance.PlaySound(failedPacifist, SettingsManager.instance.soundEffectVolume);
            }
            PacifistRoseActive.instance.BreakRoseUI();
        }
    }

    /// <summary>
    /// Same rule as the enemy check, applied to a boss's health.
    /// </summary>
    public void CheckBossPacifistFailed(BossBaseManager boss)
    {
        if (boss.healthValue <= 0 && SaveManager.instance.pacifistModeEnabled == 1 && SaveManager.instance.pacifistComplete == 0)
        {
            if (SaveManager.instance.brokenRose == 0)
            {
                InfoPopup.instance.ShowMessage("InfoPopup_NGPacifistFail", 2f, 2);
                SoundEffectManager.instance.PlaySound(failedPacifist, SettingsManager.instance.soundEffectVolume);
            }
            PacifistRoseActive.instance.BreakRoseUI();
        }
    }

    /// <summary>
    /// Advances to the next owned spell and wraps to the lowest owned one. Example: owning block
    /// and lightning with 2 selected, 2 becomes 3, so the loop picks 0. From 0, 1 is skipped
    /// because bubble is not owned, giving 2. Owning only bubble with 1 selected, 1 becomes 2, is
    /// skipped to 3, and the loop picks 1.
    /// </summary>
    private void ChangeMagic()
    {
        //Block
        selectedMagic++;
        //Skip block if player don't have block
        if (selectedMagic == 0 && InventoryManager.instance.blockMagic == 0)
        {
            selectedMagic++;
        }
        //Bubble
        if (selectedMagic == 1 && InventoryManager.instance.bubbleMagic == 0)
        {
            selectedMagic++;
        }
        //Lightning
        if (selectedMagic == 2 && InventoryManager.instance.lightningMagic == 0)
        {
            selectedMagic++;
        }
        //Reset to 0 if selected magic is 3
        if (selectedMagic > 2)
        {
            //Run through a for loop instead and give the first available magic
            for (int i = 0; i < 3; i++)
            {
                if (i == 0 && InventoryManager.instance.blockMagic == 1)
                {
                    selectedMagic = i;
                    break;
                }
                else if (i == 1 && InventoryManager.instance.bubbleMagic == 1)
                {
                    selectedMagic = i;
                    break;
                }
                else if(i == 2 && InventoryManager.instance.lightningMagic == 1)
                {
                    selectedMagic = i;
                    break;
                }
            }
        }

        // The HUD, the indicator and the save all receive the same index, so they stay in step
        // with selectedMagic.
        HudManager.instance.ChangeMagicHud(selectedMagic);
        magicIndicator.ChangeMagic(selectedMagic);
        SaveManager.instance.selectedMagic = selectedMagic;

        //Change zoe color
        if (selectedMagic == 0)
        {
            cs.newColors = cs.blockColor;
        }
        else if (selectedMagic == 1)
        {
            cs.newColors = cs.bubbleColor;
        }
        else
        {
            cs.newColors = cs.lightningColor;
        }
    }

    private void CastSpell()
    {
        //If trying to cast a non-water block or a bubble in water, then return
        if (plMove.inWater == true && selectedMagic != 0)
        {
            SoundEffectManager.instance.PlaySound(notEnoughMana, SettingsManager.instance.soundEffectVolume);
            return;
        }

        // Starts 1.6 units ahead in the facing direction given by the sign of localScale.x.
        // Example: at (10, 2) with scale.x −1 this gives (8.4, 2).
        newSpawnPos = new Vector2(transform.position.x + (1.6f * transform.localScale.x), transform.position.y);
        //Different cordinates for air
        if (selectedMagic == 1)
        {
            newSpawnPos = new Vector2(newSpawnPos.x, newSpawnPos.y + 0.5f);
        }
        //New cordinates if not grounded
        if(!plMove.grounded && selectedMagic <= 1)
        {
            newSpawnPos.y -= 0.7f;
        }
        else if (selectedMagic == 2)
        {
            //Check if cast after button or burnable object correct
            if (lightningSpellByButtonOrBurnableObject == true)
            {
                newSpawnPos = positionOfButtonOrBurnableObject;
            }
            else
            {
                newSpawnPos.y += 0.235f;
            }
        }

        //Remove jump sound
        RemoveJumpSound();

        // Spawns before the per-spell branches, so the object exists even if the matching
        // ownership check below fails.
        GameObject newSpell = Instantiate(magicList[selectedMagic], newSpawnPos, Quaternion.identity);
        anim.SetTrigger("CastSpell");
        plStates.ChangeState(pl_States.ZoeStates.usingMagic);
        // The usingMagic state returns to navigating after 0.2 s through ResetStatus, unless
        // something else changed the state first.
        StartCoroutine("ResetStatus", 0.2f);

        //Block
        if (selectedMagic == 0 && InventoryManager.instance.blockMagic == 1)
        {
            if (spawnedBlock != null)
            {
                // The removal coroutine runs on this component, so only one player block exists at
                // a time.
                StartCoroutine(spawnedBlock.GetComponent<GenericBlockScript>().RemoveBlock(false));
            }
            spawnedBlock = newSpell;
            //Change spell if active under water
            if (pl_Movement.instance.inWater == true)
            {
                spawnedBlock.GetComponent<GenericBlockScript>().DisableLandInWaterSFX();
            }
            //Check skills
            CheckBlockSkills(spawnedBlock.GetComponent<GenericBlockScript>());
            SoundEffectManager.instance.PlaySound(spawnBlock, SettingsManager.instance.soundEffectVolume);
            // Each cast subtracts the amount from ReturnManaToRemove. It does not clamp, but the
            // cast checks already required at least this much mana.
            HudManager.instance.manaAmount -= ReturnManaToRemove();
        }
        //Bubble
        if (selectedMagic == 1 && InventoryManager.instance.bubbleMagic == 1)
        {
            if (spawnedBubble != null)
            {
                //If previous bubble spawned
                spawnedBubble.GetComponent<BubbleScript>().StartCoroutine("DestroyBubble");
            }
            spawnedBubble = newSpell;
            SoundEffectManager.instance.PlaySound(spawnBubble, SettingsManager.instance.soundEffectVolume);
            HudManager.instance.manaAmount -= ReturnManaToRemove();
        }
        //Lightning
        if (selectedMagic == 2 && InventoryManager.instance.lightningMagic == 1)
        {
            // Lightning moves in the player's facing direction. Every bolt is kept, because unlike
            // the block or bubble the previous one is not removed.
            newSpell.GetComponent<LightningScript>().SetDirectionAtStart((int)transform.localScale.x);
            SoundEffectManager.instance.PlaySound(spawnLightning, SettingsManager.instance.soundEffectVolume);
            HudManager.instance.manaAmount -= ReturnManaToRemove();

            spawnedLightnings.Add(newSpell);

            //Check for skill
            if (InventoryManager.instance.skillLightningTwo == 1)
            {
                GameObject lightningEnergyOrb = Instantiate(energyOrb, newSpawnPos, Quaternion.identity);
                lightningEnergyOrb.GetComponent<EnergyOrbScript>().SetDirectionAtStart((int)transform.localScale.x);
                spawnedOrbs.Add(lightningEnergyOrb);
            }
        }
    }

    /// <summary>
    /// Returns the mana to subtract for selectedMagic, with one table for each staff-upgrade state
    /// and 0 for an index outside 0 to 2.
    /// </summary>
    private float ReturnManaToRemove()
    {
        float blockManaCost = 49f;
        float bubbleManaCost = 74f;
        float lightningManaCost = 99f;

        float blockManaCostOld = 49f;
        float bubbleManaCostOld = 74f;
        float lightningManaCostOld = 99f;

        if (InventoryManager.instance.staffUpgrade == 0)
        {
            switch (selectedMagic)
            {
                case 0:
                    {
                        //Block
                        return blockManaCostOld;
                    }
                case 1:
                    {
                        //Bubble
                        return bubbleManaCostOld;
                    }
                case 2:
                    {
                        //Lightning
                        return lightningManaCostOld;
                    }
                default:
                    {
                        return 0;
                    }
            }
        }
        else
        {
            switch (selectedMagic)
            {
                case 0:
                    {
                        //Block
                        return blockManaCost;
                    }
                case 1:
                    {
                        //Bubble
                        return bubbleManaCost;
                    }
                case 2:
                    {
                        //Lightning
                        return lightningManaCost;
                    }
                default:
                    {
                        return 0;
                    }
            }
        }
    }

    /// <summary>
    /// Recreates the bubble at the position held in SaveManager. It takes no mana and replaces the
    /// spawnedBubble reference without destroying the previous bubble.
    /// </summary>
    public void SpawnAssistBubble()
    {
        Vector2 spawnPos = SaveManager.instance.assistBubblePosition;

        GameObject newSpell = Instantiate(magicList[1], spawnPos, Quaternion.identity);

        spawnedBubble = newSpell;
        spawnedBubble.GetComponent<BubbleScript>().spawnedByAssist = true;
    }

    /// <summary>
    /// Recreates the block from saved position, water upgrade and push direction. CheckBlockSkills
    /// runs first, so the saved values written after it take precedence over the skill-based water
    /// flag and the push direction.
    /// </summary>
    public void SpawnAssistBlock()
    {
        Vector2 spawnPos = SaveManager.instance.assistBlockPosition;

        GameObject newSpell = Instantiate(magicList[0], spawnPos, Quaternion.identity);

        spawnedBlock = newSpell;
        GenericBlockScript spawnedBlockScript = spawnedBlock.GetComponent<GenericBlockScript>();
        CheckBlockSkills(spawnedBlockScript);
        spawnedBlockScript.spawnedByAssist = true;
        spawnedBlockScript.waterUpgrade = SaveManager.instance.assistBlockWaterUpgrade;
        spawnedBlockScript.latestPushDirection = SaveManager.instance.latestPushDirection;
    }

    /// <summary>
    /// The in-wall result: plays the cast animation, the state change and the sound, but spawns
    /// nothing and takes no mana.
    /// </summary>
    private void SpellInWall()
    {
        anim.SetTrigger("CastSpell");
        plStates.ChangeState(pl_States.ZoeStates.usingMagic);
        StartCoroutine("ResetStatus", 0.2f);
        SoundEffectManager.instance.PlaySound(spellInWall, SettingsManager.instance.soundEffectVolume);
    }

    /// <summary>
    /// Repeats the linecast and returns false only when the blocker is a GenericBlockScript and
    /// skillBubbleThree is owned. Otherwise it returns magicPointBool as it already was.
    /// </summary>
    private bool OverrideSpellInWall()
    {
        RaycastHit2D rayCastHit = Physics2D.Linecast(startPoint.position, magicPointCheck.position, createMagicBlockerLayers.value);
        if (rayCastHit.collider == null)
        {
            return magicPointBool;
        }
        else
        {
            if (InventoryManager.instance.skillBubbleThree == 1 && rayCastHit.collider.GetComponent<GenericBlockScript>() != null)
            {
                return false;
            }
        }
        return magicPointBool;
    }

    /// <summary>
    /// Records the state at the start and returns to navigating after the wait only if the state is
    /// unchanged, is not dialog, cheatState, climbing or dead, and no swing is marked attacking.
    /// </summary>
    private IEnumerator ResetStatus(float waitTime)
    {
        pl_States.ZoeStates currentState = plStates.state;
        yield return new WaitForSeconds(waitTime);
        if (plStates.state != pl_States.ZoeStates.dialog &&
            plStates.state != pl_States.ZoeStates.cheatState &&
            plStates.state != pl_States.ZoeStates.climbing &&
            plStates.state != pl_States.ZoeStates.dead &&
            plStates.state == currentState &&
            !attacking)
        {
            plStates.ChangeState(pl_States.ZoeStates.navigating);
        }
    }

    /// <summary>
    /// The push direction comes from the integer part of pl_Movement's localX.x. Each block skill
    /// flag switches on one upgrade: spikes, sliding without gravity, or water.
    /// </summary>
    private void CheckBlockSkills(GenericBlockScript block)
    {
        block.latestPushDirection = (int)pl_Movement.instance.localX.x;

        //Upgrade 0
        if (InventoryManager.instance.skillBlockOne == 1)
        {
            block.spikesUpgrade = true;
        }
        //Upgrade 1
        if (InventoryManager.instance.skillBlockTwo == 1)
        {
            block.blockState = GenericBlockScript.BlockStates.slideNoGravity;
        }
        if (InventoryManager.instance.skillBlockThree == 1)
        {
            block.waterUpgrade = true;
        }
    }

    /// <summary>
    /// Clears attacking so the hit scan in Attack does not carry over from before the component was
    /// disabled.
    /// </summary>
    private void OnDisable()
    {
        attacking = false;
    }

    /// <summary>
    /// Disables the behaviour scripts on every spawned spell object that still exists. Entries
    /// destroyed by Unity compare equal to null and are skipped.
    /// </summary>
    public void FreezeMagicObjects()
    {
        if(spawnedBlock != null)
        {
            blockScript = spawnedBlock.GetComponent<GenericBlockScript>();
            blockScript.enabled = false;
        }
        if(spawnedBubble != null)
        {
            bubbleScript = spawnedBubble.GetComponent<BubbleScript>();
            bubbleScript.enabled = false;
        }
        if (spawnedLightnings != null)
        {
            for(int i = 0; i < spawnedLightnings.Count; i++)
            {
                if (spawnedLightnings[i] != null)
                {
                    spawnedLightnings[i].GetComponent<LightningScript>().enabled = false;
                }
            }
        }
        if (spawnedOrbs != null)
        {
            for (int i = 0; i < spawnedOrbs.Count; i++)
            {
                if (spawnedOrbs[i] != null)
                {
                    spawnedOrbs[i].GetComponent<EnergyOrbScript>().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Re-enables the same scripts that FreezeMagicObjects disabled. The block also gets
    /// UnfreezePosition.
    /// </summary>
    public void UnFreezeMagicObjects()
    {
        if (spawnedBlock != null)
        {
            blockScript = spawnedBlock.GetComponent<GenericBlockScript>();
            blockScript.enabled = true;
            blockScript.UnfreezePosition();
        }
        if (spawnedBubble != null)
        {
            bubbleScript = spawnedBubble.GetComponent<BubbleScript>();
            bubbleScript.enabled = true;
        }
        if (spawnedLightnings != null)
        {
            for (int i = 0; i < spawnedLightnings.Count; i++)
            {
                if (spawnedLightnings[i] != null)
                {
                    spawnedLightnings[i].GetComponent<LightningScript>().enabled = true;
                }
            }
        }
        if (spawnedOrbs != null)
        {
            for (int i = 0; i < spawnedOrbs.Count; i++)
            {
                if (spawnedOrbs[i] != null)
                {
                    spawnedOrbs[i].GetComponent<EnergyOrbScript>().enabled = true;
                }
            }
        }
    }

    private void TryDisableInput()
    {
        //Forbidden Fountain
        if (plStates.CheckDisabledInput())
        {
            
        }
    }
}
