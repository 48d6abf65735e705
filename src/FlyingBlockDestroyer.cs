/*
 * Tracks a generic block in the slideNoGravity state that is inside this trigger on layer 12, and
 * forgets it if it leaves in that state. DestroyBlock, called from DisBlock when the block
 * vanishes, destroys the tracked block if it hit a wall after flying. Only one block is held, and
 * a later entry replaces the earlier one.
 */
using UnityEngine;

public class FlyingBlockDestroyer : MonoBehaviour
{
    private GenericBlockScript genericBlock;
    
    public void DestroyBlock()
    {
        if (genericBlock != null)
        {
            if (genericBlock.hitWallAfterFlying)
            {
                // The coroutine runs on the block's own component, so it is tied to the block's
                // lifetime rather than this object's.
                genericBlock.StartCoroutine(genericBlock.DestroyBlock(false));
            }
            // Cleared whether or not the block was destroyed.
            genericBlock = null;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 12)
        {
            GameObject col = collision.gameObject;
            if (col.GetComponent<GenericBlockScript>() != null && col.GetComponent<GenericBlockScript>().blockState == GenericBlockScript.BlockStates.slideNoGravity)
            {
                genericBlock = col.GetComponent<GenericBlockScript>();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 12)
        {
            GameObject col = collision.gameObject;
            // The reference is cleared only if the leaving block is still sliding without gravity.
            // It is also cleared when such a block leaves, even if it is not the tracked one.
            if (col.GetComponent<GenericBlockScript>() != null && col.GetComponent<GenericBlockScript>().blockState == GenericBlockScript.BlockStates.slideNoGravity)
            {
                genericBlock = null;
            }
        }
    }
}
