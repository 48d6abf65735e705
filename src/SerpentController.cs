using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controller script for the serpentboss
/// this boss is a bit of a cluster fuck, i made a bunch of code horrible choices
/// but this was my first boss and i didnt know any better at the time
/// </summary>
public class SerpentController : MonoBehaviour
{
    // constant variables, never change
    private const string animTriggerTakeDamage = "TakeDamage";
    private const string animTriggerOpenMouth = "OpenMouth";

    // public variables
    public SerpentBoss serpentBoss;
    public SerpentWaveMovement waveMovement;
    public Image healthBorder;
    public Image healthBar;

    public float amount;
    public float speed;
    public float movementSpeed;
    public SerpentStates myState;

    public AudioFiles waterSplashAudio;
    public AudioFiles fireProjectileAudio;
    public Transform topLeftHole;
    public Transform bottomLeftHole;
    public Transform bottomRightHole;
    public List<DamageTrigger> damageTriggers;
    public GameObject projectile;

    // private variables
    private int attackSweeps;

    private float maxHealth;
    private float startMovementSpeed;
    private float timer;
    private float hidingTimer;
    private float strandedTimer;
    private float projectileCooldown;
    private float splashAudioCooldown;

    private bool moving;
    private bool attacking;
    private bool underWater;

    private Vector3 newPos;
    private Vector3 centerPos;
    private Vector3 leftPos;
    private Vector3 rightPos;
    private Vector3 topPos;
    private Vector3 bottomPos;
    private Vector2 targetPosition;

    private Transform hidingHole;
    private ObjectPool objectPool;

    public float patrollingHeight = 7f;
    public float patrollingSpeed = 2.3f;
    public float strandedHeight = 2f;
    public float strandedSpeed = 6f;

    private int bounced = 1;
    private int patrolDirection = 1;

    /// <summary>
    /// The different states the bosses can have
    /// </summary>
    public enum SerpentStates
    {
        // basic movement
        idle,
        stranded,
        patrolling,

        // hiding and showing
        hiding,
        showing,
        exitScreen,

        // attack directions
        attackRight,
        attackLeft,
        dashRight,
        dashLeft
    }

    List<SmoothFollow> smoothFollows = new List<SmoothFollow>();

    /// <summary>
    /// Called when the component is added to an object or when Reset is clicked in inspector
    /// </summary>
    private void Reset()
    {
        serpentBoss = GetComponentInChildren<SerpentBoss>();
    }

    /// <summary>
    /// Called when the object is initialized
    /// </summary>
    void Awake()
    {
        centerPos = transform.position;
        leftPos = transform.position + Vector3.left * 33f;
        rightPos = transform.position + Vector3.right * 33f;
        topPos = transform.position + Vector3.up * 11f;
        bottomPos = transform.position + Vector3.down * 11f;

        startMovementSpeed = movementSpeed;

        maxHealth = serpentBoss.healthValue;
        healthBar.fillAmount = 1f;

        // The pool is sized for nine projectiles, which covers three bursts of three shots each in
        // flight at once.
        objectPool = new ObjectPool(projectile, serpentBoss.transform, 9);
    }

    /// <summary>
    /// Called after awake and before first update
    /// </summary>
    void Start()
    {
        smoothFollows.Add(serpentBoss.GetComponent<SmoothFollow>());
        foreach (GameObject bodyParts in serpentBoss.bodyParts)
        {
            smoothFollows.Add(bodyParts.GetComponent<SmoothFollow>());
        }
        // Follows start off so the wave movement drives the body; the two are always toggled in
        // opposition.
        ToggleSmoothFollow(false);
    }

