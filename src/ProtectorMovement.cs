/*
 * Drives a boss through four movement states (walk, dash, attack, shoot), advancing timers and
 * dispatching on the current state each frame. Two trigger rings set proximity flags through the
 * trigger callbacks, and CheckColliders reads those flags to choose a dash, an attack or a turn.
 * Whenever the player is outside a box around the spawn point, the boss is forced into the shoot
 * state: it walks back to the center and fires spreading projectiles until the player returns. The
 * inner ring also breaks block objects it touches.
 */
using Rewired;
using UnityEngine;

public class ProtectorMovement : MonoBehaviour
{
    public CircleCollider2D outerRing;
    public CircleCollider2D innerRing;
    public Animator spriteAnimator;
    public SpriteRenderer sprRen;
    public ProtectorBoss protectorBoss;
    public ProtectorAttack attackManager;
    public bool fleeing;
    /// <summary>
    /// Horizontal direction, -1 or 1, used both for motion and as the sprite's x scale.
    /// </summary>
    [HideInInspector] public int dir;

    [Header("Tweak Variables")]
    public float speed;
    public float rangeUpdateCooldown;
    public float dashCooldown;
    public float attackCooldown;
    public float shootCooldown;

    // Collision
    MovementState myState;
    /// <summary>
    /// Captured once in Awake; it is the center of the player box and the point the boss returns to
    /// when shooting.
    /// </summary>
    Vector2 centerPos;
    /// <summary>
    /// Dash target, 9 units from the start and clamped between the attack manager's left and right
    /// trigger x values.
    /// </summary>
    Vector2 dashEnd;
    /// <summary>
    /// Set by CheckCollisions from contact between layer 11 colliders and the outer and inner
    /// rings.
    /// </summary>
    bool outerTouch;
    bool innerTouch;

    // Timers
    float timer;
    float dashTimer;
    float attackTimer;
    float shootTimer;

    /// <summary>
    /// True once the boss has reached the center and started the shoot animation.
    /// </summary>
    bool shooting;

    bool playerIsInsideArena;

    float movementSoundTimer;

    enum MovementState
    {
        walk,
        dash,
        attack,
        shoot
    }

    private void Awake()
    {
        centerPos = transform.position;
    }

    // Start is called before the first frame update
    void Start()
    {
        if(protectorBoss.vicarProtector)
        {
            // The vicarProtector variant starts facing left.
            sprRen.transform.localScale = new Vector3(-1, 1, 1);
            dir = -1;
        }
    }

    private void OnDisable()
    {
        sprRen.flipX = false;
        sprRen.flipY = false;
    }

    // Update is called once per frame
    void  Update()
    {
        timer += Time.deltaTime;

        // Cooldown timers are scaled by the global slowdown factor, so slowdown stretches dash,
        // attack and shoot cooldowns, while timer above stays unscaled.
        dashTimer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        attackTimer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        shootTimer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

        if (!spriteAnimator.enabled)
        {
            transform.localScale = Vector3.one;
        }

        // Runs before the switch, so leaving the box overrides any state, even mid-dash or
        // mid-attack, and reasserts shoot on every frame outside.
        CheckPlayersPosition();

        switch (myState)
        { 
            case MovementState.walk:
                // While fleeing, CheckColliders sets dir instead.
                if (!fleeing) { dir = GetDirection(); }
                CheckColliders();
                Move(dir);
                break;
            case MovementState.dash:
                Dash();
                break;
            case MovementState.attack:
                Attack();
                break;
            case MovementState.shoot:
                Shoot();
                break;
            default:
                break;
        }
    }

    private void CheckPlayersPosition()
    {
        // The box has a half-width of 13 and a half-height of 10. A player at centerPos + (12, 9)
        // is inside; one at centerPos + (13, 0) is outside.
        if (Mathf.Abs(centerPos.x - pl_Movement.instance.transform.position.x) < 13 && Mathf.Abs(centerPos.y - pl_Movement.instance.transform.position.y) < 10)
        {
            playerIsInsideArena = true;
        }
        else
        {
            playerIsInsideArena = false;
            myState = MovementState.shoot;
        } 
    }

