/*
 * Runs the protector boss's attacks. Awake records the start position and two trigger points 11
 * units to the left and right. Each frame, crossing one of them while the movement script is
 * enabled hands control to the parent animator and fires a random Left or Right animation trigger.
 * Special attacks pick one of three patterns. The wall and ceiling patterns fire timed waves of
 * EnergyOrbs from a 40-orb pool, then set SpecialEnd on the animator. TakeControl switches between
 * scripted movement and animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProtectorAttack : MonoBehaviour
{
    public ProtectorBoss protectorBoss;
    public ProtectorMovement movementManager;
    public Animator parentAnimator;
    public Animator spriteAnimator;
    public int leftAttacksCount;
    public int rightAttacksCount;

    public GameObject projectile;

    [HideInInspector]
    public Vector2 leftTrigger;
    [HideInInspector]
    public Vector2 rightTrigger;
    [HideInInspector]
    public Vector2 centerPos;

    ObjectPool objectPool;
    private void Awake()
    {
        centerPos = transform.position;
        leftTrigger = new Vector2(transform.position.x - 11, transform.position.y);
        rightTrigger = new Vector2(transform.position.x + 11, transform.position.y);
        objectPool = new ObjectPool(projectile, 40);
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        CheckTriggers();
    }

    void CheckTriggers()
    {
        if (transform.position.x < leftTrigger.x)
        {
            TriggerLeftAttack();
        }

        if (transform.position.x > rightTrigger.x)
        {
            TriggerRightAttack();
        }
    }

    void TriggerLeftAttack()
    {
        // TakeControl disables the movement script, so this guard makes the attack fire once per
        // crossing rather than every frame spent past the trigger.
        if (!movementManager.enabled)
        {
            return;
        }

        TakeControl(true);
        // Random.Range with ints excludes the top value, so this picks 1 through leftAttacksCount,
        // matching the triggers Left1, Left2 and so on.
        int rand = Random.Range(1, leftAttacksCount+1);            
        parentAnimator.SetTrigger("Left"+rand);      
    }

    void TriggerRightAttack()
    {
        if (!movementManager.enabled)
        {
            return;
        }

        TakeControl(true);
        int rand = Random.Range(1, rightAttacksCount + 1);
        parentAnimator.SetTrigger("Right" + rand);
    }

    public void TriggerSpecialAttack()
    {
        TakeControl(true);
        StopSpinningSound();
        // Yields 1, 2 or 3, one value per special.
        switch (Random.Range(1, 4))
        {
            case 1:
                {
                    StartCeilingSpecial();
                }
                break;
            case 2:
                {
                    StartWallSpecial();
                }
                break;
            case 3:
                {
                    StartBombSpecial();
                }
                break;
            default:
                break;
        }
    }

    public void TakeControl(bool value)
    {
        // The movement script and the sprite animator are set opposite to the parent animator.
        movementManager.enabled = !value;
        parentAnimator.enabled = value;
        spriteAnimator.enabled = !value;

        if (value == true)
        {
            // Resets facing to the right and stops fleeing, so movement restarts from a known
            // state when control returns.
            movementManager.dir = 1;
            movementManager.spriteAnimator.transform.localScale = Vector3.one;
            movementManager.fleeing = false;
        } else
        {
            StopSpinningSound();
            protectorBoss.bodyHitbox.SetActive(true);
        }
    }
    #region Attacks
    public void FireHomingProjectile()
    {
        // Fields are set after spawning because EnergyOrb.OnEnable clears them whenever an orb is
        // enabled. Setting shooting directly skips the charging delay.
        EnergyOrb orb = objectPool.SpawnObject(movementManager.transform.position).GetComponent<EnergyOrb>();
        orb.transform.localRotation = Quaternion.Euler( Vector3.zero);
        orb.targetZoe = true;
        orb.launchTime = 0;
        orb.movementSpeed = 10;
        orb.myState = EnergyOrb.OrbState.shooting;
        SoundEffectManager.instance.PlaySound(protectorBoss.projectileSound, SettingsManager.instance.soundEffectVolume);
    }

    public void FireSpreadingProjectiles()
    {
        for (int i = 0; i < 4; i++)
        {
            // Four orbs spaced 2 units apart, from 3 units left to 3 units right of the player, 14
            // units above the arena center.
            Vector3 pos = new Vector3(pl_Movement.instance.transform.position.x -3 + 2 * i, centerPos.y + 14);
            EnergyOrb orb = objectPool.SpawnObject(pos).GetComponent<EnergyOrb>();

            // A -90 degree turn about z points the orb's right axis downward, the axis non-homing
            // orbs travel along.
            orb.transform.localRotation = Quaternion.Euler(Vector3.forward * -90);
            orb.targetZoe = false;
            orb.launchTime = 0;
            orb.movementSpeed = Random.Range(11f, 13f);
            orb.myState = EnergyOrb.OrbState.shooting;
        }
        SoundEffectManager.instance.PlaySound(protectorBoss.projectileSound, SettingsManager.instance.soundEffectVolume);
    }
    void StartBombSpecial()
    {
        parentAnimator.SetTrigger("Special1");
        SoundEffectManager.instance.PlaySound(protectorBoss.chargeSound, SettingsManager.instance.soundEffectVolume);
    }

    public void FireWallProjectiles(int dir)
    {
        // Picks the top row of a two-row gap: 6, 7 or 9, giving gaps at rows 6-7, 7-8 or 9-10 of
        // the 11. Rows 8 and 9 never form a gap together.
        int rand = Random.Range(6, 9);

        if(rand == 8)
        {
            rand = 9;
        }

        for (int i = 0; i < 11; i++)
        {
            if(i -1 == rand || i == rand)
            {
                continue;
            }

            // Each wall starts on the side opposite dir, 20 units from the center.
            Vector3 pos = new Vector3(centerPos.x - 20 * dir, centerPos.y + 10);
            pos.y -= i;
            EnergyOrb orb = objectPool.SpawnObject(pos).GetComponent<EnergyOrb>();

            orb.transform.localRotation = Quaternion.Euler(Vector3.zero);
            orb.targetZoe = false;
            orb.launchTime = 0;
            // The sign of the speed follows dir, so the two sides send their walls in opposite
            // directions.
            orb.movementSpeed = 20 * dir;
            orb.myState = EnergyOrb.OrbState.shooting;
            // Each orb moves down by i again after spawning, so the rows end up 2 units apart: row
            // i sits at center y + 10 - 2i.
            orb.transform.position += Vector3.down * i;
        }
        SoundEffectManager.instance.PlaySound(protectorBoss.projectileSound, SettingsManager.instance.soundEffectVolume);
    }

    public void StartWallSpecial()
    {
        TakeControl(true);

        parentAnimator.SetTrigger("Special2");
        SoundEffectManager.instance.PlaySound(protectorBoss.chargeSound, SettingsManager.instance.soundEffectVolume);
        StartCoroutine(WallSpecialRoutine());
    }

    IEnumerator WallSpecialRoutine()
    {
        // Four walls alternate sides every 1.5 seconds, and SpecialEnd follows 7.5 seconds after
        // the start.
        yield return new WaitForSeconds(1.5f);
        FireWallProjectiles(1);
        yield return new WaitForSeconds(1.5f);
        FireWallProjectiles(-1);
        yield return new WaitForSeconds(1.5f);
        FireWallProjectiles(1);
        yield return new WaitForSeconds(1.5f);
        FireWallProjectiles(-1);
        yield return new WaitForSeconds(1.5f);
        parentAnimator.SetTrigger("SpecialEnd");
        yield return new WaitForSeconds(3f);
    }

    public void StartCeilingSpecial()
    {
        TakeControl(true);

        parentAnimator.SetTrigger("Special3");
        SoundEffectManager.instance.PlaySound(protectorBoss.chargeSound, SettingsManager.instance.soundEffectVolume);
        StartCoroutine(CeilingSpecialRoutine());
    }

    IEnumerator CeilingSpecialRoutine()
    {
        // Three ceiling volleys fire 2 seconds apart after a 1 second windup, and SpecialEnd
        // follows at 7 seconds.
        yield return new WaitForSeconds(1f);
        FireCeilingProjectiles();
        yield return new WaitForSeconds(2f);
        FireCeilingProjectiles();
        yield return new WaitForSeconds(2f);
        FireCeilingProjectiles();
        yield return new WaitForSeconds(2f);
        parentAnimator.SetTrigger("SpecialEnd");
        yield return new WaitForSeconds(3f);
    }

    void FireCeilingProjectiles()
    {
        // The gap falls at columns rand and rand+1, with rand from 7 to 14, so 18 of the 20 orbs
        // fire.
        int rand = Random.Range(7, 15);

        for (int i = 0; i < 20; i++)
        {
            if (i - 1 == rand || i == rand)
            {
                continue;
            }

            Vector3 pos = new Vector3(centerPos.x - 19, centerPos.y + 13);           
            EnergyOrb orb = objectPool.SpawnObject(pos).GetComponent<EnergyOrb>();

            orb.transform.localRotation = Quaternion.Euler(Vector3.forward * -90);
            orb.targetZoe = false;
            orb.launchTime = 0;
            orb.movementSpeed = 13;
            orb.myState = EnergyOrb.OrbState.shooting;
            // Columns are 2 units apart, running from 19 units left of center to 19 units right.
            orb.transform.position += new Vector3(2,0) * i;
        }
        SoundEffectManager.instance.PlaySound(protectorBoss.projectileSound, SettingsManager.instance.soundEffectVolume);
    }

    /// <summary>
    /// Holds the playing loop, so StartSpinningSound never starts a second one until
    /// StopSpinningSound clears it.
    /// </summary>
    AudioSource spinLoopAudio;
    public void StartSpinningSound()
    {
        if(spinLoopAudio == null)
        {
            spinLoopAudio = SoundEffectManager.instance.PlaySound(protectorBoss.spinSound, SettingsManager.instance.soundEffectVolume);
        }
    }

    public void StopSpinningSound()
    {
        if (spinLoopAudio != null)
        {
            spinLoopAudio.Stop();
            spinLoopAudio = null;
        }
    }
    #endregion
}