    /// <summary>
    /// Called every frame
    /// </summary>
    void Update()
    {
        // react to the state of the boss
        switch (serpentBoss.bossState)
        {
            case BossBaseManager.BossStates.normal:
                break;
            case BossBaseManager.BossStates.takeDamage:
                // Hit boxes go off and invincibility goes on before anything else so one hit
                // cannot register again on the next frame.
                ToggleHitBoxes(false);
                serpentBoss.invincible = true;
                // The boss state is set back to normal right away, so this damage branch runs only
                // once per hit.
                serpentBoss.bossState = BossBaseManager.BossStates.normal;
                serpentBoss.anim.SetTrigger(animTriggerTakeDamage);
                // Fill is health over the health read in Awake; for example 30 of 120 gives a
                // quarter bar.
                healthBar.fillAmount = serpentBoss.healthValue / maxHealth;
                // A hit while showing pushes the hiding timer past 6, so the next frame leaves the
                // hole for exitScreen.
                if (myState == SerpentStates.showing)
                {
                    hidingTimer = 10f;
                }
                else
                {
                    // A hit in any other state sends the serpent straight back into hiding with
                    // the stranded timer cleared.
                    strandedTimer = 0f;
                    myState = SerpentStates.hiding;
                }
                break;
            // This branch runs on every frame while the boss stays dead, so each call in it
            // repeats each frame.
            case BossBaseManager.BossStates.dead:
                projectile.SetActive(false);
                healthBar.fillAmount = 0f;
                myState = SerpentStates.idle;
                ToggleHitBoxes(false);
                serpentBoss.SetPosition(centerPos);
                DisableSprite();
                MusicManager.instance.StopMusic();
                PlatformScript.instance.RewardAchievement("KilledSerpent");
                BossManager.instance.CheckAchievement();
                break;
        }

        // run the behaviour of the current serpent state
        switch (myState)
        {
            case SerpentStates.idle:
                moving = false;
                break;
            case SerpentStates.stranded:
                // Stranded is never run here; the state only passes straight on to hiding.
                myState = SerpentStates.hiding;
                break;
            case SerpentStates.patrolling:
                movementSpeed = startMovementSpeed;
                ToggleHitBoxes(true);
                moving = true;
                Patrol();
                break;
            case SerpentStates.attackRight:
                serpentBoss.invincible = false;
                AttackRight();
                break;
            case SerpentStates.attackLeft:
                serpentBoss.invincible = false;
                AttackLeft();
                break;
            case SerpentStates.hiding:
                serpentBoss.invincible = true;
                underWater = false;
                if (hidingHole == null)
                {
                    SetHidingHole();
                }
                HideInHole();
                break;
            case SerpentStates.showing:
                underWater = false;
                GetOutOfHole();
                break;
            case SerpentStates.exitScreen:
                serpentBoss.invincible = true;
                underWater = false;
                ExitScreen();
                break;
            case SerpentStates.dashRight:
                serpentBoss.invincible = false;
                DashRight();
                break;
            case SerpentStates.dashLeft:
                serpentBoss.invincible = false;
                DashLeft();
                break;
        }

        // tighten the body parts while moving
        if (moving)
        {
            foreach (SmoothFollow smoothFollow in smoothFollows)
            {
                smoothFollow.minDistance = 0f;
            }
        }
        else
        {
            foreach (SmoothFollow smoothFollow in smoothFollows)
            {
                smoothFollow.minDistance = smoothFollow.startMinDistance;
            }
        }
        // This cooldown only ever grows; nothing in this class reads or resets it.
        splashAudioCooldown += Time.deltaTime;
    }

    /// <summary>
    /// Toggle the hit boxes on or off
    /// </summary>
    /// <param name="value">the value to set</param>
    private void ToggleHitBoxes(bool value)
    {
        foreach (DamageTrigger damageTrigger in damageTriggers)
        {
            damageTrigger.gameObject.SetActive(value);
        }
    }

    private void Patrol()
    {
        // The head turns around once it passes 33 units either side of the start position.
        if (serpentBoss.transform.position.x > rightPos.x)
        {
            patrolDirection = -1;
        }
        else if (serpentBoss.transform.position.x < leftPos.x)
        {
            patrolDirection = 1;
        }
        MoveHeadCos(patrolDirection, patrollingHeight, patrollingSpeed);
    }

