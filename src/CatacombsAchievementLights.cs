/*
 * Counts lit CatacombsLight objects every frame, starting half a second after Start, and rewards
 * the CatacombsAllLit achievement once all of them are lit; allLit then stops further counting.
 */
using UnityEngine;

public class CatacombsAchievementLights : MonoBehaviour
{
    public CatacombsLight[] lightsInArea;
    public int litLights = 0;
    public bool allLit = false;
    bool startLooking = false;
    // Start is called before the first frame update
    void Start()
    {
        Invoke("DelayStart", 0.5f);

    }
    void DelayStart()
    {
        lightsInArea = FindObjectsOfType<CatacombsLight>();
        startLooking = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (!allLit && startLooking)
        {
            litLights = 0;
            for (int i = 0; i < lightsInArea.Length; i++)
            {
                if (lightsInArea[i].currentlyLit)
                {
                    litLights += 1;
                }
            }

            // If no lights were found, zero equals zero and the reward is given on the first
            // check.
            if (litLights == lightsInArea.Length)
            {
                PlatformScript.instance.RewardAchievement("CatacombsAllLit");
                allLit = true;
            }
        }
    }
}
