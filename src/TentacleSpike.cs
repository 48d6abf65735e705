/*
 * Moves the end point of one tentacle arm according to a state that the arm manager and boss
 * movement set from outside. In normal state the spike faces away from the player and, once its
 * stab flag is set, runs a two-second wind-up and thrust while flagging the boss as stabbing. In
 * idle state it pins the end point in place, and in projectile state it drifts toward a target at
 * a fixed angle. After a stab or an idle move, LimitMaxReach pulls the end back within the arm's
 * maxReach of its base.
 */
using UnityEngine;

[RequireComponent(typeof(CircleCollider2D))]
public class TentacleSpike : MonoBehaviour
{
    public enum SpikeStates
    {
        normal,
        attack,
        idle,
        projectile
    }

    public TentacleArm parentArm;
    /// <summary>
    /// World position the end point drifts to in projectile state, written by
    /// TentacleMovement.SetupForProjectiles.
    /// </summary>
    public Vector2 targetPosition;

    public bool moving;
    /// <summary>
    /// Set by TentacleArmManager.StabWithNearestSpike and cleared by Stab once the two-second stab
    /// ends.
    /// </summary>
    public bool stab;
    public float attackSpeed;
    public SpikeStates spikeState;


    /// <summary>
    /// The arm's last control point; TentacleArm bends its curve and graphics from it each
    /// LateUpdate, so moving it moves the arm's end.
    /// </summary>
    private Transform spikePoint;
    private TentacleBoss boss;
    private TentacleMovement movement;
    /// <summary>
    /// Rest local position of the end point, restored after a stab and by ResetArmPosition.
    /// </summary>
    private Vector2 spacingPos;
    private float timer;
    private CircleCollider2D spikeCollider;
    private Vector2 lastPos;

    // Awake is called before the first frame update
    // Grabs the parent tentacle arm
    // Grabs the spike position in the x,y worldspace
    // Sets up other workspace variables
    private void Awake()
    {
        boss = GetComponentInParent<TentacleBoss>();
        movement = GetComponentInParent<TentacleMovement>();
        parentArm = GetComponentInParent<TentacleArm>();
        spikePoint = parentArm.point[3];
        spacingPos = spikePoint.localPosition;
        spikeCollider = GetComponent<CircleCollider2D>();
        lastPos = spikePoint.localPosition;
    }

    // Update is called once per frame
    private void Update()
    {
        switch (spikeState) {
            case SpikeStates.normal:
                
                if (stab) {
                    Stab(pl_Movement.instance.transform.position);
                    LimitMaxReach();
                    timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
                }
                else {
                    transform.right = transform.position - pl_Movement.instance.transform.position;
                }

                // Only normal state touches the collider, turning it on just while stabbing; other
                // states leave it as it was.
                spikeCollider.enabled = stab;


                break;
            case SpikeStates.attack:
                break;
            case SpikeStates.idle:
                // The end point is re-pinned each frame, capped to maxReach, and the result is
                // stored for the next frame.
                transform.right = transform.position - (Vector3)lastPos;
                spikePoint.position = lastPos;
                LimitMaxReach();
                lastPos = spikePoint.position;
                break;
            case SpikeStates.projectile:
                transform.right = (Vector3)targetPosition - transform.position;
                // The aimed facing is replaced by a fixed angle for the spikes of arms 0 to 3;
                // e.g. arms[2]'s spike sits at -90 degrees.
                if (this == boss.armManager.arms[0].spike) {
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, -60));
                } else if(this == boss.armManager.arms[1].spike) {
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                } else if (this == boss.armManager.arms[2].spike) {
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
                } else if (this == boss.armManager.arms[3].spike) {
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, -45));
                }
                // The end point drifts toward targetPosition at 2 units per scaled second.
                spikePoint.position = Vector2.MoveTowards(spikePoint.position, targetPosition, Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * 2);
                break;
            default:
                break;
        }
    }


    // Move the end of the arm towards the player and then back and repeat
    // Checks how long the timer has been going to know when to stop
    private void Stab(Vector3 target)
    {
        if (timer < 1f) {
            // A negative maxDistanceDelta makes MoveTowards step away from the target, so the
            // first second draws the end back from the player at 2 units per second as a wind-up.
            Vector2 stabPos = Vector2.MoveTowards(spikePoint.position, target, Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * -2);
            spikePoint.position = stabPos;

            transform.right = transform.position - target;
            
            parentArm.slitherSpeed = 10;
            boss.stabbing = true;
        } else if (timer < 2f) {
            parentArm.slitherSpeed = 1;
            // transform.right was last set to point away from the player, and TentacleArm never
            // rotates its last graphic, so subtracting it thrusts the end toward the player at
            // attackSpeed.
            spikePoint.position -= transform.right * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * attackSpeed;
        } else if (timer >= 2f) {
            spikePoint.localPosition = spacingPos;
            timer = 0;
            stab = false;
            boss.stabbing = false;
        }

        
    }

    // Caps the length that the arm can go without being to long
    private void LimitMaxReach()
    {
        Vector2 parentPos = parentArm.point[0].position;
        float armReach = Vector2.Distance(spikePoint.position, parentPos);

        if (armReach > parentArm.maxReach) {
            // Stepping toward point[0] by the excess lands the end exactly at maxReach: a reach of
            // 10 with maxReach 8 moves it 2 units.
            Vector2 offset = Vector2.MoveTowards(spikePoint.position, parentArm.point[0].position, armReach - parentArm.maxReach);
            spikePoint.position = offset;
        }
    }

    public void ResetArmPosition()
    {
        spikePoint.localPosition = spacingPos;
    }
}