    int GetDirection()
    {
        // Keeps the current direction until rangeUpdateCooldown elapses, unless the inner ring is
        // touched.
        if (timer < rangeUpdateCooldown && innerTouch == false)
        {
            return dir;
        }

        else if (pl_Movement.instance.transform.position.x < transform.position.x)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }

    void CheckColliders()
    {
        // The ring is 10 wide while the attack is cooling, so it triggers turnarounds early. Once
        // the attack is ready it shrinks to 6, and the player must come closer to set off an
        // attack.
        if (attackTimer < attackCooldown)
        {
            outerRing.radius = 10;
        }
        else
        {
            outerRing.radius = 6;
        }

        if(fleeing)
        {
            // Fleeing moves the boss away from the player.
            if (transform.position.x < pl_Movement.instance.transform.position.x)
            {
                dir = -1;
            }
            else
            {
                dir = 1;
            }
        }

        else if (timer >= rangeUpdateCooldown || innerTouch == true)
        {
            // A dash needs inner contact, an elapsed dash cooldown, and an attack that is still
            // cooling. Dash is called while still in walk, so it performs its setup.
            if (innerTouch == true && dashTimer > dashCooldown && attackTimer < attackCooldown)
            {
                dashTimer = 0;
                Dash();
            }
            else if (outerTouch == true)
            {
                // With outer contact, the boss attacks if the attack is ready; otherwise it
                // reverses and backs off.
                if (attackTimer > attackCooldown)
                {
                    attackTimer = 0;
                    Attack();
                }
                else
                {
                    dir *= -1;
                }
            }
            // After any decision the next one waits another rangeUpdateCooldown, unless the inner
            // ring is touched.
            timer = 0;
        }     
    }

    void Move(int direction)
    {
        // Faces the sprite along dir. Motion uses the direction argument, and every call passes
        // dir.
        if (dir == -1)
        {
            sprRen.transform.localScale = new Vector3(dir, 1, 1);
        }
        else
        {
            sprRen.transform.localScale = new Vector3(dir, 1, 1);
        }

        movementSoundTimer += Time.deltaTime;
        // Plays a step sound every 0.25 unscaled seconds of movement.
        if (movementSoundTimer > 0.25f)
        {
            SoundEffectManager.instance.PlaySound(protectorBoss.stepSound, SettingsManager.instance.soundEffectVolume);
            movementSoundTimer = 0;
        }
        // Moves the parent, so the whole rig, including the rings, travels together.
        transform.parent.position += Vector3.right * direction * speed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
    }

    void Shoot()
    {
        if (transform.position.x < centerPos.x)
        {
            dir = 1;
        }
        else
        {
            dir = -1;
        }

        if (shooting == false)
        {
            Move(dir);

            // Detects crossing the center in the travel direction and snaps to it. With
            // centerPos.x 0, a boss at -0.1 moving right to 0.05 is snapped to 0.
            if ((transform.position.x > centerPos.x && dir == 1) || (transform.position.x < centerPos.x && dir == -1))
            {
                Vector3 temp = transform.position;
                temp.x = centerPos.x;
                transform.position = temp;

                // Faces the player before shooting.
                if(pl_Movement.instance.transform.position.x < transform.position.x)
                {
                    sprRen.transform.localScale = new Vector3(-1, 1, 1);
                }
                else
                {
                    sprRen.transform.localScale = new Vector3(1, 1, 1);
                }

                spriteAnimator.SetTrigger("Shoot");
                myState = MovementState.shoot;
                shooting = true;
            }
        }

        // Fires once per shootCooldown. While the player stays outside, shooting remains true, so
        // it keeps firing.
        if (shooting == true && shootTimer > shootCooldown)
        {
            attackManager.FireSpreadingProjectiles();
            shootTimer = 0;

            if(playerIsInsideArena == true)
            {
                shooting = false;
                myState = MovementState.walk;
                spriteAnimator.ResetTrigger("Shoot");

                spriteAnimator.SetTrigger("Walk");
            }
            else
            {
                shooting = true;
            }
        }

        // If the player came back before the boss reached the center, the boss finishes walking
        // there, then this cancels the shot in the same frame and returns to walk.
        if (playerIsInsideArena == true && myState == MovementState.shoot && shooting == true)
        {
            shooting = false;
            myState = MovementState.walk;
            spriteAnimator.SetTrigger("Walk");
        }
    }

