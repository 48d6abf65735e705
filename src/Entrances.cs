/*
 * Serializable data for one scene entrance: camera, player and five parallax start positions, a
 * start direction index, an autosave flag and a label.
 */
using UnityEngine;

[System.Serializable]
public class Entrances
{
    public bool saveGameWhenEntering;

    public Vector2 cameraPosition;
    public Vector2 playerPosition;

    public Vector2 parallaxPosition;
    public Vector2 secondParallaxPosition;
    public Vector2 thirdParallaxPosition;
    public Vector2 fourthParallaxPosition;
    public Vector2 fifthParallaxPosition;

    public int startDirection;
    public string description;
}
