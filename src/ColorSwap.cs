using UnityEngine;

/// <summary>
/// Palette swap on the player's sprite. pl_AttackMagic sets newColors to the palette of the
/// selected magic (grey with none), and pl_MagicCircle and EventSetZoeColor set newHoodieColor to
/// the purple, green or blue hoodie. The chosen palettes are handed to the sprite's material every
/// frame; its palette-swap shader reads them under the names of these fields.
/// </summary>
public class ColorSwap : MonoBehaviour
{
    public Color[] newColors;
    public Color[] greyColor;
    public Color[] blockColor;
    public Color[] bubbleColor;
    public Color[] lightningColor;

    [Space]
    public Color[] newHoodieColor;
    public Color[] blueHoodieColor;
    public Color[] greenHoodieColor;
    public Color[] purpleHoodieColor;

    Material mat;

    void Start()
    {
        mat = GetComponent<SpriteRenderer>().material;
    }

    void LateUpdate()
    {
        mat.SetColorArray("newColors", newColors);
        mat.SetColorArray("newHoodieColor", newHoodieColor);
    }
}
