/*
 * Runs a three-phase stone face boss: each frame Update turns the eyes toward the player, runs the
 * current phase's scheduler and handles the damage and death states from BossBaseManager. The
 * phase methods advance the shared timer and use attackIndex as a step counter, so each attack
 * coroutine starts once per time window. ManageTakenDamage moves between phases by comparing
 * healthValue with two thresholds. The attack coroutines open and close eyelids, which also
 * reshapes and toggles the single BoxCollider2D, and they either fire StoneFaceProjectile
 * instances or cast a laser ray. Crossing the first threshold runs a one-time time-zone change
 * before phase two starts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StoneFaceBossScript : BossBaseManager
{
    [Header("Stone Face Variables")]
    [SerializeField] Animator bossAnimations;
    public Animator[] eyeLidsAnimCtrl;
    public SpriteRenderer[] eyeSprites;
    [SerializeField] SpriteRenderer[] eyeLidSprites;
    [SerializeField] Transform[] eyeIrisPositions;
    public Sprite[] hitEyes;
    public Sprite[] normalEyes;
    [SerializeField] Sprite[] movingEyesLeft;
    [SerializeField] Sprite[] movingEyesRight;
    public SpriteRenderer stoneFace;
    [SerializeField] SpriteRenderer spinObjectSprite;
    public Sprite pastFace;
    public Sprite presentFace;
    public GameObject fakedStoneFace;
    /// <summary>
    /// Phase thresholds on healthValue. With the defaults, health above 5 stays in phase one.
    /// Health at or below 5 but above 2 leads to the time zone change. Health at or below 2 means
    /// phase three.
    /// </summary>
    [SerializeField] int healthToGoToPhase2 = 5;
    [SerializeField] int healthToGoToPhase3 = 2;
    /// <summary>
    /// Seconds spent in the Start phase; see StartDelay.
    /// </summary>
    float startDelay;
    pl_Movement plMove;
    BoxCollider2D myBoxCol;
    [SerializeField] BoxCollider2D[] eyeColliders;
    BoxCollider2D bothEyesCollider;

    public Image healthFrame;
    public Image healthBar;
    bool triggeredDeath;
    float takenDamageTimer;
    /// <summary>
    /// Health captured in Start and used as the denominator for the health bar fill.
    /// </summary>
    float maxHealth;

    public enum StoneFacePhases { Start, PhaseOne, PhaseTwo, TimeZone, PhaseThree, dead }
    /// <summary>
    /// Seconds into the current phase's attack cycle. It is set to -2 on a phase change, so the
    /// timer &gt; 0 gates in PhaseTwo and PhaseThree hold off the first attack for two seconds.
    /// </summary>
    public float timer;
    /// <summary>
    /// Step in the attack cycle. A window starts its coroutine only when attackIndex equals that
    /// window's step, and then it advances the step, so an attack launches once even though the
    /// window spans many frames.
    /// </summary>
    public int attackIndex;

    [Header("Projectiles")]
    public GameObject projectile;
    public float phaseOneProjectiles = 5f, bulletHellProjectileSpeed = 8f;
    [SerializeField] float lookForwardDistance = 0.1f;
    public PathInWallScript[] pathInwalls;

    public LineRenderer lineRenderer;
    public LineRenderer thickLineRenderer;
    public LineRenderer FinalLineRenderer;
    public RaycastHit2D laserHit;
    public LayerMask laserMask;
    public LayerMask onlyGroundMask;
    public ParticleSystem particleSystem;

    [Header("Stone Face Materials")]
    [SerializeField] Material normalMaterial;
    [SerializeField] Material hitMaterial;

    [Header("Phases")]
    public StoneFacePhases stoneFacePhase;
    [Header("TimeZone Variables")]
    public GameObject spinObject;
    public string animationName;
    public GameObject wobbleFrame;
    public EventBase dungeonThreeManager;
    public bool changedTimeZone;

    [Header("Bullet Hell")]
    public Transform rotationRightTransform;
    public Transform rotationLeftTransform;
    /// <summary>
    /// Current fan angles in degrees, reset at the start of each sweep in BulletHell.
    /// </summary>
    float bulletHellRightFloat, bulletHellLeftFloat;

    [Header("Audio Files")]
    public AudioFiles timewheelUse;
    public AudioFiles projectileSfx;
    public AudioFiles laserSfx;
    public AudioFiles eyeSfx;

    private void Start()
    {
        plMove = pl_Movement.instance;
        // Both names point to the same collider. Every eye method resizes and moves this one box,
        // so opening one eye replaces the shape left by another.
        myBoxCol = bothEyesCollider = GetComponent<BoxCollider2D>();
        maxHealth = healthValue;
        healthBar.fillAmount = 1;
    }

    private void Update()
    {
        HandleEyeMovements();
        // Recomputed every frame toward playerLaserPos against ground only. LaserAttack reads its
        // point as the laser's end, so the beam lands on the ground even after the aim is frozen.
        groundLaserHit = Physics2D.Raycast(eyeIrisPositions[1].transform.position, playerLaserPos - eyeIrisPositions[1].transform.position, 100, onlyGroundMask);

        switch (stoneFacePhase)
        {
            case StoneFacePhases.Start: StartDelay(); break;
            case StoneFacePhases.PhaseOne: PhaseOne(); break;
            case StoneFacePhases.TimeZone: Debug.Log("Timezone"); TimeZone(); break;
            case StoneFacePhases.PhaseTwo: PhaseTwo(); break;
            case StoneFacePhases.PhaseThree: PhaseThree(); break;
        }

        // Damage and death come from the base class state. The phase switch above has no case for
        // dead, so once the boss is dead no phase logic runs.
        switch (bossState)
        {
            case BossStates.takeDamage:
                ManageTakenDamage();
                break;
            case BossStates.dead:
                // The latch makes the death cleanup run once, even though bossState stays dead
                // every frame. That cleanup hides the health UI, removes the wall paths and grants
                // the achievement.
                if (!triggeredDeath)
                {
                    triggeredDeath = true;
                    stoneFacePhase = StoneFacePhases.dead;
                    healthBar.gameObject.SetActive(false);
                    healthFrame.gameObject.SetActive(false);
                    for (int i = 0; i < pathInwalls.Length; i++)
                        pathInwalls[i].gameObject.SetActive(false);
                    PlatformScript.instance.RewardAchievement("KilledStoneface");
                    BossManager.instance.CheckAchievement();
                }
                break;
        }
    }

    void HandleEyeMovements()
    {
        Vector2 dir = plMove.transform.position - transform.position;
        // SignedAngle from the player direction to transform.up is positive when the player is to
        // the right of up. A player straight to the right gives 90, which lands in the LookRight
        // band. Each band is 45 degrees wide and centred on one of eight directions.
        float angle = Vector2.SignedAngle(dir, transform.up);
        if (angle >= 0)
        {
            if (angle < 22.5)
            {
                bossAnimations.SetTrigger("LookUp");
            }
            else if (angle >= 22.5 && angle < 67.5)
            {
                bossAnimations.SetTrigger("LookRightUp");
            }
            else if (angle >= 67.5 && angle < 112.5)
            {
                bossAnimations.SetTrigger("LookRight");
            }
            else if (angle >= 112.5 && angle < 157.5)
            {
                bossAnimations.SetTrigger("LookRightDown");
            }
            else if (angle >= 157.5)
            {
                bossAnimations.SetTrigger("LookDown");
            }
        }
        else if (angle <= 0)
        {
            if (-angle < 22.5)
            {
                bossAnimations.SetTrigger("LookUp");
            }
            else if (-angle >= 22.5 && -angle < 67.5)
            {
                bossAnimations.SetTrigger("LookLeftUp");
            }
            else if (-angle > 67.5 && -angle < 112.5)
            {
                bossAnimations.SetTrigger("LookLeft");
            }
            else if (-angle > 112.5 && -angle < 157.5)
            {
                bossAnimations.SetTrigger("LookLeftDown");
            }
            else if (-angle > 157.5)
            {
                bossAnimations.SetTrigger("LookDown");
            }
        }
    }

    /// <summary>
    /// Runs every frame while bossState is takeDamage. It refreshes the health bar and shows the
    /// damaged eyes, and after 0.25 seconds it returns to normal. It also reselects the phase from
    /// current health.
    /// </summary>
    void ManageTakenDamage()
    {
        StopCoroutine(HitFlash());
        StartCoroutine(HitFlash());
        takenDamageTimer += Time.deltaTime;
        // maxHealth is a float, so 3 of 10 health fills 0.3 of the bar.
        healthBar.fillAmount = healthValue / maxHealth;
        bossAnimations.ResetTrigger("LookForward");
        bossAnimations.SetTrigger("EyesDamaged");

        if (takenDamageTimer > 0.25f)
        {
            bossState = BossStates.normal;
            bossAnimations.SetTrigger("LookForward");
            takenDamageTimer = 0;
        }

        // With the defaults, health 7 keeps phase one. Health 4 selects TimeZone the first time;
        // after that changedTimeZone is set and the phase is left as it is.
        if (healthValue > healthToGoToPhase2)
        {
            stoneFacePhase = StoneFacePhases.PhaseOne;
        }
        else if (healthValue <= healthToGoToPhase2 && healthValue > healthToGoToPhase3) 
        {
            if (!changedTimeZone)
                stoneFacePhase = StoneFacePhases.TimeZone;
            else if (stoneFacePhase == StoneFacePhases.PhaseTwo)
            {
            }
        }
        else if (healthValue <= healthToGoToPhase3)
        {
            // Leaving phase two resets the cycle and sets timer to -2, so phase three starts from
            // its first step after a two-second pause rather than mid-cycle.
            if (stoneFacePhase == StoneFacePhases.PhaseTwo)
            {
                attackIndex = 0;
                timer = -2;
            }
            stoneFacePhase = StoneFacePhases.PhaseThree;
        }
        else if (healthValue <= 0)
        {
            
        }
    }

    float laserTimer;
    bool followPlayer;
    Vector3 playerLaserPos;
    RaycastHit2D groundLaserHit;

    /// <summary>
    /// Waits half a second, then hides the placeholder face and begins phase one.
    /// </summary>
    void StartDelay()
    {
        startDelay += Time.deltaTime;
        if (startDelay > 0.5f)
        {
            fakedStoneFace.SetActive(false);
            stoneFacePhase = StoneFacePhases.PhaseOne;
        }
    }

    /// <summary>
    /// Opens or closes both eyelids. The collider spans both eyes, 6 wide at offset (0, 1), and is
    /// enabled only while they are open. The eye sound plays on every call, whether opening or
    /// closing.
    /// </summary>
    void ManageBothEyes(bool visible)
    {
        myBoxCol.offset = new Vector2(0f, 1f);
        myBoxCol.size = new Vector2(6f, 1f);
        myBoxCol.enabled = visible;
        SoundEffectManager.instance.PlaySound(eyeSfx, SettingsManager.instance.soundEffectVolume);
        for (int i = 0; i < eyeLidsAnimCtrl.Length; i++)
            eyeLidsAnimCtrl[i].SetBool("Open", visible);
    }

    /// <summary>
    /// Only when opening does it move the collider to the left half: width 3 at x -1.5, keeping the
    /// current y offset. Closing just disables the collider and leaves its shape.
    /// </summary>
    void ManageLeftEye(bool visible)
    {
        if (visible)
        {
            myBoxCol.offset = new Vector2(-1.5f, myBoxCol.offset.y);
            myBoxCol.size = new Vector2(3f, 1f);
        }
        myBoxCol.enabled = visible;
        eyeLidsAnimCtrl[0].SetBool("Open", visible);
        SoundEffectManager.instance.PlaySound(eyeSfx, SettingsManager.instance.soundEffectVolume);
    }

    /// <summary>
    /// Mirror of ManageLeftEye for eyelid 1, with the collider on the right half at x 1.5.
    /// </summary>
    void ManageRightEye(bool visible)
    {
        if (visible)
        {
            myBoxCol.offset = new Vector2(1.5f, myBoxCol.offset.y);
            myBoxCol.size = new Vector2(3f, 1f);
        }
        myBoxCol.enabled = visible;
        eyeLidsAnimCtrl[1].SetBool("Open", visible);
        SoundEffectManager.instance.PlaySound(eyeSfx, SettingsManager.instance.soundEffectVolume);
    }

    /// <summary>
    /// Opens the left eye after a second and fires three shots 0.1 seconds apart from iris 0. It
    /// closes the eye a second later, about 3.2 seconds in all.
    /// </summary>
    IEnumerator BurstAttack()
    {
        yield return new WaitForSeconds(1f);
        ManageLeftEye(true);
        yield return new WaitForSeconds(1);
        GameObject go = Instantiate(projectile, eyeIrisPositions[0].position, Quaternion.identity);
        // Each shot reads the player position at its own firing time. The three aim 2 units right
        // of, at, and 2 units left of the player, so they form a spread even if the player stands
        // still.
        Vector2 targetPosOne = new Vector2(plMove.transform.position.x + 2, plMove.transform.position.y);
        go.GetComponent<StoneFaceProjectile>().SetTarget(targetPosOne, phaseOneProjectiles);
        SoundEffectManager.instance.PlaySound(projectileSfx, SettingsManager.instance.soundEffectVolume);
        yield return new WaitForSeconds(0.1f);
        GameObject goTwo = Instantiate(projectile, eyeIrisPositions[0].position, Quaternion.identity);
        Vector2 targetPosTwo = new Vector2(plMove.transform.position.x, plMove.transform.position.y);
        goTwo.GetComponent<StoneFaceProjectile>().SetTarget(targetPosTwo, phaseOneProjectiles);
        SoundEffectManager.instance.PlaySound(projectileSfx, SettingsManager.instance.soundEffectVolume);
        yield return new WaitForSeconds(0.1f);
        GameObject goThree = Instantiate(projectile, eyeIrisPositions[0].position, Quaternion.identity);
        Vector2 targetPosThree = new Vector2(plMove.transform.position.x - 2, plMove.transform.position.y);
        goThree.GetComponent<StoneFaceProjectile>().SetTarget(targetPosThree, phaseOneProjectiles);
        SoundEffectManager.instance.PlaySound(projectileSfx, SettingsManager.instance.soundEffectVolume);
        yield return new WaitForSeconds(1f);
        ManageLeftEye(false);
    }

    /// <summary>
    /// Stops eye tracking and sweeps a fan of ten shots from the left pivot, then ten from the
    /// right pivot. It restores eye movement at the end.
    /// </summary>
    IEnumerator BulletHell()
    {
        bossAnimations.SetTrigger("BulletHell");
        bossAnimations.SetBool("MoveEyes", false);
        ManageLeftEye(true);
        yield return new WaitForSeconds(1f);

        // The angle is raised before each shot, so the left fan fires at -188, -176 and so on up
        // to -80 degrees. Projectiles travel along their rotated right axis.
        bulletHellLeftFloat = -200;
        for (int i = 0; i < 10; i++)
        {
            bulletHellLeftFloat += 12;
            rotationLeftTransform.rotation = Quaternion.Euler(0, 0, bulletHellLeftFloat);
            GameObject proj = Instantiate(projectile, rotationLeftTransform.position, rotationLeftTransform.rotation);
            proj.GetComponent<StoneFaceProjectile>().BulletHell(bulletHellProjectileSpeed);
            SoundEffectManager.instance.PlaySound(projectileSfx, SettingsManager.instance.soundEffectVolume);
            yield return new WaitForSeconds(0.1f);
        }

        ManageLeftEye(false);
        // Both eyes share one collider, so the left eye is closed first and opening the right then
        // moves the box to the right half.
        ManageRightEye(true);
        yield return new WaitForSeconds(0.25f);

        // Counting down by 12 from 30 gives 18, 6 and so on down to -90 degrees.
        bulletHellRightFloat = 30;
        for (int i = 0; i < 10; i++)
        {
            bulletHellRightFloat -= 12;
            rotationRightTransform.rotation = Quaternion.Euler(0, 0, bulletHellRightFloat);
            GameObject proj = Instantiate(projectile, rotationRightTransform.position, rotationRightTransform.rotation);
            proj.GetComponent<StoneFaceProjectile>().BulletHell(bulletHellProjectileSpeed);
            SoundEffectManager.instance.PlaySound(projectileSfx, SettingsManager.instance.soundEffectVolume);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.5f);
        ManageRightEye(false);
        yield return new WaitForSeconds(0.15f);
        bossAnimations.SetBool("MoveEyes", true);
    }

    /// <summary>
    /// Tracks the player with a thin line for one scaled second, then freezes the aim. It flashes a
    /// thick warning line, fires, and clears all lines.
    /// </summary>
    IEnumerator LaserAttack()
    {
        ManageRightEye(true);
        laserTimer = 0;
        followPlayer = true;
        SoundEffectManager.instance.PlaySound(laserSfx, SettingsManager.instance.soundEffectVolume);
        while (true)
        {
            if (followPlayer)
                playerLaserPos = new Vector3(plMove.transform.position.x, plMove.transform.position.y, 0);
            laserHit = Physics2D.Raycast(eyeIrisPositions[1].transform.position, playerLaserPos - eyeIrisPositions[1].transform.position, 100, laserMask);
            

            // Scaled by the global slowdown factor, so slowed time lengthens the tracking. When
            // the timer reaches 1, the loop ends before drawing that frame.
            laserTimer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
            if (laserTimer >= 1)
            {
                // Clearing followPlayer freezes playerLaserPos, so the flashes and the damage ray
                // all use the last tracked aim.
                followPlayer = false;
                break;
            }

            lineRenderer.SetPosition(0, eyeIrisPositions[1].transform.position);
            lineRenderer.SetPosition(1, groundLaserHit.point);
            
            yield return null;
        }

        bossAnimations.SetBool("MoveEyes", false);
        Vector3 latestLaserPos = groundLaserHit.point;
        RaycastHit2D fakeLaser = Physics2D.Raycast(eyeIrisPositions[1].transform.position, latestLaserPos - eyeIrisPositions[1].transform.position, 100, laserMask);

        // Three blinks of 0.1 seconds on and 0.1 off. Collapsing a line means setting both of its
        // ends to the iris.
        for (int i = 0; i < 3; i++)
        {
            thickLineRenderer.SetPosition(0, eyeIrisPositions[1].transform.position);
            thickLineRenderer.SetPosition(1, groundLaserHit.point);
            yield return new WaitForSeconds(0.1f);
            thickLineRenderer.SetPosition(0, eyeIrisPositions[1].transform.position);
            thickLineRenderer.SetPosition(1, eyeIrisPositions[1].transform.position);
            yield return new WaitForSeconds(0.1f);
        }
        FinalLineRenderer.SetPosition(0, eyeIrisPositions[1].transform.position);
        FinalLineRenderer.SetPosition(1, groundLaserHit.point);
        thickLineRenderer.SetPosition(0, eyeIrisPositions[1].transform.position);
        thickLineRenderer.SetPosition(1, groundLaserHit.point);
        
        // The hit ray uses laserMask rather than the ground mask, so it can stop on the player.
        // Damage applies only if the first collider hit has pl_Health.
        laserHit = Physics2D.Raycast(eyeIrisPositions[1].transform.position, playerLaserPos - eyeIrisPositions[1].transform.position, 100, laserMask);
        particleSystem.transform.position = groundLaserHit.point;
        particleSystem.Play();
        if (laserHit.collider != null && laserHit.collider.gameObject.GetComponent<pl_Health>() != null)
        {
            laserHit.collider.gameObject.GetComponent<pl_Health>().TakeDamage(1);
        }
        
        bossAnimations.SetBool("MoveEyes", true);
        yield return new WaitForSeconds(0.1f);
        // After 0.1 seconds every line collapses back to the iris and the right eye closes.
        thickLineRenderer.SetPosition(0, eyeIrisPositions[1].transform.position);
        thickLineRenderer.SetPosition(1, eyeIrisPositions[1].transform.position);
        lineRenderer.SetPosition(0, eyeIrisPositions[1].transform.position);
        lineRenderer.SetPosition(1, eyeIrisPositions[1].transform.position);
        FinalLineRenderer.SetPosition(0, eyeIrisPositions[1].transform.position);
        FinalLineRenderer.SetPosition(1, eyeIrisPositions[1].transform.position);
        ManageRightEye(false);
    }

    /// <summary>
    /// Waits one second, then keeps both eyes and the wide collider open for five seconds.
    /// </summary>
    IEnumerator OpenEyes()
    {
        yield return new WaitForSeconds(1f);
        ManageBothEyes(true);
        yield return new WaitForSeconds(5);
        ManageBothEyes(false);
    }

    /// <summary>
    /// One-time switch into phase two. It closes the eyes, spins the wheel, and fades to white and
    /// back while swapping the face sprite. It then toggles the dungeon event state and finally
    /// sets phase two with timer -2.
    /// </summary>
    IEnumerator ChangeTimeZone()
    {
        StopCoroutine("BurstAttack");
        StopCoroutine("OpenEyes");
        yield return new WaitForSeconds(2f);
        ManageBothEyes(false);
        SoundEffectManager.instance.PlaySound(timewheelUse, SettingsManager.instance.soundEffectVolume);
        spinObject.GetComponent<Animator>().SetTrigger(animationName);
        yield return new WaitForSeconds(2);
        wobbleFrame.SetActive(true);
        StartCoroutine(FadeManager.instance.FadeToWhiteAndBack());
        StartCoroutine(ChangeFaceSpriteWhenFadeCoversScreen());
        yield return new WaitForSeconds(1.5f);
        wobbleFrame.SetActive(false);
        // Flips the dungeon state between 0 and 1 before Trigger is called; any value other than 0
        // becomes 0.
        if (EventDungeonThreeManager.instance.currentState == 0)
            EventDungeonThreeManager.instance.currentState = 1;
        else
            EventDungeonThreeManager.instance.currentState = 0;
        dungeonThreeManager.Trigger();
        yield return new WaitForSeconds(1f);
        ManageBothEyes(false);
        attackIndex = 0;
        timer = 0;
        yield return new WaitForSeconds(0.5f);
        stoneFacePhase = StoneFacePhases.PhaseTwo;
        attackIndex = 0;
        timer = -2;
    }
    
    /// <summary>
    /// Polls at the end of each frame until the fade reports full coverage, so the face sprite
    /// changes while the screen is white.
    /// </summary>
    IEnumerator ChangeFaceSpriteWhenFadeCoversScreen()
    {
        while(!FadeManager.instance.fullyFaded)
            yield return new WaitForEndOfFrame();
        stoneFace.sprite = pastFace;
    }

    /// <summary>
    /// True if any wall path still reports active. The phase timers use this to hold their cycle
    /// while paths are running.
    /// </summary>
    private bool SplicersActiveCheck()
    {
        for (int i = 0; i < pathInwalls.Length; i++)
            if (pathInwalls[i].active)
                return true;
        return false;
    }

    /// <summary>
    /// Cycle: burst within the first 4 seconds, then open eyes from 4 to 10. Once timer passes 10,
    /// both counters reset, so the cycle repeats about every 10 seconds.
    /// </summary>
    void PhaseOne()
    {
        timer += Time.deltaTime;
        if (timer < 4)
        {
            if (attackIndex == 0)
            {
                StartCoroutine(BurstAttack());
                attackIndex = 1;
            }
        }
        else if (timer < 10)
        {
            if (attackIndex == 1)
            {
                StartCoroutine(OpenEyes());
                attackIndex = 2;
            }
        }
        else if (timer < 21)
        {
            attackIndex = 0;
            timer = 0;
        }
    }
    void PhaseTwo()
    {
        // While any wall path is active, the timer is pinned at 3. That is inside the first
        // window, where attackIndex is already 1, so nothing new starts. Once all paths clear, the
        // burst window opens about a second later.
        if (!SplicersActiveCheck())
            timer += Time.deltaTime;
        else
            timer = 3;

        // Windows: splicers before 4, close eyes and burst before 9, laser before 11, open eyes
        // before 17. The cycle resets after the open-eyes step has run.
        if (timer > 0)
        {
            if (timer < 4)
            {
                if (attackIndex == 0)
                {
                    StartCoroutine(Splicers());
                    attackIndex = 1;
                }
            }
            else if (timer < 9)
            {
                if (attackIndex == 1)
                {
                    ManageBothEyes(false);
                    StartCoroutine(BurstAttack());
                    attackIndex = 2;
                }
            }
            else if (timer < 11)
            {
                if (attackIndex == 2)
                {
                    StartCoroutine(LaserAttack());
                    attackIndex = 3;
                }
            }
            else if (timer < 17)
            {
                if (attackIndex == 3)
                {
                    StartCoroutine(OpenEyes());
                    attackIndex = 4;
                }
            }
            else if (attackIndex == 4)
            {
                attackIndex = 0;
                timer = 0;
            }
        }
    }

    void PhaseThree()
    {
        // Pinned at 9 while paths are active, so bullet hell begins about one second after the
        // last path ends.
        if (!SplicersActiveCheck())
            timer += Time.deltaTime;
        else
            timer = 9;

        if (timer > 0)
        {
            // Windows: splicers before 10, bullet hell before 14, burst before 18, open eyes
            // before 23, then restart.
            if (timer < 10)
            {
                if (attackIndex == 0)
                {
                    StartCoroutine(Splicers());
                    attackIndex = 1;
                }
            }
            else if (timer < 14)
            {
                if (attackIndex == 1)
                {
                    ManageBothEyes(false);
                    StartCoroutine(BulletHell());
                    attackIndex = 2;
                }
            }
            else if (timer < 18)
            {
                if (attackIndex == 2)
                {
                    StartCoroutine(BurstAttack());
                    attackIndex = 3;
                }
            }
            else if (timer < 23)
            {
                if (attackIndex == 3)
                {
                    StartCoroutine(OpenEyes());
                    attackIndex = 4;
                }
            }
            else
            {
                attackIndex = 0;
                timer = 0;
            }
        }
    }

    void TimeZone()
    {
        // changedTimeZone latches so the time zone sequence starts once. ManageTakenDamage also
        // reads it to stop reselecting TimeZone.
        if (!changedTimeZone)
        {
            StartCoroutine(ChangeTimeZone());
            changedTimeZone = true;
        }
    }

    /// <summary>
    /// After 2 seconds, activates and resets each wall path in turn, opening both eyes 2 seconds
    /// after each one.
    /// </summary>
    IEnumerator Splicers()
    {
        yield return new WaitForSeconds(2f);
        for (int i = 0; i < pathInwalls.Length; i++)
        {
            pathInwalls[i].gameObject.SetActive(true);
            pathInwalls[i].ResetMe();
            yield return new WaitForSeconds(2f);
            ManageBothEyes(true);
        }
    }

    /// <summary>
    /// Four flashes of 0.15 seconds on and 0.15 off across the eyes, lids, face and spin object.
    /// invincible is cleared at the start of the last off period, about 1.05 seconds in, and eye
    /// movement resumes at 1.2 seconds.
    /// </summary>
    public IEnumerator HitFlash()
    {
        bossAnimations.SetTrigger("LookForward");
        bossAnimations.SetBool("MoveEyes", false);
        invincible = true;
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < eyeSprites.Length; j++)
            {
                eyeSprites[j].material = hitMaterial;
                // Indexed by the eye count, so eyeLidSprites must be at least as long as
                // eyeSprites.
                eyeLidSprites[j].material = hitMaterial;
            }
            stoneFace.material = hitMaterial;
            spinObjectSprite.material = hitMaterial;
            yield return new WaitForSeconds(0.15f);
            for (int j = 0; j < eyeSprites.Length; j++)
            {
                eyeSprites[j].material = normalMaterial;
                eyeLidSprites[j].material = normalMaterial;
            }
            stoneFace.material = normalMaterial;
            spinObjectSprite.material = normalMaterial;
            if (i == 3)
                invincible = false;
            yield return new WaitForSeconds(0.15f);
        }
        bossAnimations.SetBool("MoveEyes", true);
    }
}
