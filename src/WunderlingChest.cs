/*
 * Opens a reward chest once per save. Opening shows the open sprite and flies one gem out. It then
 * records the orb, tear and petal rewards in both the save data and the inventory, runs the
 * collectible achievement check, stores the chest id and fires the unfreeze event. On later loads,
 * Start finds the stored id and shows the chest already open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WunderlingChest : MonoBehaviour
{
    private float timer;

    public int chestId;
    public Sprite openedSprite;
    public Vector2[] spawnPos;

    [Header("Rewards")]
    public GameObject[] gemRewards;
    public int[] orbIds;
    public int[] tearIds;
    public int[] petalIds;

    [Header("Audio Files")]
    public AudioFiles openSfx;
    public AudioFiles hitSfx;

    [SerializeField]
    EventBase ZoeUnFreezeEvent;

    void Start()
    {
        // chestId is the only key deciding whether this chest starts opened, so it must be unique
        // among chests.
        if (SaveManager.instance.openedChests.Contains(chestId))
        {
            GetComponent<SpriteRenderer>().sprite = openedSprite;
            GetComponent<Animator>().SetBool("Opened", true);
            enabled = false;
        }
    }

    public void StartOpenWunderlingChest()
    {
        StartCoroutine(OpenWunderlingChest());
    }

    IEnumerator OpenWunderlingChest()
    {
        SoundEffectManager.instance.PlaySound(openSfx, SettingsManager.instance.soundEffectVolume);
        GetComponent<SpriteRenderer>().sprite = openedSprite;
        GetComponent<Animator>().SetBool("Opened", true);

        // Only the first entries of gemRewards and spawnPos are used, and the gem must carry a
        // GemChestReward.
        GameObject one = Instantiate(gemRewards[0], transform.position, Quaternion.identity);


        Vector2 spawnOne = new Vector2(transform.position.x + spawnPos[0].x, transform.position.y + spawnPos[0].y);


        // The timer advances by scaled time, so the gem moves for one scaled second. At slowdown 1
        // it travels at most 4 units, so an offset of (0, 2) is reached after half a second and
        // then held.
        while (timer < 1)
        {
            timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
            one.transform.position = Vector2.MoveTowards(one.transform.position, spawnOne, 4f * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer);
            yield return null;
        }


        // Everything from here on runs only after the flight second ends.
        one.GetComponent<GemChestReward>().flyToPlayer = true;

        
        if (orbIds.Length > 0)
        {
            for (int i = 0; i < orbIds.Length; i++)
            {
                // Each id goes into both collectedOrbs and collectedItems and adds one to both the
                // available and total orb counts in the save and in the inventory.
                SaveManager.instance.collectedOrbs.Add(orbIds[i]);
                SaveManager.instance.collectedItems.Add(orbIds[i]);
                SaveManager.instance.availableOrbsToSpend += 1;
                SaveManager.instance.totalOrbCount += 1;
                InventoryManager.instance.totalOrbCount++;
                InventoryManager.instance.availableOrbsToSpend++;
            }
        }

        if (tearIds.Length > 0)
        {
            for (int i = 0; i < tearIds.Length; i++)
            {
                SaveManager.instance.collectedTears.Add(tearIds[i]);
                SaveManager.instance.collectedItems.Add(tearIds[i]);
                SaveManager.instance.availableTearsToSpend += 1;
                SaveManager.instance.totalTearCount += 1;
                InventoryManager.instance.totalTearCount++;
                InventoryManager.instance.availableTearsToSpend++;
            }
        }

        if (petalIds.Length > 0)
        {
            for (int i = 0; i < petalIds.Length; i++)
            {
                // Petal ids go only into collectedItems; the petal amount is a plain counter kept
                // in both managers.
                InventoryManager.instance.petals++;
                SaveManager.instance.petals++;
                SaveManager.instance.collectedItems.Add(petalIds[i]);
            }
        }
        PauseManager.instance.CollectibleAchievementCheck();
        // The id is saved after all rewards are recorded, and it is what makes Start show the
        // chest opened next time.
        SaveManager.instance.openedChests.Add(chestId);

        ZoeUnFreezeEvent.Trigger();
    }
}
