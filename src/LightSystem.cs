/*
 * Keeps one global darkness color, chosen from the catacomb flags or the saved brightness setting,
 * which can be toggled to full white. It also recolors the player's light every frame. The static
 * instance is set in Awake so that other scripts can reach it before SetDarkness first runs in
 * Start.
 */
using UnityEngine;

public class LightSystem : MonoBehaviour
{
    public static LightSystem instance;

    public Color overallDarknessColor;
    public Color lightSourceColor;
    public Color playerLightSourceColor;
    public SpriteRenderer playerLightObject;

    public Color[] darknessLevels;
    public bool insideCatacombs;
    public bool catacombsWithNecklace;

    bool lightsOff;


    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        SetDarkness();
    }

    // Update is called once per frame
    void Update()
    {
        if (playerLightObject != null)
        {
            playerLightObject.color = playerLightSourceColor;
        }
    }

    public void SetDarkness()
    {
        if(lightsOff == true)
        {
            return;
        }

        if(insideCatacombs == true)
        {
            // Being inside the catacombs takes priority over the necklace flag, and both fall back
            // to the brightness table.
            overallDarknessColor = GetCatacombsDarkness();
        }
        else if(catacombsWithNecklace == true)
        {
            overallDarknessColor = GetCatacombsLight();
        }
        else
        {
            // brightnessIndex must be a valid index into darknessLevels.
            overallDarknessColor = darknessLevels[SystemSaveSettings.instance.brightnessIndex];
        }
    }

    public Color GetCatacombsDarkness()
    {
        return Color.black;
    }
    public Color GetCatacombsLight()
    {
        Color darkness = darknessLevels[SystemSaveSettings.instance.brightnessIndex];
        // Only the red channel is used. A level of (0.6, 0.4, 0.2) becomes the gray (0.3, 0.3,
        // 0.3), and alpha is kept.
        float adjustedRGB = darkness.r;
        adjustedRGB = adjustedRGB / 2;
        darkness.r = adjustedRGB;
        darkness.g = adjustedRGB;
        darkness.b = adjustedRGB;

        return darkness;
    }

    public void TurnOffLight()
    {
        // Each call flips the state. While lights are off, SetDarkness leaves the white color
        // alone until the next call turns them back on and recomputes it.
        lightsOff = !lightsOff;

        if(lightsOff == true)
        {
            overallDarknessColor = Color.white;
        }
        else
        {
            SetDarkness();
        }
    }
}
