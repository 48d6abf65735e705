/*
 * Shows or hides the player's sprite as one event step. The SpriteRenderer's enabled flag always
 * follows enable, optional materials with matching alpha back it up, and the player light can
 * follow too.
 */
using UnityEngine;

public class EventHidePlayerSprite : EventBase
{
    [SerializeField] bool enable;
    [SerializeField] bool toggleGlow;
    [Header("Use these if sprite doesn't get hidden/shown")]
    [SerializeField] Material normalPlayerMaterial;
    [SerializeField] Material removeSpriteMaterial;

    public override void Trigger()
    {
        if(enable == true)
        {
            // With no material assigned, the material and alpha stay as they are and only the
            // renderer flag below changes; with one, alpha is forced to 1 so the sprite is fully
            // opaque.
            if(normalPlayerMaterial != null)
            {
            pl_States.instance.gameObject.GetComponent<SpriteRenderer>().material = normalPlayerMaterial;
            Color c = pl_States.instance.gameObject.GetComponent<SpriteRenderer>().color;
            pl_States.instance.gameObject.GetComponent<SpriteRenderer>().color = new Color(c.r, c.g, c.b, 1f);
            }
        Debug.Log("Show player sprite");
        }
        else
        {
            // Alpha 0 pairs with removeSpriteMaterial so the sprite is fully transparent.
            if(removeSpriteMaterial != null)
            {
            pl_States.instance.gameObject.GetComponent<SpriteRenderer>().material = removeSpriteMaterial;
            Color c = pl_States.instance.gameObject.GetComponent<SpriteRenderer>().color;
            pl_States.instance.gameObject.GetComponent<SpriteRenderer>().color = new Color(c.r, c.g, c.b, 0f);
            }
            Debug.Log("Remove player sprite");
        }

        // When toggleGlow is set, the player light is switched on or off together with the sprite.
        if(toggleGlow)
        {
        LightSystem.instance.playerLightObject.enabled = enable;
        }
        pl_States.instance.gameObject.GetComponent<SpriteRenderer>().enabled = enable;
        NextInLine();
    }
}
