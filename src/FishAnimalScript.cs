/*
 * A fish that roams among random points of its water area using three states. findTarget picks a
 * point and switches to towardTarget. LateUpdate moves toward the point until within 2 units, then
 * drifts at half speed for 1–3.2 s in slowSwim before a new point is chosen. Update keeps the
 * sprite facing the target. myWater needs at least one position.
 */
using UnityEngine;

public class FishAnimalScript : AnimalBaseScript
{
    public enum FishStates
    {
        findTarget, slowSwim, towardTarget
    }

    public WaterArea myWater;

    public Transform target;

    private float movementSpeed;
    private float distance;
    private float slowSwimDelay;
    private float timer;
    private Vector2 myTargetPos;

    private SpriteRenderer sprRen;
    private Animator anim;

    /// <summary>
    /// Defaults to findTarget, the first enum value, so the fish picks a target on its first
    /// Update.
    /// </summary>
    private FishStates fishState;

    void Start()
    {
        anim = GetComponent<Animator>();
        // Each fish gets a fixed speed of 0.5–1.3 units per second.
        movementSpeed = Random.Range(0.5f, 1.3f);
        sprRen = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        switch (fishState)
        {
            case FishStates.findTarget:
                {
                    // The integer Range excludes its maximum, so every index of waterPositions can
                    // be chosen.
                    int rnd = Random.Range(0, myWater.waterPositions.Length);
                    target = myWater.waterPositions[rnd];
                    anim.SetBool("SwimFast", true);
                    fishState = FishStates.towardTarget;
                }
                break;
            case FishStates.slowSwim:
                {
                    timer += Time.deltaTime;
                    if (timer > slowSwimDelay)
                    {
                        fishState = FishStates.findTarget;
                    }
                }
                break;
        }

        if (target != null)
        {
            // In local space, a negative x means the target is to the left, so the sprite is
            // flipped.
            myTargetPos = transform.InverseTransformPoint(target.position);
            if (myTargetPos.x < 0)
            {
                sprRen.flipX = true;
            }
            else
            {
                sprRen.flipX = false;
            }
        }
    }

    private void LateUpdate()
    {
        switch (fishState)
        {
            case FishStates.towardTarget:
                {
                    // Runs in the same frame Update chose the target, because Update comes before
                    // LateUpdate.
                    distance = Vector2.Distance(transform.position, target.position);
                    if (distance < 2.0f)
                    {
                        target = null;
                        // The float overload gives a delay anywhere from 1 to 3.2 seconds.
                        slowSwimDelay = Random.Range(1, 3.2f);
                        timer = 0;
                        anim.SetBool("SwimFast", false);
                        fishState = FishStates.slowSwim;
                    }
                    else
                    {
                        transform.position = Vector2.MoveTowards(transform.position, target.position, movementSpeed * Time.deltaTime);
                    }
                }
                break;
            case FishStates.slowSwim:
                {
                    // With target cleared, Update no longer changes flipX, so the fish drifts in
                    // the direction it faced when it arrived.
                    if (sprRen.flipX == false)
                    {
                        transform.position += transform.right * (movementSpeed / 2) * Time.deltaTime;
                    }
                    else
                    {
                        transform.position -= transform.right * (movementSpeed / 2) * Time.deltaTime;
                    }
                }
                break;
        }
    }

}
