/*
 * A NelsonProjectile variant that flies straight sideways. Aim sets the direction from the sign of
 * xDirection and mirrors the sprite to match.
 */
using UnityEngine;

public class WarriorForwardProjectile : NelsonProjectile
{

    void Start()
    {
        constantMovement.speed = speed;
    }

    void Update()
    {
        BreakLightning();
    }

    public override void Aim(float xDirection)
    {
        constantMovement.direction = new Vector3(xDirection, 0, 0);
        transform.localScale = new Vector3(xDirection, 1, 1);
    }
}