    private void Stranded()
    {
        if (serpentBoss.transform.position.x > rightPos.x)
        {
            patrolDirection = -1;
        }
        else if (serpentBoss.transform.position.x < leftPos.x)
        {
            patrolDirection = 1;
        }

        // The bounced sign flips with each change in the sign of the cosine, so the direction
        // reverses once per half wave and picks a new speed of 10 to 19.
        if (bounced < 0 && Mathf.Cos(timer) > 0f)
        {
            patrolDirection *= -1;
            bounced = 1;
            movementSpeed = Random.Range(10, 20);
        }
        else if (bounced > 0 && Mathf.Cos(timer) < 0f)
        {
            patrolDirection *= -1;
            bounced = -1;
            movementSpeed = Random.Range(10, 20);
        }

        BounceHead(patrolDirection, strandedHeight, strandedSpeed);

        strandedTimer += Time.deltaTime;
        // After four seconds stranded it restarts the patrol from the left edge with the wave
        // timer cleared.
        if (strandedTimer > 4f)
        {
            timer = 0f;
            strandedTimer = 0f;
            serpentBoss.SetPosition(leftPos);
            newPos = serpentBoss.transform.localPosition;
            myState = SerpentStates.patrolling;
        }
    }

    // Stage 2 : Hiding
    private void HideInHole()
    {
        ToggleHitBoxes(false);

        FlipBody();
        ToggleSmoothFollow(true);

        foreach (SmoothFollow smoothFollow in smoothFollows)
        {
            smoothFollow.maxDistance = smoothFollow.startMaxDistance;
        }
        ToggleHitBoxes(false);

        // move towards the hole, slide into it
        serpentBoss.MoveToPoint(hidingHole);

        // hide the body parts
        if (Mathf.Abs(serpentBoss.transform.position.y - hidingHole.position.y) > 6f)
        {
            return;
        }

        // left side holes
        if (hidingHole.localPosition.x < 0)
        {
            // A part is drawn behind the scenery once it is within 5.8 units of a left hole.
            if (serpentBoss.transform.position.x < hidingHole.position.x + 5.8f)
            {
                moving = true;
                serpentBoss.smoothFollow.Hide();
            }

            foreach (SmoothFollow smoothFollow in smoothFollows)
            {
                if (smoothFollow.transform.position.x < hidingHole.position.x + 5.8f)
                {
                    smoothFollow.Hide();
                }
            }

            // The state changes once the last follow part is within 0.8 units of the hole, so the
            // whole body has gone in.
            if (smoothFollows[smoothFollows.Count - 1].transform.position.x < hidingHole.position.x + 0.8f)
            {
                hidingTimer = 0f;
                myState = SerpentStates.showing;
            }
        }

        // right side holes
        else
        {
            if (serpentBoss.transform.position.x > hidingHole.position.x - 5.8f)
            {
                moving = true;
                serpentBoss.smoothFollow.Hide();
            }

            foreach (SmoothFollow smoothFollow in smoothFollows)
            {
                if (smoothFollow.transform.position.x > hidingHole.position.x - 5.8f)
                {
                    smoothFollow.Hide();
                }
            }

            if (smoothFollows[smoothFollows.Count - 1].transform.position.x > hidingHole.position.x - 0.8f)
            {
                hidingTimer = 0f;
                myState = SerpentStates.showing;
            }
        }
    }

    /// <summary>
    /// Flips the body and saves its position
    /// </summary>
    private void FlipBody()
    {
        // Save the positions of the body parts
        Vector3[] savedPositions = new Vector3[smoothFollows.Count];
        // Positions are saved and restored so the scale change does not move the parts on screen.
        for (int i = 0; i < smoothFollows.Count; i++)
        {
            savedPositions[i] = smoothFollows[i].transform.position;
        }

        // flip the body
        waveMovement.transform.localScale = Vector3.one;

        // Restore the saved positions
        for (int i = 0; i < smoothFollows.Count; i++)
        {
            smoothFollows[i].transform.position = savedPositions[i];
        }
    }

