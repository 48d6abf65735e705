/*
 * Recolours the protector boss by swapping both of its animator controllers for one colour's pair
 * and spawns that colour's pillar protector. It then disables the boss's attacks, movement and
 * body hitbox.
 */
using UnityEngine;

public class EventChangeProtectorColor : EventBase
{
    public ProtectorBoss protector;
    public PillarProtectors pillarProtectors;

    public bool red;
    public bool blue;
    public bool green;
    public bool brown;

    public override void Trigger()
    {
        // Only the first set flag in the order red, blue, green, brown is used, so with red and
        // green both set, red wins. With none set, no swap or spawn happens, but the disabling
        // below still runs.
        if (red)
        {
            protector.movementManager.spriteAnimator.runtimeAnimatorController = protector.redSpriteAnim;
            protector.anim.runtimeAnimatorController = protector.redAnim;
            pillarProtectors.SpawnProtector(pillarProtectors.redProtector);
        }
        else if (blue)
        {
            protector.movementManager.spriteAnimator.runtimeAnimatorController = protector.blueSpriteAnim;
            protector.anim.runtimeAnimatorController = protector.blueAnim;
            pillarProtectors.SpawnProtector(pillarProtectors.blueProtector);
        }
        else if (green)
        {
            protector.movementManager.spriteAnimator.runtimeAnimatorController = protector.greenSpriteAnim;
            protector.anim.runtimeAnimatorController = protector.greenAnim;
            pillarProtectors.SpawnProtector(pillarProtectors.greenProtector);
        }
        else if (brown)
        {
            protector.movementManager.spriteAnimator.runtimeAnimatorController = protector.brownSpriteAnim;
            protector.anim.runtimeAnimatorController = protector.brownAnim;
            pillarProtectors.SpawnProtector(pillarProtectors.brownProtector);
        }

        protector.RemoveAttackControl();
        protector.DisableMovement();
        protector.bodyHitbox.SetActive(false);
        // Clears any pending special triggers so they do not fire on the new controller.
        protector.anim.ResetTrigger("SpecialSpawn");
        protector.anim.ResetTrigger("SpecialEnd");

        NextInLine();
    }
}
