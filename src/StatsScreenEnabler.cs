/*
 * Keeps one persistent holder for the pacifist-unlock flag: the first instance becomes the static
 * instance and survives scene loads.
 */
using UnityEngine;

public class StatsScreenEnabler : MonoBehaviour
{

    public static StatsScreenEnabler instance = null;

    [HideInInspector]
    public bool pacifistModeUnlockedInThisPlayThrough = false;

    void Awake()
    {
        if (instance == false)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }

        DontDestroyOnLoad(this);
    }
}
