/*
 * Locks a pushable block into a puzzle slot. When a GenericBlockScript resting on ground stays
 * inside this trigger, the block is stopped and made kinematic, its LydianNode letter is stored as
 * currentLetter, and LydianManager checks whether the puzzle is finished. Update then pulls the
 * block onto this slot over about one second.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class EventLockAndDeactivateBlocks : EventBase
{
    private BoxCollider2D myCol;
    public GenericBlockScript myTargetBlock;
    private float timer;
    private float perc;

    public string goalLetter;
    public string currentLetter;
    private void Start()
    {
        myCol = GetComponent<BoxCollider2D>();
        myCol.isTrigger = true;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.GetComponent<GenericBlockScript>() != null)
        {
            if(collision.gameObject.GetComponent<GenericBlockScript>().groundBelow == true)
            {
                myTargetBlock = collision.gameObject.GetComponent<GenericBlockScript>();
                // Disabling the collider before Trigger makes this fire only for the first
                // grounded block.
                myCol.enabled = false;
                Trigger();
            }
        }
    }

    public override void Trigger()
    {
        myTargetBlock.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        myTargetBlock.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
        currentLetter = myTargetBlock.gameObject.GetComponent<LydianNode>().myLetter;
        LydianManager.instance.CheckFinish();
    }

    private void OnDrawGizmos()
    {
        Color c = Color.magenta;
        c.a = 0.4f;
        Gizmos.color = c;
        Vector3 size = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
        Gizmos.DrawCube(transform.position, size);
    }

    void Update()
    {
        if(myTargetBlock != null)
        {
            timer += Time.deltaTime;
            if(timer >= 1f)
            {
                timer = 1f;
            }
            // perc rises from 0 to 1 over one second, and each frame the block moves that fraction
            // of its remaining distance, landing exactly on the slot when perc reaches 1.
            perc = timer/1f;

            if(perc >= 1f)
            {
                // This destroys the GenericBlockScript component, not the block; from the next
                // frame Unity reports myTargetBlock as null, which ends the pull after this
                // frame's final snap.
                Destroy(myTargetBlock);
            }
            myTargetBlock.gameObject.transform.position = Vector2.Lerp(myTargetBlock.gameObject.transform.position, gameObject.transform.position, perc);
        }
    }
}
