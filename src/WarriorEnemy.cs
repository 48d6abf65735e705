/*
 * Runs a warrior variant of the NelsonEnemy boss as per-frame state methods, with UpdateBase doing
 * the per-frame work. Each state method shares the enterState and exitState flags. Its first run
 * sets animator parameters, later runs check for damage and watch animator tags to pick the next
 * state, and its exit block clears animator flags and rearms enterState. From idle, a timer leads
 * to a single shot, a jump, a jump attack or a successive shot. The special attacks hand over to
 * rest unless damagedGoToJump is set, and rest ends in a jump; hits and death spawn dropped
 * swords.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WarriorEnemy : NelsonEnemy
{

    [Header("Warrior Parameters & Components")]
    [SerializeField]protected AudioFiles warriorBurningOrPurpleSwordSound;
    /// <summary>
    /// Maximum number of jump attacks RandomizeSpecialAttack picks before forcing a successive
    /// shot; the counter is reset to this value.
    /// </summary>
    private int jumpsBeforeSuccessiveShotHasToBeTriggered = 3;
    /// <summary>
    /// Counts down once per jump attack, starting at the maximum in Start and returning to it after
    /// each successive shot.
    /// </summary>
    private int jumpsBeforeSuccessiveShotCounter;

    /// <summary>
    /// Index of the next entry of successiveShotHeightStates to send to the animator. It persists
    /// between volleys and wraps to 0 only inside GetNextSuccessiveShot.
    /// </summary>
    private int successiveShotCounter;
    /// <summary>
    /// Captured from lastNelsonState on entering rest, so the rest exit block can still tell which
    /// attack came before.
    /// </summary>
    private NelsonEnemy.NelsonStates stateBeforeRest;
    /// <summary>
    /// These values reach the animator as 0, 1 and 2 through an int cast, so reordering them
    /// changes which height the animator parameter selects.
    /// </summary>
    private enum SuccessiveShotHeightStates
    {
        low,
        mid,
        high
    }
    /// <summary>
    /// The length is divided by three to give each height its quota, so six slots give two shots
    /// per height.
    /// </summary>
    private WarriorEnemy.SuccessiveShotHeightStates[] successiveShotHeightStates = new SuccessiveShotHeightStates[6];


    /// <summary>
    /// Sword prefabs cycled through by both DropSword overloads, which configure the ShielderShield
    /// component on each instance.
    /// </summary>
    [SerializeField]private GameObject[] droppedSwords;
    /// <summary>
    /// Index of the next prefab in droppedSwords; it wraps back to 0 after the last one.
    /// </summary>
    private int droppedSwordCounter;
    /// <summary>
    /// Spawn point for the parameterless DropSword; the other overload spawns at the warrior's own
    /// position.
    /// </summary>
    [SerializeField]private Transform droppedSwordPosition;
    private bool dropToRight;
    // Start is called before the first frame update
    void Start()
    {
        playSoundAtFirstLaughFix = false;
        droppedSwordCounter = 0;
        SetStartValues();
        // With the counter at its maximum, the first special attack is always a jump attack, as
        // traced in RandomizeSpecialAttack.
        jumpsBeforeSuccessiveShotCounter = jumpsBeforeSuccessiveShotHasToBeTriggered;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateBase();
    }

    /// <summary>
    /// Waits timeBeforeNextMove while facing the player, then picks the next action. A damage hit
    /// ends the wait early by switching to takeDamage.
    /// </summary>
    public override void IdleState()
    {
        if (enterState == true)
        {
            enterState = false;
            nextMoveTimer = timeBeforeNextMove;
        }

        // When damage has switched the state, the countdown and move choice are skipped for this
        // frame.
        if (DamageTakenChangeState())
        {

        }
        else
        {
            SetDirectionOfNelsonTowardsPlayer();
            // The global slowdown scales the countdown: at 0.5, a 2-second wait lasts 4 seconds.
            nextMoveTimer -= Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

        if(nextMoveTimer<= 0)
        {

            // Zoe or magic being too close takes priority over attacking and forces a jump.
            if (ZoeOrMagicIsTooClose())
            {
                ChangeState(NelsonStates.jump);
            }
                else if (activePlacementState != PlacementStates.middlePillar)// if Nelson is not on a pillar he has special attacks;
            {
                // Special attacks are only possible away from the middle pillar; on the pillar the
                // warrior fires single shots only.
                if (CheckIfSpecialAttack())
                {
                    RandomizeSpecialAttack();
                }
                else
                {
                    ChangeState(NelsonStates.singleShot);
                }
            }
            else
            {
                ChangeState(NelsonStates.singleShot);
            }
        }
            }

        // Exit block: rearms enterState so the next entry into idle reloads the timer.
        if (exitState == true)
        {
            enterState = true;
            exitState = false;
        }
    }

    /// <summary>
    /// Chooses between the two special attacks. With the counter at 3, the first call passes
    /// neither test and picks a jump attack, leaving the counter at 2. At 2 and 1,
    /// Random.Range(0,10) yields 0 to 9, so only 8 or 9 give a 2-in-10 chance of a successive shot.
    /// Once the counter reaches 0, the next call always picks a successive shot and resets it to 3,
    /// so at most three jump attacks happen in a row.
    /// </summary>
    private void RandomizeSpecialAttack()
    {
        if(jumpsBeforeSuccessiveShotCounter < jumpsBeforeSuccessiveShotHasToBeTriggered && Random.Range(0,10) > 7
            || jumpsBeforeSuccessiveShotCounter <= 0)
        {
            ChangeState(NelsonStates.successiveShot);
            jumpsBeforeSuccessiveShotCounter = jumpsBeforeSuccessiveShotHasToBeTriggered;
        }
        else
        {
            jumpsBeforeSuccessiveShotCounter -= 1;
            ChangeState(NelsonStates.jumpAttack);
        }
    }

     /// <summary>
     /// Spawns forward projectiles, then fires only the last one in the list.
     /// </summary>
     private void ThrowForwardProjectile()
    {
        SpawnForwardProjectiles();
        FireForwardProjectiles();
    }

    /// <summary>
    /// Fires only the most recent forward projectile. It is aimed along the facing sign of
    /// localScale.x, fired, then moved from forwardProjectiles to spawnedProjectiles. If the list
    /// is empty or its last entry is null, nothing changes.
    /// </summary>
    protected override void FireForwardProjectiles()
    {
        if(forwardProjectiles.Count>0 && forwardProjectiles[forwardProjectiles.Count - 1] != null)
        {
            // The sound is skipped when no clip is assigned or once death state has begun.
            if(nelsonFireProjectile.audioClip != null && haventEnteredDeathState)
            {
                SoundEffectManager.instance.PlaySound(nelsonFireProjectile, SettingsManager.instance.soundEffectVolume);
            }
            forwardProjectiles[forwardProjectiles.Count - 1].Aim(transform.localScale.x);
            forwardProjectiles[forwardProjectiles.Count-1].Fire();
            spawnedProjectiles.Add(forwardProjectiles[forwardProjectiles.Count-1]);
            forwardProjectiles.RemoveAt(forwardProjectiles.Count - 1);
        }
    }

    /// <summary>
    /// Entry plans the whole volley and sends the first height to the animator. Later, the state
    /// waits until the animator has left every SuccessiveShot and SuccessiveShotJump state and is
    /// not in NelsonIdle. It then jumps if damagedGoToJump was set during the volley, and rests
    /// otherwise.
    /// </summary>
    protected override void SuccessiveShotState()
    {
        if (enterState == true)
        {
            enterState = false;
            RandomizeSuccessiveShots();
            GetNextSuccessiveShot();
            nelsonAnimator.SetBool("successiveShot", true);
            nelsonAnimator.speed = 1;
            // Reset on entry, so only a value set during this volley decides between jump and rest
            // at its end.
            damagedGoToJump = false;
         }
        else
        {
            if (DamageTakenChangeState() == true)
            {

            }
            else
            {
                if (nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsTag("SuccessiveShot") == false)
                {
                    if (nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsTag("SuccessiveShotJump") == false)
                    {
                        if (nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsName("NelsonIdle") == false)
                        {
                            if (damagedGoToJump == true)
                            {
                                ChangeState(NelsonStates.jump);
                                damagedGoToJump = false;
                            }
                            else
                            {
                                nelsonAnimator.SetBool("resting", true);
                                ChangeState(NelsonStates.rest);
                            }
                        }
                    }
                }
            }
        }

        // Exit block: clears both successive-shot animator flags and restores normal animator
        // speed before rearming enterState.
        if (exitState == true)
        {
            nelsonAnimator.SetBool("successiveShotFire", false);
            nelsonAnimator.SetBool("successiveShot", false);
            nelsonAnimator.speed = 1;
            exitState = false;
            enterState = true;
        }
    }

     /// <summary>
     /// Faces right at the left exit and left at the right exit; any other placement leaves the
     /// scale unchanged.
     /// </summary>
     private void SetDirectionOfWarriorBasedOnPlacement()
     {
        if(activePlacementState == PlacementStates.leftExit)
         {
             transform.localScale = new Vector3(1, 1, 1);
         }

         if(activePlacementState == PlacementStates.rightExit)
         {
             transform.localScale = new Vector3(-1, 1, 1);
         }
     }


     /// <summary>
     /// Fills the slots with exactly two of each height, and the first slot is always low. Each
     /// later slot draws 0, 1 or 2 and takes that height while its quota lasts. Otherwise it falls
     /// back in a fixed order: low then mid then high, mid then high then low, or high then low
     /// then mid. The remaining quotas always add up to the remaining slots, so the last fallback
     /// always has quota left. Example: draws 1, 1, 1 after the low first slot give mid, mid, then
     /// high.
     /// </summary>
     private void RandomizeSuccessiveShots()
     {
        int arraySize = successiveShotHeightStates.Length;
        int lowCount;
        int midCount;
        int highCount;
        int clampMin = 0;
        int clampMax = 3;
        // With six slots, each height gets a quota of 2.
        int partArraySize = successiveShotHeightStates.Length/3;
        highCount = partArraySize;
        midCount = partArraySize;
        lowCount = partArraySize;

        for(int i = 0; i < successiveShotHeightStates.Length; i++)
        {
            int randomInt = Random.Range(clampMin, clampMax);
            if (i == 0)
            {
                successiveShotHeightStates[i] = WarriorEnemy.SuccessiveShotHeightStates.low;
                lowCount -= 1;
            }
            else if (randomInt == 0)
            {
                if(lowCount > 0)
                {
                    successiveShotHeightStates[i] = WarriorEnemy.SuccessiveShotHeightStates.low;
                    lowCount -= 1;
                }
                else if(midCount > 0)
                {
                    successiveShotHeightStates[i] = WarriorEnemy.SuccessiveShotHeightStates.mid;
                    midCount -= 1;
                }
                else
                {
                    successiveShotHeightStates[i] = WarriorEnemy.SuccessiveShotHeightStates.high;
                    highCount -= 1;
                }
            }
            else if (randomInt == 1)
            {
                if (midCount > 0)
                {
                    successiveShotHeightStates[i] = WarriorEnemy.SuccessiveShotHeightStates.mid;
                    midCount -= 1;
                }
                else if(highCount > 0)
                {
                    successiveShotHeightStates[i] = WarriorEnemy.SuccessiveShotHeightStates.high;
                    highCount -= 1;
                }
                else                        
                {
                    successiveShotHeightStates[i] = WarriorEnemy.SuccessiveShotHeightStates.low;
                    lowCount -= 1;
                }
            }
            else if(randomInt == 2)
            {
                if(highCount > 0)
                {
                    successiveShotHeightStates[i] = WarriorEnemy.SuccessiveShotHeightStates.high;
                    highCount -= 1;
                }
                else if (lowCount > 0)
                {
                    successiveShotHeightStates[i] = WarriorEnemy.SuccessiveShotHeightStates.low;
                    lowCount -= 1;
                }
                else
                {
                    successiveShotHeightStates[i] = WarriorEnemy.SuccessiveShotHeightStates.mid;
                    midCount -= 1;
                }
            }

        }
     }

    /// <summary>
    /// Sends the height at successiveShotCounter to the animator and advances the counter. After
    /// all six have been sent, it instead sets resting, wraps the counter to 0 and sends the first
    /// height again.
    /// </summary>
    private void GetNextSuccessiveShot()
    {
        if(successiveShotCounter < successiveShotHeightStates.Length)
        {
            anim.SetInteger("successiveShotHeightState", (int)successiveShotHeightStates[successiveShotCounter]);
            successiveShotCounter++;
        }
        else
        {
            nelsonAnimator.SetBool("resting", true);
            successiveShotCounter = 0;
            anim.SetInteger("successiveShotHeightState", (int)successiveShotHeightStates[0]);
        }
    }

    /// <summary>
    /// On entry, remembers the attack that led here and starts restTimer. A jump attack with
    /// lastNelsonProjectileDownType 0 gets a 0.5-second rest and the shortRest flag instead of
    /// restTimeAfterSpecialAttack. Rest ends in a jump when the timer runs out, or at once on
    /// damage unless the enemy is dead.
    /// </summary>
    protected override void RestState()
    {
        if (enterState == true)
        {
            stateBeforeRest = lastNelsonState;
            enterState = false;
           
            restTimer = restTimeAfterSpecialAttack;
            if (stateBeforeRest == NelsonStates.jumpAttack && lastNelsonProjectileDownType == 0)
            {
                nelsonAnimator.SetBool("shortRest", true);
                restTimer = 0.5f;
            }
            else
            {
       
            }
        }
        else
        {
            if (DamageTakenChangeState() == true)
            {
                if (enemyState != EnemyBaseManager.EnemyStates.dead)
                {
                    ChangeState(NelsonStates.jump);
                }
            }
            else
            {

            if (restTimer <= 0)
            {
                ChangeState(NelsonStates.jump);
            }
            }
        }
        // Runs every frame, including the entry frame, so the countdown starts immediately; the
        // global slowdown stretches the rest.
        restTimer -= Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        SetDirectionOfNelsonTowardsPlayer();
        if (exitState == true)
        {
            nelsonAnimator.SetBool("resting", false);
            nelsonAnimator.SetBool("shortRest", false);
            nelsonAnimator.speed = 1;
            exitState = false;
            enterState = true;
            // Leaving a rest that followed a jump attack with down type 1 destroys all spawned
            // projectiles through DestroyAllSpawnedProjectilesOnDeath.
            if (stateBeforeRest == NelsonStates.jumpAttack && lastNelsonProjectileDownType == 1)
            {
                Debug.Log("Works!");
                DestroyAllSpawnedProjectilesOnDeath();
            }
        }
    }

    /// <summary>
    /// Spawns the next sword at droppedSwordPosition, launched opposite the facing direction. A
    /// localScale.x of 1 gives launchDirection -1 and a reversed animation.
    /// </summary>
    private void DropSword()
    {
        GameObject sword = Instantiate(droppedSwords[droppedSwordCounter], droppedSwordPosition.position, droppedSwordPosition.rotation);
        sword.GetComponent<ShielderShield>().launchDirection = (int)(-transform.localScale.x);
        if (transform.localScale.x > 0)
        {
            sword.GetComponent<ShielderShield>().SetAnimationBackwards();
        }
        // Cycles through the prefabs: with three prefabs the order is 0, 1, 2, 0.
        if (droppedSwordCounter < droppedSwords.Length - 1)
        {
            droppedSwordCounter++;
        }
        else
        {
            droppedSwordCounter = 0;
        }
    }

    /// <summary>
    /// Spawns the next sword at the warrior's own position with an explicit direction, and negative
    /// directions reverse its animation. The instance's gravityForce is multiplied, so 1.1 turns a
    /// force of 10 into 11.
    /// </summary>
    private void DropSword(int launchDirection, float gravityForceMultiplier)
    {
        GameObject sword = Instantiate(droppedSwords[droppedSwordCounter], transform.position, transform.rotation);
        sword.GetComponent<ShielderShield>().launchDirection = launchDirection;
        if (launchDirection < 0)
        {
            sword.GetComponent<ShielderShield>().SetAnimationBackwards();
        }
        sword.GetComponent<ShielderShield>().gravityForce = sword.GetComponent<ShielderShield>().gravityForce * gravityForceMultiplier;
        if (droppedSwordCounter < droppedSwords.Length - 1)
        {
            droppedSwordCounter++;
        }
        else
        {
            droppedSwordCounter = 0;
        }
    }

    /// <summary>
    /// Plays the sword sound once, then drains downwardProjectiles from the end. Each non-null
    /// entry is aimed and fired, and its animation is reversed when the warrior faces left. Every
    /// entry, null or not, moves to spawnedProjectiles, so the list ends empty.
    /// </summary>
    protected override void FireDownwardProjectiles()
    {
        if (warriorBurningOrPurpleSwordSound.audioClip != null && haventEnteredDeathState)
        {
            SoundEffectManager.instance.PlaySound(warriorBurningOrPurpleSwordSound, SettingsManager.instance.soundEffectVolume);
        }
        while (downwardProjectiles.Count > 0)
        {
            if (downwardProjectiles[downwardProjectiles.Count - 1] != null)
            {
                downwardProjectiles[downwardProjectiles.Count - 1].Aim();
                downwardProjectiles[downwardProjectiles.Count - 1].Fire();
                if (transform.localScale.x < 0)
                {
                    downwardProjectiles[downwardProjectiles.Count - 1].SetAnimationBackwards();
                }
            }
            spawnedProjectiles.Add(downwardProjectiles[downwardProjectiles.Count - 1]);
            downwardProjectiles.RemoveAt(downwardProjectiles.Count - 1);
        }

        
    }

    /// <summary>
    /// Firing waits for the end of the current frame, so the projectiles spawned here are aimed and
    /// fired at the close of that frame rather than immediately.
    /// </summary>
    private void ThrowDownwardProjectile()
    {
        SpawnDownwardProjectiles();
        StartCoroutine(DelayedFire());
    }

    IEnumerator DelayedFire()
    {
        yield return new WaitForEndOfFrame();
        FireDownwardProjectiles();
    }

    /// <summary>
    /// Facing is stored only in the sign of localScale.x, which the projectile and sword code in
    /// this class reads.
    /// </summary>
    protected void MakeWarriorLookToRight()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    protected void MakeWarriorLookToLeft()
    {
        transform.localScale = new Vector3(-1f, 1f, 1f);
    }

    /// <summary>
    /// On a hit, first drops one sword right, one left, or one each way, since Random.Range(0, 3)
    /// yields 0, 1 or 2. Each sword gets a gravity multiplier of 1 to 1.2. During a successive-shot
    /// or long-jump-fire animation the hit is absorbed: enemyState returns to normal,
    /// TakeDamageDuringAttack runs, and false lets the attack continue. Otherwise the state
    /// switches to takeDamage and true tells the caller to stop its own logic.
    /// </summary>
    protected override bool DamageTakenChangeState()
    {
        if(enemyState == EnemyBaseManager.EnemyStates.takeDamage)
        {
            int dropRoute = Random.Range(0, 3);
            if(dropRoute == 0)
            {
                DropSword(1, Random.Range(1f, 1.2f));
            }
            else if(dropRoute == 1)
            {
                DropSword(-1, Random.Range(1f, 1.2f));
            }
            else if(dropRoute == 2)
            {
                DropSword(1, Random.Range(1f, 1.2f));
                DropSword(-1, Random.Range(1f, 1.2f));
            }
        }
        if (enemyState == EnemyBaseManager.EnemyStates.takeDamage)
        {
            Debug.Log("Healthvalue on take damage: " + healthValue);
            if(nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsTag("SuccessiveShot") 
                || nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsTag("SuccessiveShotJump")
                || nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsTag("LongJumpAttackFire"))
            {
                enemyState = EnemyBaseManager.EnemyStates.normal;
                TakeDamageDuringAttack();
                return false;
            }
            ChangeState(NelsonStates.takeDamage);
            // Clearing exitState keeps the exit block at the end of the calling state method from
            // running this frame. Setting enterState makes the next state method start with its
            // entry branch.
            exitState = false;
            enterState = true;
            return true;
        }
        else
        {
            return false;
        }
 
    }

    /// <summary>
    /// While haventEnteredDeathState is still true, six swords scatter three each way with varied
    /// gravity multipliers before the base death logic runs.
    /// </summary>
    protected override void DeathState()
    {
        if (haventEnteredDeathState)
        {
            DropSword(1, 1.1f);
            DropSword(-1, 1.1f);
            DropSword(1, 0.6f);
            DropSword(-1, 0.4f);
            DropSword(-1, 0.7f);
            DropSword(1, 0.5f);
        }
        base.DeathState();
    }

    /// <summary>
    /// Entry chooses the landing spot: from an exit, the warrior heads for the opposite exit, or
    /// for the middle pillar if Zoe stands at that exit. Any other starting placement leaves
    /// nextPlacementState unchanged. Afterwards, the state waits until the animator has left the
    /// LongJumpAttack-tagged states and is not in NelsonIdle, then rests.
    /// </summary>
    public override void JumpAttackState()
    {
        if (enterState == true)
        {
            enterState = false;

            nelsonAnimator.speed = 1;
            damagedGoToJump = false;
            if (activePlacementState == PlacementStates.leftExit) //Nelson starts left side
            {
                if (activeZoePlacement == ZoePlacementStates.rightExit) //Zoe stands right so Nelson has to go to the middle;
                {
                    nextPlacementState = PlacementStates.middlePillar;
                }
                else
                {
                    nextPlacementState = PlacementStates.rightExit;
                } 
            }
            else if (activePlacementState == PlacementStates.rightExit)//Nelson starts right side
            {
                if (activeZoePlacement == ZoePlacementStates.leftExit) //Zoe stands left so Nelson has to go to the middle;
                {
                    nextPlacementState = PlacementStates.middlePillar;
                }
                else
                {
                    nextPlacementState = PlacementStates.leftExit;
                }
            }

            // The placement is sent as its integer enum value, before PickNextPlacement runs.
            nelsonAnimator.SetInteger("nextPlacementState", (int)nextPlacementState);
            nelsonAnimator.SetBool("longJumpAttack", true);
            Debug.Log("activePlacementState set at: JumpAttack");
            PickNextPlacement();
        }
        else
        {
            if (DamageTakenChangeState() == true)
            {

            }
            else
            {
                if (nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsTag("LongJumpAttack") == false)
                {
                    if (nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsName("NelsonIdle") == false)
                    {
                        nelsonAnimator.SetBool("resting", true);
                        ChangeState(NelsonStates.rest);
                    }
                }
            }
        }

        SetDirectionOfNelsonTowardsPlayer();
        if (exitState == true)
        {
            // Exit block: clears the jump flag and restores normal animator speed.
            nelsonAnimator.SetBool("longJumpAttack", false);
            nelsonAnimator.speed = 1;
            exitState = false;
            enterState = true;
        }
    }
}
