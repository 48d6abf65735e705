/*
 * Moves a bubble in a straight line from a start point to its parent's position, then deactivates
 * it. EnableProjectile must run first to set both endpoints and the active flag that Update
 * checks.
 */
using UnityEngine;

public class InhalerBubble : MonoBehaviour
{
    public bool active;

    public float moveSpeed;
    
    private Vector2 startPos;
    private Vector2 endPos;
    private float lerpTime;

    private void Start()
    {
        
    }

    private void Update()
    {
        if (!active)
        {
            return;
        }
        Move();
        PopBubble();
    }

    private void Move()
    {
        transform.position = Vector2.Lerp(startPos, endPos, lerpTime);
        // Progress grows by deltaTime times the global slowdown factor times moveSpeed; with
        // moveSpeed 2 and a factor of 1, it reaches 1 in half a second. The endpoint is fixed at
        // enable, so later parent movement isn't followed.
        lerpTime += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * moveSpeed;
    }

    private void PopBubble()
    {
        if (lerpTime >= 1)
        {
            DisableProjectile();
        }
    }

    public void EnableProjectile(Vector2 position)
    {
        transform.position = position;

        active = true;
        lerpTime = 0;

        startPos = transform.position;
        endPos = transform.parent.transform.position;
    }

    public void DisableProjectile()
    {
        active = false;
    }
}