    void Attack()
    {
        // Setup runs only on the call from CheckColliders. Later frames arrive in the attack state
        // and just wait for the timeout.
        if (myState == MovementState.walk)
        {
            if (transform.position.x < pl_Movement.instance.transform.position.x)
            {
                dir = 1;
            }
            else
            {
                dir = -1;
            }

            spriteAnimator.SetTrigger("Attack");
            myState = MovementState.attack;

            // Invoked by method name, so renaming PlaySwingSound breaks the delayed sound.
            Invoke("PlaySwingSound", 0.16f);

        }

        // attackTimer is zeroed just before the attack starts, so the attack lasts 0.75 scaled
        // seconds.
        if (attackTimer > 0.75f)
        {
            spriteAnimator.SetTrigger("Walk");
            myState = MovementState.walk;
        }
    }

    void PlaySwingSound()
    {
        SoundEffectManager.instance.PlaySound(protectorBoss.swingSound, SettingsManager.instance.soundEffectVolume);
    }

    void Dash()
    {
        if (myState == MovementState.walk)
        {
            // The dash runs away from the player. A player to the right gives dir -1.
            if (transform.position.x < pl_Movement.instance.transform.position.x)
            {
                dir = -1;
            }
            else
            {
                dir = 1;
            }

            SoundEffectManager.instance.PlaySound(protectorBoss.dashSound, SettingsManager.instance.soundEffectVolume);
            spriteAnimator.SetTrigger("Dash");

            dashEnd = new Vector2(transform.parent.position.x + 9 * dir, transform.parent.position.y);

            if (dashEnd.x > attackManager.rightTrigger.x)
            {
                dashEnd.x = attackManager.rightTrigger.x;
            }

            if (dashEnd.x < attackManager.leftTrigger.x)
            {
                dashEnd.x = attackManager.leftTrigger.x;
            }

            myState = MovementState.dash;
        }

        // A dash travels at twice the walking speed.
        transform.parent.position += Vector3.right * dir * speed * 2 * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

        // Snapping to dashEnd removes any overshoot from the last frame's step.
        if ((dir == 1 && transform.parent.position.x >= dashEnd.x) || (dir == -1 && transform.parent.position.x <= dashEnd.x))
        {
            transform.parent.position = dashEnd;
            spriteAnimator.SetTrigger("Walk");

            myState = MovementState.walk;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Both enter and exit recompute the two flags from the current contact, so either event
        // leaves them consistent.
        CheckCollisions(collision);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        CheckCollisions(collision);
    }

    void CheckCollisions(Collider2D collision)
    {
        // Colliders on layer 11 update the proximity flags. Layer 12 objects carrying a
        // GenericBlockScript are broken by the inner ring.
        if (collision.gameObject.layer == 11)
        {
            if (collision.IsTouching(outerRing))
            {
                outerTouch = true;
            }
            else
            {
                outerTouch = false;
            }

            if (collision.IsTouching(innerRing))
            {
                innerTouch = true;
            }
            else
            {
                innerTouch = false;
            }
        }

        else if (collision.gameObject.layer == 12)
        {
            if (collision.gameObject.GetComponent<GenericBlockScript>() != null)
            {
                if (collision.IsTouching(innerRing))
                {
                    GenericBlockScript gb = collision.gameObject.GetComponent<GenericBlockScript>();
                    // The block is marked broken and given a hit delay of 0.6 before GotHitByEnemy
                    // is called.
                    gb.broken = true;
                    gb.hitDelay = 0.6f;
                    gb.GotHitByEnemy();
                }
            }
        }
    }
}
