/*
 * Drives the player's bubble counter when this trigger touches colliders on layer 4, unless the
 * magic-circle underwater ability is active. On Start it registers itself with pl_Health. Enter
 * resets the underwater timer and sets the bubble count. Stay passes true to
 * ChangeStateOnWaterBreathing on every physics step of contact. Exit passes false and empties the
 * bar.
 */
using UnityEngine;

public class WaterBreathTrigger : MonoBehaviour
{
    private pl_Health plHealth;
    private InventoryManager invMang;
    private Transform plTransform;

    // Start is called before the first frame update
    void Start()
    {
        plHealth = pl_Health.instance;
        invMang = InventoryManager.instance;
        plTransform = plHealth.gameObject.transform;
        plHealth.myBreathingWaterTrigger = this;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 4)
        {
            // GetBubbles
            if (!pl_MagicCircle.instance.underWaterAbilityActive)
            {
                plHealth.underWaterTimer = 0;
                // An underwater item value of 1 raises the bubbles from 3 to 6; the bar is then
                // redrawn with the new count.
                if (invMang.underwaterItem == 1)
                {
                    plHealth.visibleBubbles = 6;
                }
                else
                {
                    plHealth.visibleBubbles = 3;
                }
                plHealth.BubbleProgressBar(plHealth.visibleBubbles);
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 4)
        {
            // BubbleCountdown
            if (!pl_MagicCircle.instance.underWaterAbilityActive)
            {
                plHealth.ChangeStateOnWaterBreathing(true);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 4)
        {
            // Remove
            plHealth.ChangeStateOnWaterBreathing(false);
            plHealth.BubbleProgressBar(0);
        }
    }
}
