/*
 * Chest that can only be opened after every gem in listOfGems is recorded as destroyed in the save
 * data. Gems report through RegisterDestroyedGems, which stores the id and recounts, turning off
 * one chest light and one wall light per destroyed gem and setting readyToOpen when the count
 * matches the list. Once the chest is ready, Update shows the interact object within two units and
 * starts Spawn when the player interacts. Spawn raises three reward gems, releases them toward the
 * player, credits the configured orb, tear and petal ids, and records chestId as opened. On later
 * loads that record makes Start show the opened sprite, turn every light off and disable the
 * component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GemChestScript : MonoBehaviour, IAttackable
{
    private InputManager inputMng;
    public GameObject interactObject;
    private float distance;
    private float timer;
    public int chestId;

    public bool readyToOpen;
    public bool opened;
    public Sprite openedSprite;
    public int smashedGems;

    public Vector2[] spawnPos;

    [Tooltip("Fill this list with Gems in dungeon.")]
    public List<GemScript> listOfGems = new List<GemScript>();
    public List<GameObject> listOfChestLights = new List<GameObject>();
    public List<GameObject> listOfWallLights = new List<GameObject>();

    [Header("Rewards")]
    public GameObject[] gemRewards;

    public int[] orbIds;
    public int[] tearIds;
    public int[] petalIds;

    [Header("Audio Files")]
    public AudioFiles openSfx;
    public AudioFiles hitSfx;


    private void Start()
    {
        inputMng = InputManager.instance;

        // The interact object stays hidden until the chest is ready and the player is close.
        interactObject.SetActive(false);

        //check if the chest is already open we shut the whole thing down
        if (SaveManager.instance.openedChests.Contains(chestId))
        {
            //turn the gem chest off
            GetComponent<SpriteRenderer>().sprite = openedSprite;
            for(int i = 0; i < listOfChestLights.Count; i++)
            {
                listOfChestLights[i].SetActive(false);
            }
            for (int i = 0; i < listOfWallLights.Count; i++)
            {
                listOfWallLights[i].SetActive(false);
            }
            // Disabling the component stops Update, so an already opened chest offers no
            // interaction.
            enabled = false;
        }
        else
        {
            CheckChestState();
        }
    }

    public void Attacked()
    {
        SoundEffectManager.instance.PlaySound(hitSfx, SettingsManager.instance.soundEffectVolume);
    }

    private void CheckChestState()
    {
        // The count restarts from zero on each call, so recounting after a repeated report gives
        // the same result instead of accumulating.
        smashedGems = 0;

        for (int i = 0; i < listOfGems.Count; i++)
        {

            if (SaveManager.instance.destroyedGems.Contains(listOfGems[i].gemId))
            {
                smashedGems++;
            }
        }

        // Lights are switched off by position, not by which gem was smashed. For example, with two
        // gems destroyed, entries 0 and 1 go dark whichever two gems they were.
        for (int i = 0; i < smashedGems; i++)
        {
            //turn off the chest light here
            listOfChestLights[i].SetActive(false);
        }
        for (int i = 0; i < smashedGems; i++)
        {
            //turn off the wall light here
            listOfWallLights[i].SetActive(false);
        }

        Debug.Log("Smashed gems " + smashedGems);


        // Equality with the list size means every listed gem is destroyed. An empty list makes the
        // chest ready at once, since 0 equals 0.
        if (listOfGems.Count == smashedGems)
        {
            //turn on sprite interact
            readyToOpen = true;
        }
    }

    public void RegisterDestroyedGems(int id, GemScript gem)
    {
        // The Contains check keeps each id once in the save list. The recount still runs for a
        // repeated id.
        if (!SaveManager.instance.destroyedGems.Contains(id))
        {
            SaveManager.instance.destroyedGems.Add(id);
        }

        CheckChestState();
    }

    private void Update()
    {
        //and when its ready
        if (readyToOpen)
        {
            // Distance is only measured once the chest is ready.
            distance = Vector2.Distance(transform.position, pl_Movement.instance.gameObject.transform.position);

            if (distance < 2f && !opened)
            {
                //turn the interact object on
                interactObject.SetActive(true);
                //interact with chest then...start coroutine and fly to player
                if (inputMng.TryToInteract() && !opened)
                {
                    StartCoroutine(Spawn());
                    opened = true;
                }
            }
            else
            {
                // After opening, the first branch fails because opened is true, so the interact
                // object is hidden here.
                interactObject.SetActive(false);
            }
        }
    }

    IEnumerator Spawn()
    {
        SoundEffectManager.instance.PlaySound(openSfx, SettingsManager.instance.soundEffectVolume);
        //turn chest spr to open
        GetComponent<SpriteRenderer>().sprite = openedSprite;

        //spawn gems in a loop with a delay before they fly straight up...then to player once unit flag to fly becomes true...
        GameObject gemOne = Instantiate(gemRewards[0], transform.position, Quaternion.identity);
        GameObject gemTwo = Instantiate(gemRewards[1], transform.position, Quaternion.identity);
        GameObject gemThree = Instantiate(gemRewards[2], transform.position, Quaternion.identity);

        // Each spawnPos entry is an offset from the chest. For example, a chest at (10, 5) with
        // offset (-1, 2) gives a target of (9, 7).
        Vector2 gemOneSpawn = new Vector2(transform.position.x + spawnPos[0].x, transform.position.y + spawnPos[0].y);
        Vector2 gemTwoSpawn = new Vector2(transform.position.x + spawnPos[1].x, transform.position.y + spawnPos[1].y);
        Vector2 gemThreeSpawn = new Vector2(transform.position.x + spawnPos[2].x, transform.position.y + spawnPos[2].y);

        // The rise lasts one second of slowdown-scaled time, and each gem moves at most 4 units
        // per scaled second. An offset farther than about 4 units is therefore not reached before
        // the gems are released.
        while (timer < 1f)
        {
            timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

            gemOne.transform.position = Vector2.MoveTowards(gemOne.transform.position, gemOneSpawn, 4f * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer);
            gemTwo.transform.position = Vector2.MoveTowards(gemTwo.transform.position, gemTwoSpawn, 4f * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer);
            gemThree.transform.position = Vector2.MoveTowards(gemThree.transform.position, gemThreeSpawn, 4f * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer);
            yield return null;
        }

        // The gems are released one after another, 0.1 seconds apart.
        gemOne.GetComponent<GemChestReward>().flyToPlayer = true;
        yield return new WaitForSeconds(0.1f);

        gemTwo.GetComponent<GemChestReward>().flyToPlayer = true;
        yield return new WaitForSeconds(0.1f);

        gemThree.GetComponent<GemChestReward>().flyToPlayer = true;

        // Each orb id is added to both the orb list and the item list. It also increments the
        // spendable and total counts in both the save and the inventory, so the two stay in step.
        if (orbIds.Length > 0)
        {
            for (int i = 0; i < orbIds.Length; i++)
            {
                SaveManager.instance.collectedOrbs.Add(orbIds[i]);
                SaveManager.instance.collectedItems.Add(orbIds[i]);
                SaveManager.instance.availableOrbsToSpend++;
                SaveManager.instance.totalOrbCount++;
                InventoryManager.instance.totalOrbCount++;
                InventoryManager.instance.availableOrbsToSpend++;
            }
        }

        if (tearIds.Length > 0)
        {
            for (int j = 0; j < tearIds.Length; j++)
            {
                SaveManager.instance.collectedTears.Add(tearIds[j]);
                SaveManager.instance.collectedItems.Add(tearIds[j]);
                SaveManager.instance.availableTearsToSpend++;
                SaveManager.instance.totalTearCount++;
                InventoryManager.instance.totalTearCount++;
                InventoryManager.instance.availableTearsToSpend++;
            }
        }

        // Petals are only counted; their ids go into the collected item list but into no
        // petal-specific list.
        if(petalIds.Length > 0)
        {
            for (int k = 0; k < petalIds.Length; k++)
            {
                InventoryManager.instance.petals++;
                SaveManager.instance.petals++;
                SaveManager.instance.collectedItems.Add(petalIds[k]);
            }
        }


        PauseManager.instance.CollectibleAchievementCheck();

        // The chest is recorded as opened only after all the credits above; Start checks this list
        // on later loads.
        SaveManager.instance.openedChests.Add(chestId);
    }


    private void OnDrawGizmos()
    {
        // In the editor, a red unit cube is drawn at every spawn offset, including any beyond the
        // three that Spawn uses.
        if (spawnPos.Length > 0)
        {
            for (int i = 0; i < spawnPos.Length; i++)
            {
                Vector3 pos = new Vector3(transform.position.x + spawnPos[i].x,
                    transform.position.y + spawnPos[i].y, 0f);
                Gizmos.color = Color.red;
                Gizmos.DrawCube(pos, Vector2.one);
            }
        }
    }
}