    // Stage 3+ Movoement (Splits into three paths)
    private void GetOutOfHole()
    {
        foreach (SmoothFollow smoothFollow in smoothFollows)
        {
            smoothFollow.maxDistance = smoothFollow.startMaxDistance;
        }

        // moving is set while hiding, so this block runs only on the first frame of showing.
        if (moving)
        {
            moving = false;
            serpentBoss.invincible = false;

            if (hidingHole.localPosition.x < 0f)
            {
                waveMovement.transform.localScale = Vector3.one;
            }
            else
            {
                waveMovement.transform.localScale = Vector3.one;
            }

            serpentBoss.SetPosition(hidingHole.position);

            // Starting at 2.5 against the 3 second threshold makes the first burst come about half
            // a second after surfacing.
            projectileCooldown = 2.5f;
        }

        // left side holes
        if (hidingHole.localPosition.x < 0)
        {
            // Parts reappear once they are more than 4.8 units clear of a left hole, which is
            // closer than the 5.8 used to hide them.
            if (serpentBoss.transform.position.x > hidingHole.position.x + 4.8f)
            {
                serpentBoss.smoothFollow.Show();
            }

            foreach (SmoothFollow smoothFollow in smoothFollows)
            {
                if (smoothFollow.transform.position.x > hidingHole.position.x + 4.8f)
                {
                    smoothFollow.Show();
                }
            }
        }
        // right side holes
        else
        {
            if (serpentBoss.transform.position.x < hidingHole.position.x - 4.8f)
            {
                serpentBoss.smoothFollow.Show();
            }

            foreach (SmoothFollow smoothFollow in smoothFollows)
            {
                if (smoothFollow.transform.position.x < hidingHole.position.x - 4.8f)
                {
                    smoothFollow.Show();
                }
            }
        }

        // The hiding timer is only raised in ExitScreen, so this exit path is reached here through
        // the 10 set by a hit while showing.
        if (hidingTimer > 6f)
        {
            foreach (SmoothFollow smoothFollow in smoothFollows)
            {
                smoothFollow.Show();
            }
            hidingTimer = 0f;
            myState = SerpentStates.exitScreen;
        }
        else
        {
            serpentBoss.MoveToPoint(hidingHole.GetChild(0).transform);
            FireProjectile();
        }
    }

    /// <summary>
    /// Disables all the sprites
    /// </summary>
    private void DisableSprite()
    {
        foreach (SmoothFollow smoothFollow in smoothFollows)
        {
            smoothFollow.sprRen.enabled = false;
        }
        healthBorder.enabled = false;
        healthBar.enabled = false;
    }

    /// <summary>
    /// Fires a projectile
    /// </summary>
    private void FireProjectile()
    {
        // Cooldown is scaled by the global slowdown, so bursts come less often while time is
        // slowed.
        projectileCooldown += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        if (projectileCooldown < 3f)
        {
            return;
        }
        SoundEffectManager.instance.PlaySound(fireProjectileAudio, SettingsManager.instance.soundEffectVolume);
        projectileCooldown = 0f;

        serpentBoss.anim.SetTrigger(animTriggerOpenMouth);

        // Each burst has three shots 0.2 seconds apart, sent after the open mouth trigger.
        Invoke(nameof(SpawnProjectile), 0.2f);
        Invoke(nameof(SpawnProjectile), 0.4f);
        Invoke(nameof(SpawnProjectile), 0.6f);
    }

    /// <summary>
    /// spawns a projectile at the serpents position
    /// </summary>
    private void SpawnProjectile()
    {
        // The spawn point is 1.9 units ahead of the head along the sign of its x scale.
        Vector3 newPos = new Vector3(serpentBoss.transform.position.x + (serpentBoss.transform.localScale.x * 1.9f), serpentBoss.transform.position.y);
        GameObject projectile = objectPool.SpawnObject(newPos);
        // Each shot is turned by up to 7 degrees either way about the x axis.
        projectile.GetComponent<KlokiProjectile>().moveDirection.Rotate(Vector3.right * Random.Range(-7f, 7f));
    }

