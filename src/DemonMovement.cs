/*
 * Moves a demon enemy through a state machine run from Update. While moving, it walks toward the
 * player when both have the same localScale.y, and otherwise toward the nearest gravity platform
 * for its orientation. It teleports when aligned with the player, past a ledge, or above a
 * platform. Standing on a platform starts a gravity change that moves it along its own vertical
 * axis until a swept ground check lands it. States with one-shot entry work compare myState with
 * currentState, and TeleportDemonToTeleportPos, FinishedRising and FlipDemonUpsideDown are not
 * called from Update; they finish transitions when invoked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DemonMovement : MonoBehaviour {

    public enum MovementState {
        moving,
        waiting,
        teleporting,
        changingGravity,
        falling
    }
    public MovementState myState;
    /// <summary>
    /// Last state whose entry work has run; when it differs from myState, the entry actions for
    /// myState are still due.
    /// </summary>
    private MovementState currentState;

    public Transform[] gravityCheck = new Transform[2];
    public Transform groundCheck;
    public Vector2 alignmentStartPos;
    public Vector3 teleportPos;
    /// <summary>
    /// Ground-check position from the previous falling frame, used as the start of the swept line
    /// in CheckGround.
    /// </summary>
    private Vector3 lastGroundCheck;

    DemonEnemy demonEnemy;
    /// <summary>
    /// Local y of groundCheck, used to place the body so that the check point sits on a landing
    /// point.
    /// </summary>
    private float groundCheckOffset;

    public bool canDodge = true;

    /// <summary>
    /// Filled at startup with platforms near the spawn point, then split into the two private lists
    /// by input direction.
    /// </summary>
    public List<GravityPlatform> gravityPlatforms = new List<GravityPlatform>();
    private List<GravityPlatform> upPlatforms = new List<GravityPlatform>();   
    private List<GravityPlatform> downPlatforms = new List<GravityPlatform>();

    private void Awake() {
        demonEnemy = GetComponent<DemonEnemy>();
        myState = MovementState.waiting;
        currentState = myState;
    }

    // Start is called before the first frame update
    void Start() {
        lastGroundCheck = groundCheck.transform.position;
        groundCheckOffset = groundCheck.localPosition.y;

        alignmentStartPos = pl_Movement.instance.transform.position;
        StartCoroutine(DelayedStart());
    }

    /// <summary>
    /// Runs one frame after Start: it collects and sorts platforms, then deactivates the demon so
    /// it stays hidden until re-enabled.
    /// </summary>
    private IEnumerator DelayedStart() {
        yield return null;
        GetNearbyPlatforms();
        SortGravityPlatforms();
        gameObject.SetActive(false);
    }

    private void GetNearbyPlatforms() {
        GravityPlatform[] allPlatforms = FindObjectsOfType<GravityPlatform>();
        
        foreach(GravityPlatform platform in allPlatforms) {
            // Keeps platforms whose position is under 45.65 units from the demon, appended to
            // whatever gravityPlatforms already holds.
            if(Vector2.Distance(transform.position, platform.transform.position) < 45.65f) {
                gravityPlatforms.Add(platform);
            }
        }
    }

    private void SortGravityPlatforms() {
        foreach(GravityPlatform platform in gravityPlatforms) {
            if(platform.inputDirection == GravityPlatform.Directions.up) {
                upPlatforms.Add(platform);
            } else {
                downPlatforms.Add(platform);
            }
        }
    }

    // Update is called once per frame
    void Update() {
        switch(myState) {
            case MovementState.moving:
                // Invulnerable while walking; ChangingGravity clears this and landing sets it
                // again.
                demonEnemy.invincible = true;
                // Exact scale comparison: for example, a player with y scale -1 and a demon with 1
                // sends the demon toward a platform instead.
                if(pl_Movement.instance.transform.localScale.y == transform.localScale.y) {
                    MoveToPlayer();
                } else {
                    MoveToGravityPlatform();
                }
                // Runs after this frame's step, so walking off a ledge turns into a teleport.
                EdgeCheck();
                break;
            case MovementState.waiting:
                if(currentState != myState) {
                    currentState = myState;
                }
                break;
            case MovementState.teleporting:
                Teleporting();
                break;
            case MovementState.changingGravity:
                ChangingGravity();
                break;
            case MovementState.falling:
                HandleGravity();
                break;
            default:
                break;
        }
    }

    void Teleporting() {
        // Entry only: hides the demon through the Sink animation and disables its collider; the
        // state stays teleporting until something else changes it.
        if(currentState != myState) {
            demonEnemy.anim.SetTrigger("Sink");
            demonEnemy.boxCol.enabled = false;
            SoundEffectManager.instance.PlaySound(demonEnemy.morphSound, SettingsManager.instance.soundEffectVolume);
            currentState = myState;
        }
    }

    void ChangingGravity() {
        if(currentState != myState) {
            demonEnemy.anim.SetTrigger("Gravity");
            demonEnemy.boxCol.enabled = true;
            lastGroundCheck = groundCheck.transform.position;

            SoundEffectManager.instance.PlaySound(demonEnemy.gravitySound, SettingsManager.instance.soundEffectVolume);

            canDodge = false;
            demonEnemy.invincible = false;

            // Switches straight to falling and marks it handled, so from the next frame Update
            // runs HandleGravity.
            myState = MovementState.falling;
            currentState = myState;
        }
    }

    void HandleGravity() {
        if(myState == MovementState.falling) {
            // Moves along the demon's own up axis: y scale 1 moves up and -1 moves down, at
            // movementSpeed per second scaled by the global slowdown.
            MoveDemon(Vector2.up * transform.localScale.y);
            CheckGround();
        }
    }

    void CheckGround() {
        Vector3 currentGroundCheck = groundCheck.transform.position;
        // Sweeps from last frame's check point to this frame's, so ground crossed between two
        // frames is still found.
        RaycastHit2D[] hits = Physics2D.LinecastAll(lastGroundCheck, currentGroundCheck, 1 << LayerMask.NameToLayer("Ground"));
        
        foreach(RaycastHit2D hit in hits) {
            if(hit) {
                // GenericBlockScript and BubbleScript colliders on the Ground layer are passed
                // through.
                if(hit.collider.GetComponent<GenericBlockScript>() != null || hit.collider.GetComponent<BubbleScript>() != null) continue;
                demonEnemy.invincible = true;
                // Places the body so that groundCheck sits on the hit: with offset -1.5 and y
                // scale 1, a hit at y 4 puts the demon at y 5.5. A later qualifying hit in the
                // array overwrites an earlier one.
                transform.position = new Vector3(hit.point.x, hit.point.y - groundCheckOffset * transform.localScale.y);
                myState = MovementState.waiting;
                demonEnemy.anim.SetTrigger("Land");
            }
        }
        // Stored even after landing; ChangingGravity resets it before the next fall.
        lastGroundCheck = currentGroundCheck;
    }

    void MoveToPlayer() {
        if(currentState != myState) {
            currentState = myState;
        }

        // Within 0.1 units horizontally, the demon stops chasing and teleports to the player's
        // current position instead of stepping this frame.
        if(Mathf.Abs(pl_Movement.instance.transform.position.x - transform.position.x) < 0.1f) {
            alignmentStartPos = pl_Movement.instance.transform.position;
            teleportPos = pl_Movement.instance.transform.position;
            myState = MovementState.teleporting;
            return;
        }

        int direction = GetPlayerDirection();
        MoveDemon(direction);
        SetFacingDirection(direction);
    }

    void MoveToGravityPlatform() {
        if(currentState != myState) {
            currentState = myState;
        }

        int direction = GetNearestGravityPlatformDirection();
        MoveDemon(direction);
        SetFacingDirection(direction);
        CheckIfOnPlatform();
    }

    void EdgeCheck() {
        // Start and end are the same point, so this tests whether a Ground collider overlaps the
        // front check point; no overlap means the demon is past a ledge.
        RaycastHit2D edgeCheckHit = Physics2D.Linecast(gravityCheck[1].position, gravityCheck[1].position, 1 << LayerMask.NameToLayer("Ground"));
        if(!edgeCheckHit) {
            alignmentStartPos = gravityCheck[1].position;
            teleportPos = alignmentStartPos;
            myState = MovementState.teleporting; 
        }
    }

    void AlignWithFloor(Vector3 startCheck)
    {
        // Casts 30 units toward the demon's feet, downward when upright and upward when flipped,
        // starting from the alignment start.
        RaycastHit2D[] hits = Physics2D.RaycastAll(startCheck, Vector2.up * -transform.localScale.y, 30f, 1 << LayerMask.NameToLayer("Ground"));
        foreach(RaycastHit2D hit in hits) {
            if(hit) {
                if(hit.collider.GetComponent<GenericBlockScript>() != null || hit.collider.GetComponent<BubbleScript>() != null) continue;
                demonEnemy.invincible = true;
                // Keeps x and stands the demon 1.6 units off the surface on its own side: upright
                // with a hit at y 2 gives 3.6, and flipped gives 0.4. With no qualifying hit,
                // position and state stay unchanged.
                transform.position = new Vector3(transform.position.x, hit.point.y + 1.6f * transform.localScale.y);
                myState = MovementState.waiting;
                return;
            }
        }
        return;
    }

    /// <summary>
    /// Switches to a gravity change when the orientations differ; otherwise it teleports if the
    /// player is more than 16 units away.
    /// </summary>
    void CheckPlayerStatus() {
        if(pl_Movement.instance.transform.localScale.y != transform.localScale.y) {
            myState = MovementState.changingGravity;
        //If player is far away teleport instead
        } else if(Vector2.Distance(transform.position, pl_Movement.instance.transform.position) > 16) {
            myState = MovementState.teleporting;
        }
    }

    int GetPlayerDirection() {
        if(pl_Movement.instance.transform.position.x < transform.position.x) {
            return -1;
        } else {
            return 1;
        }
    }

    int GetNearestGravityPlatformDirection() {
        GravityPlatform nearestPlatform;
        List<GravityPlatform> platformsToCheck;

        // Upright demons search up platforms and flipped ones search down platforms; the chosen
        // list must hold at least one entry, or indexing [0] throws.
        if(transform.localScale.y > 0) {
            platformsToCheck = upPlatforms;
        } else {
            platformsToCheck = downPlatforms;
        }

        nearestPlatform = platformsToCheck[0];

        foreach(GravityPlatform platform in platformsToCheck) {
            // Nearest by horizontal distance only; on a tie, the earlier platform in the list is
            // kept.
            if(Mathf.Abs(transform.position.x - platform.transform.position.x) < Mathf.Abs(transform.position.x - nearestPlatform.transform.position.x)) {
                nearestPlatform = platform;
            }
        }

        // Equal x counts as left and returns -1.
        if(nearestPlatform.transform.position.x > transform.position.x) {
            return 1;
        } else {
            return -1;
        }
    }

    /// <summary>
    /// Same search as GetNearestGravityPlatformDirection, but returns the platform's position
    /// rather than a direction.
    /// </summary>
    Vector2 GetNearestGravityPlatformPosition() {
        GravityPlatform nearestPlatform;
        List<GravityPlatform> platformsToCheck;

        if(transform.localScale.y > 0) {
            platformsToCheck = upPlatforms;
        } else {
            platformsToCheck = downPlatforms;
        }

        nearestPlatform = platformsToCheck[0];

        foreach(GravityPlatform platform in platformsToCheck) {
            if(Mathf.Abs(transform.position.x - platform.transform.position.x) < Mathf.Abs(transform.position.x - nearestPlatform.transform.position.x)) {
                nearestPlatform = platform;
            }
        }
        return nearestPlatform.transform.position;
    }

    void MoveDemon(int direction) {
        float speed = demonEnemy.movementSpeed;
        // Horizontal step per frame: direction 1, speed 3, deltaTime 0.02 and slowdown 1 give 0.06
        // units, and a slowdown of 0 freezes the demon.
        transform.position += new Vector3(direction * speed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer ,0 ,0);
    }

    void MoveDemon(Vector2 direction) {
        float speed = demonEnemy.movementSpeed;
        transform.position += new Vector3(direction.x * speed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer ,direction.y * speed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer ,0);
    }

    void SetFacingDirection(int direction) {
        // Overwrites x scale with the ±1 direction and keeps the gravity orientation in y.
        transform.localScale = new Vector3(direction, transform.localScale.y, 1f);
    }

    void CheckIfOnPlatform() {
        // Counts GravityPlatform colliders on layer 8 that overlap each check point; two at a
        // single point also reach the threshold.
        int detectedGround = 0;
        foreach(Transform check in gravityCheck) {
            RaycastHit2D[] hits = Physics2D.LinecastAll(check.position, check.position, 1 << 8);
            foreach(RaycastHit2D hit in hits) {
                if(hit.collider != null && hit.collider.GetComponent<GravityPlatform>() != null) {
                    detectedGround++;
                }
            }
        }
        if(detectedGround >= 2) {
            myState = MovementState.changingGravity;
        } else {
            CheckIfAbovePlatform();
        }
    }

    void CheckIfAbovePlatform() {
        Vector2 nearestPlatformPos = GetNearestGravityPlatformPosition();
        if(Mathf.Abs(nearestPlatformPos.x - transform.position.x) < 0.1f) {
            // Starts the floor ray one unit past the platform on the demon's side, so
            // AlignWithFloor's cast toward the feet meets it.
            alignmentStartPos = new Vector2(nearestPlatformPos.x, nearestPlatformPos.y + (1f * transform.localScale.y));
            teleportPos = nearestPlatformPos;
            myState = MovementState.teleporting;
        } else {
            return;
        }
    }

    void TeleportDemonToTeleportPos() {
        // Snaps to the target first, then raycasts from alignmentStartPos; only y comes from the
        // floor, and x stays at teleportPos.
        transform.position = teleportPos;
        AlignWithFloor(alignmentStartPos);
    }

    void FinishedRising() {
        demonEnemy.ReturnToWalking();
        demonEnemy.boxCol.enabled = true; 
    }

    void FlipDemonUpsideDown() {
        // Inverts the orientation that MoveDemon, the floor cast and the platform list choice all
        // read from localScale.y.
        transform.localScale = new Vector2(transform.localScale.x, -transform.localScale.y);
        canDodge = true; // Let player use dodge when Demon is upside down
    }

    public void RemovePlatformsOutsideScreen() {
        FindAndClearPlatforms(upPlatforms);
        FindAndClearPlatforms(downPlatforms);
    }

    /// <summary>
    /// Platforms more than 20 units horizontally or 11 units vertically from the main camera are
    /// dropped from the given list and from gravityPlatforms.
    /// </summary>
    void FindAndClearPlatforms(List<GravityPlatform> platforms) {
        List<GravityPlatform> platformsToRemove = new List<GravityPlatform>();
        foreach(GravityPlatform platform in platforms) {
            if(Mathf.Abs(Camera.main.transform.position.x - platform.transform.position.x) > 20) {
                platformsToRemove.Add(platform);
                continue;
            }

            if(Mathf.Abs(Camera.main.transform.position.y - platform.transform.position.y) > 11) {
                platformsToRemove.Add(platform);
                continue;
            }
        }
        // Removal runs in a second loop because changing a List during its own foreach throws.
        foreach(GravityPlatform platform in platformsToRemove) {
            platforms.Remove(platform);
            gravityPlatforms.Remove(platform);
        }
    }
}
