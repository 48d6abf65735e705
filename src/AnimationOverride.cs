/*
 * Pickup trigger: Start wraps the player's animator in an override controller, and when a layer-11
 * object enters, the SwingStaff clip is replaced with the first array clip and the pickup
 * deactivates.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class AnimationOverride : MonoBehaviour
{
    public AnimationClip[] zoeOrangeAnimationClip;
    Animator anim;
    AnimatorOverrideController animOverrideCtrl;
    // Start is called before the first frame update
    void Start()
    {
        anim = pl_Movement.instance.gameObject.GetComponent<Animator>();
        animOverrideCtrl = new AnimatorOverrideController(anim.runtimeAnimatorController);
        anim.runtimeAnimatorController = animOverrideCtrl;

        GetComponent<BoxCollider2D>().isTrigger = true;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 11)
        {
            // Throws if the array is empty.
            animOverrideCtrl["SwingStaff"] = zoeOrangeAnimationClip[0];
            gameObject.SetActive(false);
        }
    }
}
