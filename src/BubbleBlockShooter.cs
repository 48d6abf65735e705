/*
 * While the object is on screen, it removes the player's current block or bubble, according to its
 * shooter type, and plays a matching animation. The animation is limited to once every 1.5
 * seconds.
 */
using UnityEngine;

public class BubbleBlockShooter : MonoBehaviour
{
    public ShooterTypes shooterType;
    private pl_AttackMagic plMagic;
    private Animator anim;
    Vector2 myScreenPos;
    public enum ShooterTypes { bubble, block}

    float delay;
    void Start()
    {
       plMagic = pl_AttackMagic.instance;
        anim = this.GetComponent<Animator>();
    }

    void Update()
    {
        // The delay counts down even while off screen. A negative value allows the next animation
        // trigger.
        delay -= Time.deltaTime;

        myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
        float screenWidth = Screen.width ;
        float screenHeight = Screen.height ;
        // The strict comparisons leave out points exactly on the screen border.
        if (myScreenPos.x > 0 && myScreenPos.x < screenWidth)
        {
            if (myScreenPos.y > 0 && myScreenPos.y < screenHeight)
            {
                switch (shooterType)
                {
                    case ShooterTypes.block:
                        {
                            if (plMagic.spawnedBlock != null)
                            {
                                // The coroutine is started by name on the block's own script, and
                                // this repeats on every frame that spawnedBlock is still set.
                                plMagic.spawnedBlock.GetComponent<GenericBlockScript>().StartCoroutine("DestroyBlock", false);
                                if(delay < 0)
                                {
                                    anim.SetTrigger("Block");
                                    // The animation is limited here, but the destroy call above is
                                    // not.
                                    delay = 1.5f;
                                }
                            }
                        }
                        break;
                    case ShooterTypes.bubble:
                        {

                            if (plMagic.spawnedBubble != null)
                            {
                                // The bubble is removed only while skillBubbleThree is zero.
                                if(InventoryManager.instance.skillBubbleThree == 0 )
                                {
                                    plMagic.spawnedBubble.GetComponent<BubbleScript>().StartCoroutine("DestroyBubble");
                                    if (delay < 0)
                                    {
                                        anim.SetTrigger("Bubble");
                                        delay = 1.5f;
                                    }
                                }

                            }
                        }
                        break;
                }
            }
        }
    }
}
