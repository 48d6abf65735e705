/*
 * Runs one boss room. On Start it hides the boss, and if the saved list of defeated bosses already
 * holds this bossId it removes the doors and room trigger and disables itself. TriggerStartBoss
 * shuts the doors unless that is left to a separate CloseDoors call, then shows the boss, records
 * the player's health and shows the boss name. BossDefeated reopens the doors and adds the id to
 * the save list. CheckAchievement compares current health with the recorded value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossManager : MonoBehaviour
{
    public enum BossManagerStates { awaitingTrigger, spawnBoss, bossDefeated};

    #region Instance
    public static BossManager instance;
    #endregion
    public int bossId;

    public BossDoorScript[] bossDoors;
    public GameObject roomTrigger;
    public GameObject bossObject;
    public Transform spawnBossItemPos;
    public BossManagerStates bossMngState;
    private string bossNameId;
    /// <summary>
    /// Health when the fight starts; CheckAchievement grants the reward only if health is still the
    /// same.
    /// </summary>
    public int playerHealthAtStart;

    [Space]
    public Vector2 assistPlStart;
    public Vector2 assistCamStart;

    /// <summary>
    /// When true, TriggerStartBoss does not close the doors, and CloseDoors must be called on its
    /// own.
    /// </summary>
    [SerializeField] private bool seperateCloseDoorEvent;
    /// <summary>
    /// Makes the reward check count once; it is set after the first call whatever the result.
    /// </summary>
    protected bool checkedAchivement;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        bossObject.SetActive(false);
        SetBossName();
        // An id of -10 skips the defeated check, so the room always starts as unbeaten.
        if(bossId != -10)
        {
            CheckAtStart();
        }
    }

    protected void CheckAtStart()
    {
        bool alreadyDefeated = false;
        if(SaveManager.instance.bossesDefeated.Count > 0)
        {
            for (int i = 0; i < SaveManager.instance.bossesDefeated.Count; i++)
            {
                if (bossId == SaveManager.instance.bossesDefeated[i])
                {
                    alreadyDefeated = true;
                }
            }
        }
        if(alreadyDefeated)
        {
            for (int i = 0; i < bossDoors.Length; i++)
            {
                bossDoors[i].gameObject.SetActive(false);
            }
            if(roomTrigger != null)
            {
                roomTrigger.SetActive(false);
            }
            // Disabling the component stops its Unity callbacks; its public methods can still be
            // called.
            this.enabled = false;
        }
    }

    public void TriggerStartBoss()
    {
        if (!seperateCloseDoorEvent)
        {
            CloseDoors();
        }
        bossObject.SetActive(true);
        playerHealthAtStart = pl_Health.instance.healthValue;
        EnterAreaScript.instance.SetUpBossText(bossNameId);
    }

    public void CloseDoors()
    {
        for (int i = 0; i < bossDoors.Length; i++)
        {
            Debug.Log("Closing Door " + i);
            StartCoroutine(bossDoors[i].CloseDoor());
        }
    }

    public void OpenDoors()
    {
        for (int i = 0; i < bossDoors.Length; i++)
        {
            StartCoroutine(bossDoors[i].OpenDoor());
        }
    }

    public void BossDefeated()
    {
        for (int i = 0; i < bossDoors.Length; i++)
        {
            StartCoroutine(bossDoors[i].OpenDoor());
        }

        // The Contains check keeps each id in the save list only once.
        if(SaveManager.instance.bossesDefeated.Contains(bossId))
        {

        }
        else
        {
            SaveManager.instance.bossesDefeated.Add(bossId);

        }
        
        this.enabled = false;
    }

    public void CheckAchievement()
    {
        if (playerHealthAtStart == pl_Health.instance.healthValue && !checkedAchivement)
        {
            PlatformScript.instance.RewardAchievement("NotBeingHitBoss");
        }
        checkedAchivement = true;
    }

    private IEnumerator StartMusic()
    {
        yield return new WaitForSeconds(120f);
        MusicManager.instance.StartBackgroundMusic();
    }

    /// <summary>
    /// Ids 1 to 6 map to text keys for EnterAreaScript; any other id leaves bossNameId null.
    /// </summary>
    protected void SetBossName()
    {
        if (bossId == 1)
        {
            bossNameId = "BossName_Dungeon1";
        }
        if (bossId == 2)
        {
            bossNameId = "BossName_Dungeon2";
        }
        if (bossId == 3)
        {
            bossNameId = "BossName_Dungeon3";
        }
        if (bossId == 4)
        {
            bossNameId = "BossName_Dungeon4";
        }
        if (bossId == 5)
        {
            bossNameId = "BossName_Protector";
        }
        if (bossId == 6)
        {
            bossNameId = "BossName_Vicar";
        }
    }
}