    // Stage 4: Exitting Screen
    private void ExitScreen()
    {
        ToggleHitBoxes(true);
        moving = true;
        serpentBoss.MoveToPoint(hidingHole.GetChild(1).transform);
        hidingTimer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        // After three seconds the body is moved back under wave control at the exit point and the
        // attack sweeps begin.
        if (hidingTimer > 3f)
        {
            ToggleSmoothFollow(false);
            waveMovement.transform.position = new Vector3(hidingHole.GetChild(1).position.x, 0f);
            ResetBodyRotation(true);
            serpentBoss.MoveToPoint(null);
            newPos = new Vector3(serpentBoss.transform.localPosition.x, Mathf.Cos(timer + transform.localPosition.y) * amount);
            PickNextAttack();
            // The hole is cleared so the next hiding picks a new one.
            hidingHole = null;
        }
    }

    // Stage 5 : Attacks (Three types (Normal, Right, Left))

    /// <summary>
    /// Picks the next attack
    /// </summary>
    private void PickNextAttack()
    {
        attackSweeps = 0;
        if (pl_Movement.instance.transform.localScale.x > 0)
        {
            // The targets use the old targetPosition, read before it is updated on the next line.
            waveMovement.targetX = targetPosition.x;
        }
        else
        {
            waveMovement.targetX = -targetPosition.x;
        }
        waveMovement.targetY = -targetPosition.y;
        // The player position is taken relative to the player's transform, so its sign depends on
        // which way the player faces.
        targetPosition = pl_Movement.instance.transform.InverseTransformPoint(transform.position);
        myState = SerpentStates.attackRight;
    }

    /// <summary>
    /// The serpent attacks to the right
    /// </summary>
    private void AttackRight()
    {
        ToggleHitBoxes(true);
        // After four sweeps a hole is picked and the state set to hiding, but this frame still
        // moves the head once more.
        if (attackSweeps >= 4) // keep moving the head until 4 swings is reached
        {
            SetHidingHole();

            // reset the bodyparts
            waveMovement.transform.localScale = Vector3.one;
            myState = SerpentStates.hiding;
            foreach (SmoothFollow smoothFollow in smoothFollows)
            {
                smoothFollow.Hide();
            }
        }
        movementSpeed = 30f;
        MoveHead(1);

        // once it has been hit, attack left
        if (serpentBoss.transform.position.x > rightPos.x)
        {
            attackSweeps++;
            targetPosition = pl_Movement.instance.transform.InverseTransformPoint(transform.position);
            if (pl_Movement.instance.transform.localScale.x > 0)
            {
                waveMovement.targetX = targetPosition.x;
            }
            else
            {
                waveMovement.targetX = -targetPosition.x;
            }
            // A target x between -10 and 10 is pushed out to 10 or -10 by sign, so the wave never
            // flattens near zero.
            if (waveMovement.targetX >= 0 && waveMovement.targetX < 10)
            {
                waveMovement.targetX = 10;
            }
            if (waveMovement.targetX < 0 && waveMovement.targetX > -10)
            {
                waveMovement.targetX = -10;
            }
            waveMovement.targetY = -targetPosition.y;
            myState = SerpentStates.attackLeft;
            ResetBodyRotation(true);
        }
    }

