using UnityEngine;

/// <summary>
/// Cloud tile on the LadderTopPlayerCheck layer: the player (or the ghost duplicate) stands on it,
/// and down plus jump drops through it. ChangeLayer moves it to layer 9 (LadderTopLayer), the
/// pass-through layer that LadderTopLayerChange also uses, for half a second, long enough to fall
/// clear of it.
/// </summary>
public class CloudTiles : MonoBehaviour
{
    int standLayer;

    public void ChangeLayer()
    {
        // Callers only find the tile through its stand layer, so this never stores layer 9.
        standLayer = gameObject.layer;
        gameObject.layer = 9;
        Invoke("ResetLayer", 0.5f);
    }

    void ResetLayer()
    {
        gameObject.layer = standLayer;
    }
}
