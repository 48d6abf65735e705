using UnityEngine;

/// <summary>
/// This component is responsible for making one body segemnt follow another
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public Transform target;

    /// <summary>
    /// These hold the inspector values so the controller can restore them after changing the live
    /// distances.
    /// </summary>
    [HideInInspector] public float startMinDistance;
    [HideInInspector] public float startMaxDistance;

    public float maxDistance;
    public float minDistance;

    public SpriteRenderer sprRen;

    private int direction;
    private int startOrder;

    /// <summary>
    /// Called when the object is initialized
    /// </summary>
    void Awake()
    {
        // Set initial min and max distances.
        startMinDistance = minDistance;
        startMaxDistance = maxDistance;

        // Get the sprite renderer component.
        sprRen = GetComponentInChildren<SpriteRenderer>();
        startOrder = sprRen.sortingOrder;
    }

    // Hide the object by adjusting its sorting order.
    public void Hide()
    {
        // Hiding drops the sorting order by 20 so the part draws behind the holes.
        sprRen.sortingOrder = startOrder - 20;
    }

    // Show the object by resetting its sorting order.
    public void Show()
    {
        sprRen.sortingOrder = startOrder;
    }

    /// <summary>
    /// Called every frame
    /// </summary>
    void Update()
    {
        // Check if the target is null, and return if so.
        if (target == null)
        {
            return;
        }

        //follow the target
        float distance = Vector2.Distance(transform.position, target.position);
        if (distance > minDistance)
        {
            // Determine the direction to follow.
            if (target.position.x < transform.position.x)
            {
                direction = -1;
            }
            else
            {
                direction = +1;
            }
            // The x scale of minus or plus one makes the part face its target.
            transform.localScale = new Vector3(direction, 1, 1);

            // Move towards the target.
            Vector2 newPos = Vector2.MoveTowards(transform.position, target.position, maxDistance * distance * Time.deltaTime * 50);
            transform.position = new Vector3(newPos.x, newPos.y, transform.position.z);
        }

        // Adjust the position based on the target's movement.
        if (distance > startMinDistance)
        {
            // The hard pull back to the start spacing applies only when the target is another
            // follow part, not the head.
            if (!target.GetComponent<SmoothFollow>())
            {
                return;
            }
            Vector2 newPos = Vector2.MoveTowards(transform.position, target.position, distance - startMinDistance);
            transform.position = new Vector3(newPos.x, newPos.y, transform.position.z);
        }
    }
}