    /// <summary>
    /// The serpent attacks to the left
    /// </summary>
    private void AttackLeft()
    {
        ToggleHitBoxes(true);
        if (attackSweeps >= 4) // keep moving the head until 4 swings is reached
        {
            SetHidingHole();

            // reset the bodyparts
            waveMovement.transform.localScale = Vector3.one;
            myState = SerpentStates.hiding;
            foreach (SmoothFollow smoothFollow in smoothFollows)
            {
                smoothFollow.Hide();
            }
        }
        movementSpeed = 30f;
        MoveHead(-1);

        // once it has been hit, attack right
        if (serpentBoss.transform.position.x < leftPos.x)
        {
            attackSweeps++;
            targetPosition = pl_Movement.instance.transform.InverseTransformPoint(transform.position);
            if (pl_Movement.instance.transform.localScale.x > 0)
            {
                waveMovement.targetX = targetPosition.x;
            }
            else
            {
                waveMovement.targetX = -targetPosition.x;
            }
            if (waveMovement.targetX >= 0 && waveMovement.targetX < 10)
            {
                waveMovement.targetX = 10;
            }
            if (waveMovement.targetX < 0 && waveMovement.targetX > -10)
            {
                waveMovement.targetX = -10;
            }
            waveMovement.targetY = -targetPosition.y;
            myState = SerpentStates.attackRight;
            ResetBodyRotation(true);
        }
    }

    /// <summary>
    /// Sets a random hole for the serpent to hide in
    /// </summary>
    private void SetHidingHole()
    {
        Transform[] holes = new Transform[] { topLeftHole, bottomLeftHole, bottomRightHole };
        // Past 6 units to the right the last hole, bottomRightHole, is left out because
        // Random.Range with ints excludes its upper bound.
        if (waveMovement.transform.localPosition.x > 6f)
        {
            hidingHole = holes[Random.Range(0, holes.Length - 1)];
        }
        else
        {
            hidingHole = holes[Random.Range(0, holes.Length)];
        }
        targetPosition = hidingHole.transform.InverseTransformPoint(transform.position);
        waveMovement.targetX = -targetPosition.x;
        waveMovement.targetY = -targetPosition.y;
    }

    /// <summary>
    /// The serpent dashes to the right
    /// </summary>
    private void DashRight()
    {
        if (attackSweeps >= 4) // keep moving the head until 4 swings is reached
        {
            myState = SerpentStates.hiding;
        }

        foreach (SmoothFollow smoothFollow in smoothFollows)
        {
            smoothFollow.maxDistance = 0.18f;
        }
        movementSpeed = 25f;
        waveMovement.targetX = -targetPosition.x;
        waveMovement.targetY = -targetPosition.y;
        MoveHead(1);
        // The dash lifts the head 3 units every frame, so height depends on frame count, not time.
        serpentBoss.transform.position += Vector3.up * 3;
        // once it has been hit, attack left
        if (serpentBoss.transform.position.x > rightPos.x)
        {
            attackSweeps++;
            myState = SerpentStates.dashLeft;
        }
    }

    /// <summary>
    /// The serpent dashes to the left
    /// </summary>
    private void DashLeft()
    {
        if (attackSweeps >= 4) // keep moving the head until 4 swings is reached
        {
            myState = SerpentStates.hiding;
        }

        foreach (SmoothFollow smoothFollow in smoothFollows)
        {
            smoothFollow.maxDistance = 0.18f;
        }
        movementSpeed = 25f;
        waveMovement.targetX = -targetPosition.x;
        waveMovement.targetY = -targetPosition.y;
        MoveHead(-1);
        // On the way back the head drops 5 units every frame.
        serpentBoss.transform.position += Vector3.down * 5f;

        // once it has been hit, attack right
        if (serpentBoss.transform.position.x < leftPos.x)
        {
            attackSweeps++;
            myState = SerpentStates.dashRight;
        }
    }

    /// <summary>
    /// Moves the head
    /// </summary>
    private void MoveHead(int direction)
    {
        serpentBoss.SetDirection(direction);

        float bonusSpeed = 1f;
        // Below half of the boss's max health, heads move 20 percent faster.
        if (serpentBoss.healthValue < serpentBoss.maxHealth / 2f)
        {
            bonusSpeed = 1.2f;
        }
        // The first child of this object is moved, not serpentBoss itself.
        transform.GetChild(0).transform.position += transform.GetChild(0).transform.right * direction * (movementSpeed * bonusSpeed) * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
    }

