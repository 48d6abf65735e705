using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the gravity platforms of Dungeon4 and Vortex4 (each adds itself in its Awake, so this
/// manager's Awake has to run first) and switches them all on or off for
/// EventToggleGravityPlatforms.
/// </summary>
public class GravityPlatformManager : MonoBehaviour
{
    public static GravityPlatformManager instance;

    public List<GravityPlatform> platforms = new List<GravityPlatform>();

    void Awake()
    {
        instance = this;
    }

    public void EnablePlatforms()
    {
        for (int i = 0; i < platforms.Count; i++)
        {
            platforms[i].Enable();
        }
    }

    public void DisablePlatforms()
    {
        for (int i = 0; i < platforms.Count; i++)
        {
            platforms[i].Disable();
        }
    }
}
