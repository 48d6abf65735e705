/*
 * Shows or hides the assigned SpriteRenderer to match enable, then advances the chain.
 */
using UnityEngine;

public class EventToggleSprite : EventBase 
{
    [SerializeField] private bool enable;
    [SerializeField] private SpriteRenderer spriteRenderer;
    public override void Trigger()
    {
        spriteRenderer.enabled = enable;
        NextInLine();
    }
}
