/*
 * Runs the dragon's laser patterns. StartRandomPattern picks circle or track and runs
 * StartPattern, which opens the mouth, chains timed LaserAttack sweeps, then closes the mouth and
 * resets the dragon's attack timer. LaserAttack only changes laserAngle and laserActive. Update
 * reads both on every frame to raycast for player damage, stretch the line renderers along the
 * angle and pulse their width. Once the dragon's hands are dead, Update stops all coroutines and
 * resets the laser, sound and mouth on every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VicarDragonLaser : MonoBehaviour
{
    public VicarDragon vicarDragon;
    public LineRenderer[] lasers;
    public bool laserActive;

    [Header("Sounds")]
    public AudioFiles laserCharge;
    public AudioFiles laserFire;
    private AudioSource laserLoopSource;

    [Header("Laser Width")]
    public float updateTimer;
    public float widthSize;
    private float widthTimer;

    private float laserAngle;
    private float lerpTime;

    public enum projectilePattern { circle, track, }
    public projectilePattern pattern;

    public void StartRandomPattern()
    {
        // Counts the enum names, so a new pattern value is picked up without changing this line.
        // The int Range excludes its max, giving 0 or 1 here.
        pattern = (projectilePattern)Random.Range(0, System.Enum.GetNames(typeof(projectilePattern)).Length);
        StartCoroutine(StartPattern());
    }

    public IEnumerator StartPattern()
    {
        vicarDragon.anim.SetTrigger("OpenMouth");
        yield return new WaitForSeconds(0.25f);
        SoundEffectManager.instance.PlaySound(laserCharge, SettingsManager.instance.soundEffectVolume);
        // Rounded caps stay on from the charge until the pattern ends.
        SetRoundedLaser(true);
        switch (pattern)
        {
            case projectilePattern.circle:
                yield return StartCoroutine(CirclePattern());
                break;
            case projectilePattern.track:
                yield return StartCoroutine(TrackPattern());
                break;
            default:
                break;
        }
        vicarDragon.anim.SetTrigger("CloseMouth");
        yield return null;
        vicarDragon.timer = 0;
        SetRoundedLaser(false);
    }

    private IEnumerator CirclePattern()
    {
        // Angles are degrees from +x, and negative values point downward. The laser holds left at
        // -180 for 0.5 s and sweeps to -35 over 2 s. After a pause it holds right at 0 and sweeps
        // to -145.
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(LaserAttack(-180, -180, 0.5f));
        yield return StartCoroutine(LaserAttack(-180, -35, 2));
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(LaserAttack(0, 0, 0.5f));
        yield return StartCoroutine(LaserAttack(0, -145, 2));
    }

    private IEnumerator TrackPattern()
    {
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(LaserAttack(-90, -90, 1f));
        // Holds straight down for 1 s, then sweeps 70 degrees toward the player's side: to -160 if
        // the player is left of the dragon, to -20 otherwise. The side is sampled once.
        if (pl_Movement.instance.transform.position.x < this.transform.position.x)
        {
            yield return StartCoroutine(LaserAttack(-90, -160, 3));
        }
        else
        {
            yield return StartCoroutine(LaserAttack(-90, -20, 3));
        }
    }

    private IEnumerator LaserAttack(float start, float end, float time)
    {
        laserActive = true;
        // Reuses the loop source if it is still set. It is stopped and cleared after each sweep,
        // so each sweep starts a new fire sound.
        if (laserLoopSource == null)
        {
            laserLoopSource = SoundEffectManager.instance.PlaySound(laserFire, SettingsManager.instance.soundEffectVolume);
        }
        // lerpTime is a shared field, reset to 0 after the loop, so sweeps must run one at a time.
        // With time 2, it grows about 0.5 per second and the loop lasts 2 s.
        while (lerpTime < 1f)
        {
            laserAngle = Mathf.Lerp(start, end, lerpTime);
            lerpTime += Time.deltaTime / time;
            yield return null;
        }
        if (laserLoopSource != null)
        {
            laserLoopSource.Stop();
            laserLoopSource = null;
        }
        lerpTime = 0;
        laserActive = false;
    }

    private void SetRoundedLaser(bool value)
    {
        if (value)
        {
            foreach (var laser in lasers)
            {
                laser.numCapVertices = 25;
            }
        }
        else
        {
            foreach (var laser in lasers)
            {
                laser.numCapVertices = 0;
            }
        }
    }

    private void Update()
    {
        HandleRayCast();
        SetLaserPositions();
        SetLaserWidth();

        // Runs on every frame once the hands are dead, so no pattern can go on and the mouth,
        // timer and sound stay reset.
        if (vicarDragon.handsAreDead)
        {
            StopAllCoroutines();
            lerpTime = 0;
            laserActive = false;
            vicarDragon.anim.SetTrigger("CloseMouth");
            vicarDragon.timer = 0;
            SetRoundedLaser(false);
            if (laserLoopSource != null)
            {
                laserLoopSource.Stop();
                laserLoopSource = null;
            }
        }
    }

    private void HandleRayCast()
    {
        if (!laserActive)
        {
            return;
        }

        var dir = Vector2FromAngle(laserAngle);
        // Mask 2048 is bit 11, so only layer 11 is hit. The ray has no length limit, and
        // TakeDamage(1) is called on each frame it hits.
        var hit = Physics2D.Raycast(transform.position, dir, Mathf.Infinity, 2048);

        if (hit)
        {
            pl_Health.instance.TakeDamage(1);
        }
    }

    private void SetLaserWidth()
    {
        widthTimer += Time.deltaTime * updateTimer;
        float newWidth;
        // widthTimer gains updateTimer units per second. An even whole part gives width 1 and an
        // odd one gives widthSize, so with updateTimer 4 the width flips every 0.25 s.
        if ((int)widthTimer % 2 == 0)
        {
            newWidth = 1f;
        }
        else
        {
            newWidth = widthSize;
        }
        foreach (var laser in lasers)
        {
            laser.widthMultiplier = newWidth;
        }
    }

    private void SetLaserPositions()
    {
        if (laserActive)
        {
            foreach (var laser in lasers)
            {
                laser.SetPosition(0, transform.position);
                // The end point is 50 units out along the angle. When the laser is inactive, both
                // points sit on this object, so the line has zero length.
                laser.SetPosition(1, transform.position + (Vector3)Vector2FromAngle(laserAngle) * 50);
            }
        }
        else
        {
            foreach (var laser in lasers)
            {
                laser.SetPosition(0, transform.position);
                laser.SetPosition(1, transform.position);
            }
        }
    }

    public Vector2 Vector2FromAngle(float a)
    {
        // Turns degrees into a unit direction: 0 gives (1, 0) and -90 gives (0, -1).
        a *= Mathf.Deg2Rad;
        return new Vector2(Mathf.Cos(a), Mathf.Sin(a));
    }
}