    /// <summary>
    /// Moves the head in a sinewave
    /// </summary>
    private void MoveHeadCos(int direction, float waveHeight, float waveSpeed)
    {
        // Set the direction of the serpent boss.
        serpentBoss.SetDirection(direction);

        // Update the position of the serpent boss.
        serpentBoss.transform.localPosition = newPos;

        // Check if the position is above a certain height.
        if (Mathf.Cos(timer + (transform.localPosition.y)) * amount > 7f)
        {
            // Move the serpent boss faster when it is above a certain height.
            serpentBoss.transform.position += serpentBoss.transform.right * direction * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * movementSpeed * 1.15f;

            // Increase the speed when it is above a certain height.
            speed = waveSpeed * 1.35f;

            // Check if the serpent boss was previously underwater.
            if (underWater)
            {
                // Play the water splash sound effect.
                underWater = false;
                SoundEffectManager.instance.PlaySound(waterSplashAudio, SettingsManager.instance.soundEffectVolume);
            }
        }
        else
        {
            // Reduce the speed when it is below a certain height.
            speed = waveSpeed * 0.65f;

            // Move the serpent boss at a normal speed when it is below a certain height.
            serpentBoss.transform.position += serpentBoss.transform.right * direction * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * movementSpeed * 0.85f;

            // Check if the serpent boss was previously not underwater.
            if (!underWater)
            {
                // Play the water splash sound effect.
                underWater = true;
                SoundEffectManager.instance.PlaySound(waterSplashAudio, SettingsManager.instance.soundEffectVolume);
            }
        }

        // Set the wave height of the serpent boss.
        amount = waveHeight;

        // Calculate the position of the serpent boss based on time, speed, and height.
        timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * speed;
        // The y of the next position is cos of the timer plus this object's local y, times the
        // wave height; the new x is kept.
        newPos = new Vector3(serpentBoss.transform.localPosition.x, Mathf.Cos(timer + (transform.localPosition.y)) * amount);

        // Enable movement for the serpent boss.
        moving = true;
    }

    /// <summary>
    /// Moves the head in bounce path
    /// </summary>
    private void BounceHead(int direction, float waveHeight, float waveSpeed)
    {
        // Set the direction of the serpent boss.
        serpentBoss.SetDirection(direction);

        // Update the position of the serpent boss.
        serpentBoss.transform.localPosition = newPos;

        // Move the serpent boss along its direction.
        serpentBoss.transform.position += serpentBoss.transform.right * direction * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * movementSpeed;

        // Set the wave height of the serpent boss.
        amount = waveHeight;

        // Set the wave speed.
        speed = waveSpeed;

        // Calculate the position of the serpent boss based on time, speed, and height.
        timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * speed;
        // The absolute cosine keeps the head at or above the wave base, which makes bounces
        // instead of dips.
        newPos = new Vector3(serpentBoss.transform.localPosition.x, Mathf.Abs(Mathf.Cos(timer + (transform.localPosition.y))) * amount);

        // Enable movement for the serpent boss.
        moving = true;
    }

    /// <summary>
    /// toggles the smooth follows
    /// </summary>
    /// <param name="value">the value to set</param>
    public void ToggleSmoothFollow(bool value)
    {
        // Toggle smooth follow on all follow objects.
        foreach (SmoothFollow smoothFollow in smoothFollows)
        {
            smoothFollow.enabled = value;
        }
        // Follows and wave movement are never enabled together.
        waveMovement.enabled = !value;
    }
    //resets the body rotation
    public void ResetBodyRotation(bool resetPosition)
    {
        // check if we should reset the position of the serpent boss.
        if (resetPosition)
        {
            // The boss is moved to this object's first child before the part scales are reset.
            serpentBoss.SetPosition(transform.GetChild(0).position);
        }

        // reset the rotation of each body part.
        foreach (SmoothFollow smoothFollow in smoothFollows)
        {
            smoothFollow.transform.localScale = Vector3.one;
        }
    }
}
