/*
 * Drives the tentacle boss's body each frame from the boss state and tentacle state: patrolling
 * with spike stabs, moving into a projectile pose and firing orbs, chomping around the room's
 * corners, and, when hit, either a skeleton knockback or a retreat off screen that rolls the next
 * attack. targetPosition is a shared waypoint that each movement mode rewrites before stepping
 * toward it with Vector2.MoveTowards, scaled by the global slowdown factor. attackCooldown is a
 * shared clock: Patrolling and FireProjectiles advance and reset it, while setup and the
 * projectile spawner push it negative to delay the next action. Several modes also push a spike
 * state to every arm through the arm manager on each frame they run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TentacleMovement : MonoBehaviour {
    // Variables for transform movement
    [Header("Movement Variables")]
    public float speed;
    /// <summary>
    /// Step rate for PatrollingMove; speed covers chasing, the stab lunge, the 10x move into
    /// projectile pose and the 5x retreat.
    /// </summary>
    public float patrolSpeed;
    /// <summary>
    /// Step rate around the room corners in ChompAroundAttack, with no spacing adjustment.
    /// </summary>
    public float chompSpeed;
    /// <summary>
    /// Distance kept from the player when chasing; ChasePlayer sets it to 0 during a stab, and
    /// MoveToTargetPosition adds speed when the body is closer than this.
    /// </summary>
    public float spacingDistance;

    // Target destinations and Projectile positions
    [Header("Movement components")]
    public Transform targetPosition;

    /// <summary>
    /// Corner markers; topLeft also anchors the knockback target and the off-screen exit point.
    /// </summary>
    [Header("Room positions")]
    public Transform bottomRight;
    public Transform bottomLeft;
    public Transform topLeft;
    public Transform topRight;

    [Header("Projectile positions")]
    public Transform bodyPos;
    /// <summary>
    /// Indexed in step with boss.armManager.arms, so it needs at least as many entries as there are
    /// arms.
    /// </summary>
    public Transform[] armPos;

    /// <summary>
    /// Also written by TentacleProjectileSpawner: -10 when it starts a pattern, 0 when the pattern
    /// finishes.
    /// </summary>
    [HideInInspector] public float attackCooldown;

    private TentacleBoss boss;
    /// <summary>
    /// Parameter for the patrol curve and the small orbit in SetSpacingPosition; only
    /// PatrollingMove advances it.
    /// </summary>
    private float timer;
    private float knockBackTimer;
    /// <summary>
    /// Vertical band for the chase target; maxHeight stays 0 until ChasePlayer assigns it.
    /// </summary>
    private float minHeight;
    private float maxHeight;
    /// <summary>
    /// Inspector values captured in Awake so ChasePlayer can restore them after a stab changes
    /// speed and spacing.
    /// </summary>
    private float defaultSpeed;
    private float defaultSpacing;

    private int posIndex;
    /// <summary>
    /// False until the body reaches bodyPos; it switches the Projectile state from setup to firing.
    /// </summary>
    private bool projectileIsSetup;

    /// <summary>
    /// Non-null while KnockBack runs, which blocks a second knockback from starting.
    /// </summary>
    private Coroutine knockbackRoutine;

    private void Awake() {
        boss = GetComponent<TentacleBoss>();
        // Unparenting keeps the waypoint fixed in world space instead of moving with the body that
        // chases it.
        targetPosition.parent = null;
        targetPosition.position = transform.position;
        defaultSpeed = speed;
        defaultSpacing = spacingDistance;
        minHeight = -9;
    }

    // Update is called once per frame
    private void Update() {
        // Check the boss state
        switch (boss.bossState) {
            case BossBaseManager.BossStates.normal:
                // Check the tentacles state
                switch (boss.tentacleState) {
                    // Check the tentacle state and use the correct attack pattern
                    case TentacleBoss.TentacleStates.Patrol:
                        // Clearing this during patrol makes the next Projectile phase begin with
                        // setup again.
                        projectileIsSetup = false;
                        boss.skeleton.gameObject.SetActive(false);
                        Patrolling();

                        break;
                    case TentacleBoss.TentacleStates.Projectile:
                        // While still moving into position the boss is invincible; once set up it
                        // fires, becomes hittable and holds the spikes in projectile pose.
                        if (projectileIsSetup) {
                            FireProjectiles();
                            boss.invincible = false;
                            boss.armManager.UpdateAllSpikeStates(TentacleSpike.SpikeStates.projectile);
                        }
                        else {
                            SetupForProjectiles();
                            boss.invincible = true;
                        }
                        break;
                    case TentacleBoss.TentacleStates.Chomp:
                        ChompAroundAttack();
                        break;
                    case TentacleBoss.TentacleStates.Stab:
                        break;
                    // Only the spikes are set here; the body is not moved in this state.
                    case TentacleBoss.TentacleStates.Animate:
                        boss.armManager.UpdateAllSpikeStates(TentacleSpike.SpikeStates.idle);
                        break;
                    default:
                        break;
                }

                break;
            case BossBaseManager.BossStates.takeDamage:

                // Only a hit in Projectile state with no knockback running starts one; every other
                // takeDamage frame, including those while a knockback is already running, moves
                // the body toward the exit.
                if (boss.tentacleState == TentacleBoss.TentacleStates.Projectile && knockbackRoutine == null) {
                    knockbackRoutine = StartCoroutine(KnockBack());
                } else {
                    LeaveScreen();
                }
                
                break;

            default:
                break;
        }



    }

    /// <summary>
    /// Disabling the animator lets the code place the skeleton by hand; the base eases toward
    /// topLeft with a lerp factor that grows from 0 toward 1, and the loop stops on arrival within
    /// 0.1 units or after about one second.
    /// </summary>
    private IEnumerator KnockBack() {
        boss.skeleton.anim.enabled = false;
        GameObject skeletonBase = boss.skeleton.skeletonBase;
        GameObject skeletonArm = boss.skeleton.skeletonArms[1];
        // This local is separate from the knockBackTimer field.
        float knockBackTimer = 0f;

        while (Vector2.Distance(skeletonBase.transform.position, topLeft.transform.position) > 0.1f && knockBackTimer < 1f) { 
            skeletonBase.transform.position = Vector2.Lerp(skeletonBase.transform.position, topLeft.position, knockBackTimer);
            // The arm follows the base at a fixed (-1, 1) offset.
            skeletonArm.transform.position = skeletonBase.transform.position + new Vector3(-1, 1);
            knockBackTimer += Time.deltaTime;
            yield return null;
        }

        boss.skeleton.anim.enabled = true;
        boss.skeleton.anim.SetTrigger("projectileAttack");
        boss.skeleton.anim.SetFloat("Offset", 0.3f);

        yield return new WaitForSeconds(1f);

        // Clearing the handle after the one-second hold lets a later hit start another knockback.
        knockbackRoutine = null;
    }

    /// <summary>
    /// During a stab the body closes in with no spacing at double speed and may drop to -15;
    /// otherwise it keeps its default spacing within a height of -9 to -5.
    /// </summary>
    private void ChasePlayer() {
        boss.armManager.UpdateAllSpikeStates(TentacleSpike.SpikeStates.idle);

        if (boss.stabbing) {
            spacingDistance = 0;
            speed = defaultSpeed * 2;
            minHeight = -15;
            maxHeight = -5;

        }
        else {
            spacingDistance = defaultSpacing;
            speed = defaultSpeed;
            minHeight = -9;
            maxHeight = -5;
        }

        SetSpacingPosition();
        MoveToTargetPosition();
    }

    private void SetSpacingPosition() {
        // Spacing returns the point spacingDistance from the player toward the body; e.g. player
        // (0,0), body (10,0), spacing 4 gives (4,0), and with timer 0 the orbit offset (cos, sin)
        // moves it to (5,0).
        targetPosition.position = Spacing(pl_Movement.instance.transform.position, transform.position, spacingDistance);
        targetPosition.position = new Vector2(targetPosition.position.x + Mathf.Cos(timer), targetPosition.position.y + Mathf.Sin(timer));

        if (targetPosition.position.y < minHeight) {
            targetPosition.position = new Vector2(targetPosition.position.x, minHeight);
        }
        if (targetPosition.position.y > maxHeight) {
            targetPosition.position = new Vector2(targetPosition.position.x, maxHeight);
        }
    }

    // Moves towards the target position
    // Uses the distance from the target to deal with spacing away from the player
    private void MoveToTargetPosition() {
        // This local shadows the field and holds the actual distance to the player; the field is
        // read as this.spacingDistance.
        float spacingDistance = Vector2.Distance(transform.position, pl_Movement.instance.transform.position);
        // Speed scales with distance, and being inside the desired spacing adds the shortfall:
        // spacing 4 at distance 2 gives 0.4 + 2 = 2.4, while distance 10 gives 2.
        float spacingSpeedMod = spacingDistance / 5f;

        if(spacingDistance < this.spacingDistance) {
            spacingSpeedMod += this.spacingDistance - spacingDistance;
        }

        transform.position = Vector2.MoveTowards(transform.position, targetPosition.position, speed * spacingSpeedMod * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer);
    }

    // Moves around the play space chomping in and out going around the corners of the room
    private void ChompAroundAttack() {
        boss.armManager.UpdateAllSpikeStates(TentacleSpike.SpikeStates.idle);
        Transform[] corners = new Transform[] { bottomLeft, bottomRight, topRight, topLeft };

        // The Chomp trigger is set again on every frame this runs.
        boss.anim.SetTrigger("Chomp");

        targetPosition.position = corners[posIndex].position;

        transform.position = Vector2.MoveTowards(transform.position, targetPosition.position, chompSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer);

        // Unity's Vector3 == compares approximately, and MoveTowards lands exactly on the target
        // once within one step, so this detects arrival.
        if (transform.position == targetPosition.position) {
            posIndex++;

            // Arriving at bottomLeft (index becomes 1) resets rotation to 0; bottomRight, topRight
            // and topLeft each add 90 degrees, giving 90, 180 and 270 before the index wraps to 0.
            if (posIndex==1) {
                transform.rotation = Quaternion.Euler(Vector3.zero);
            } else {
                transform.Rotate(new Vector3(0, 0, 90));
            }

            if (posIndex > 3) {
                posIndex = 0;
            }
        }

        
    }

    // Chases the player while doing the chomp animation
    private void ChompChase() {
        boss.armManager.UpdateAllSpikeStates(TentacleSpike.SpikeStates.idle);
        transform.position = Vector2.MoveTowards(transform.position, targetPosition.position, speed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer);

        Debug.Log("Pos: " + transform.position + " Tar: " + targetPosition.position);

        // The waypoint moves to the player only after the body gets within 0.1 units of the old
        // one, so it charges at where the player was.
        if (Vector2.Distance(transform.position, targetPosition.position) <0.1f) {
            targetPosition.position = pl_Movement.instance.transform.position;
        }

        transform.right = targetPosition.position - transform.position;
    }

    private void Patrolling() {
        
        // Below 2 the body holds still, from 2 it patrols, and past 6 the nearest spike stabs once
        // the player is within 10 units, which restarts the count at 0.
        if (attackCooldown > 6 && Vector2.Distance(transform.position,pl_Movement.instance.transform.position) < 10) { 
            boss.armManager.StabWithNearestSpike();
            SoundEffectManager.instance.PlaySound(boss.swingSound, SettingsManager.instance.soundEffectVolume);
            attackCooldown = 0;
        } else if(attackCooldown > 2) {
            PatrollingMove();
        }

        // The stabbing spike sets boss.stabbing, so the body closes on the player for the length
        // of the stab.
        if (boss.stabbing) {
            transform.position = Vector2.MoveTowards(transform.position, pl_Movement.instance.transform.position, speed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer);
        }
        attackCooldown += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
    }

    private void PatrollingMove() {
        boss.armManager.UpdateAllSpikeStates(TentacleSpike.SpikeStates.normal);

        // A new waypoint is taken only on arrival; x swings 14 units either side of boss.startPos
        // and y from 0 to 6 above it, and the curve parameter moves by one frame's deltaTime per
        // waypoint, so successive waypoints lie close together.
        if (Vector2.Distance(transform.position, targetPosition.position) < 0.5f) {
            targetPosition.position = new Vector3(Mathf.Sin(timer * 0.75f) * 14 + boss.startPos.x, 
                Mathf.Cos(timer * 0.5f) * 3 + boss.startPos.y + 3,
                0);
            timer += Time.deltaTime;
        }

        transform.position = Vector2.MoveTowards(transform.position, targetPosition.position, patrolSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer);
    }

    // Setup for the next attack in the fight
    // Move all arms against the body to prepare for the attack
    private void SetupForProjectiles() {
        if (projectileIsSetup) return;
        
        if (Vector2.Distance(transform.position, bodyPos.position) > 0.1f) {
            for (int i = 0; i < boss.armManager.arms.Length; i++) {
                // Each spike's projectile-state target is the matching armPos slot, folding the
                // arms into the body pose.
                boss.armManager.arms[i].spike.targetPosition = armPos[i].position;
            }
            transform.position = Vector2.MoveTowards(transform.position, bodyPos.position, speed * 10 * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer);
        }
        else {
            // Starting at -2 delays the first shot until the cooldown passes 2, about four seconds
            // of scaled time.
            attackCooldown = -2;
            boss.skeleton.gameObject.SetActive(true);
            boss.skeleton.anim.enabled = true;
            boss.skeleton.anim.SetTrigger("ProjectileStart");
            // The spawner's Update runs only while enabled, so it can react to hits from this
            // phase on.
            boss.projectileSpawner.enabled = true;
            projectileIsSetup = true;
        }
    }

    private void FireProjectiles() {
        // One orb each time the cooldown passes 2, spawned one unit right of and one unit below
        // the body and destroyed after five seconds.
        if (attackCooldown > 2) {
            Vector3 startPos = new Vector3(transform.position.x + 1, transform.position.y - 1);
            GameObject newOrb = Instantiate(boss.projectile, startPos, Quaternion.identity);
            SoundEffectManager.instance.PlaySound(boss.projectilesound, SettingsManager.instance.soundEffectVolume);
            EnergyOrb orb = newOrb.GetComponent<EnergyOrb>();
            orb.targetZoe = true;
            orb.launchTime = 0;
            orb.movementSpeed = 10;
            orb.myState = EnergyOrb.OrbState.shooting;
            Destroy(newOrb, 5f);
            attackCooldown = 0;

        }

        attackCooldown += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

    }
    // Moves off the screen to go pick a new attack
    private void LeaveScreen()
    {

        // The exit point is a fixed (20, 11) offset from topLeft; within 1 unit of it a new attack
        // is picked.
        targetPosition.position = topLeft.position + new Vector3 (20, 11);
        transform.position = Vector2.MoveTowards(transform.position, targetPosition.position, speed * 5 * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer);

        if(Vector2.Distance(transform.position, targetPosition.position) < 1f) {
            PickRandomAttack();
        }

    }

    // Picks a random attack for the fight
    private void PickRandomAttack()
    {

        // Random.Range with int arguments excludes the upper bound, so this yields 0 or 1.
        int randAttack = Random.Range(0, 2);

        
        boss.skeleton.gameObject.SetActive(true);
        boss.skeleton.anim.enabled = true;
        // Both choices set Animate and idle spikes, and differ only in the skeleton trigger.
        boss.tentacleState = TentacleBoss.TentacleStates.Animate;
        projectileIsSetup = false;

        switch (randAttack) {
            case 0:
                boss.armManager.UpdateAllSpikeStates(TentacleSpike.SpikeStates.idle);
                boss.anim.SetTrigger("Chomp");
                boss.skeleton.anim.SetTrigger("Chomp1");
                break;
            case 1:
                boss.armManager.UpdateAllSpikeStates(TentacleSpike.SpikeStates.idle);
                boss.anim.SetTrigger("Chomp");
                boss.skeleton.anim.SetTrigger("Chomp2");
                break;
            case 2:
                break;
            default:
                break;
        }
    }

    // Called after the tentacle knocked back animation is complete
    public void ReturnFromAnimation()
    {
        // Health above 4 returns to patrolling; at 4 or less the boss moves to the projectile
        // phase.
        if(boss.healthValue > 4) {
            boss.tentacleState = TentacleBoss.TentacleStates.Patrol;
        } else {
            boss.tentacleState = TentacleBoss.TentacleStates.Projectile;
        }
        
    }

    // Mathematic equation to do distance checks    
    Vector3 Spacing(Vector3 current, Vector3 target, float distanceDelta) {
        // current + (target - current) / |target - current| * distanceDelta

        Vector3 difference = target - current;
        float mag = difference.magnitude;

        // Returns the point distanceDelta along the line from current toward target; e.g. current
        // (0,0), target (3,4), distanceDelta 2: magnitude 5 gives (1.2, 1.6).
        return current + difference / mag * distanceDelta;
    }

    // Just makes sure it doesnt lerping back to the starting spot
    private void OnEnable() {
        // Resetting the waypoint to the current position keeps a re-enabled body from heading to
        // an old target.
        if(targetPosition != null) {
            targetPosition.position = transform.position;
        }
    }
}
