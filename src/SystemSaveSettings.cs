/*
 * Keeps the game-wide settings and achievement progress in a persistent singleton. The values are
 * copied field by field to and from the serializable SettingsData record. InternalSave fills a
 * record from the live fields and InternalLoad writes a record back into them. Storage itself is
 * handled through PlatformScript, which Awake asks to load settings. Any new setting must be added
 * to both classes and to both copy methods, or it will not survive a save and load.
 */
using System.IO;
using UnityEngine;
using System;

/// <summary>
/// Plain serializable record of the persisted values. Some names differ from SystemSaveSettings
/// (soundValue for soundEffectIndex, languageInt for languageIndex), so the copy methods are the
/// only mapping between the two.
/// </summary>
[Serializable]
public class SettingsData
{
    public int languageInt;

    /// <summary>
    /// Filled from soundEffectIndex, musicIndex and ambienceIndex.
    /// </summary>
    public int soundValue;
    public int musicValue;
    public int ambienceValue;

    public int resolutionIndex;
    public int fullscreenIndex;
    public int vSyncIndex;

    public int dialogBeepValue;

    public int vibrationValue;

    public int noHudIndex;

    public int magicIndicatorIndex;
    public int abilityToggle;
    public int monoAudio;
    public int removeBackground;

    public int assistModeRespawn;

    public int pacifistModeUnlocked;

    public int pacifistPopupShown;

    public int firstTimeFinishedGame;

    public int assistItemOnMap;

    public int latestSaveFileIndex;

    public int brightnessIndex;

    public int firstEverStart;
    public int firstLanguageStart;


    /// <summary>
    /// Achievement progress is stored alongside the settings in the same record.
    /// </summary>
    public int killedChainKnight;
    public int killedSerpent;
    public int killedStoneface;
    public int killedTentacle;
    public int hundredPercentageAllAreas;
    public int allOrbUpgrades;
    public int finishedPacifist;
    public int finishedGame;
    public int knightEvent;
    public int tenOrbsPetalsTears;
    public int dieInValleyWater;
    public int reuniteFatherSon;
    public int bridgeSneak;
    public int allPetalsTears;
    public int bossAttackAbility;
    public int notBeingHitBoss;
    public int dropBlockOnEnemy;
    public int catacombsAllLit;
    public int transformAllWarps;
    public int noMagicUpgrade;
    public int fullAttackAbility;
    public int defeatAllGuardians;
    public int finishChapterOne;
    public int finishChapterTwo;
    public int finishChapterThree;
    public int ghostFallThreeTimes;
   

}


/// <summary>
/// Persistent singleton whose public fields are the live setting values; they reach the stored
/// record only through InternalSave.
/// </summary>
public class SystemSaveSettings : MonoBehaviour
{
    public static SystemSaveSettings instance;
    
    /// <summary>
    /// Set to 1 in Start and neither saved nor loaded by the copy methods.
    /// </summary>
    public int firstStart;

    public int firstEverStart;
    public int firstLanguageStart;

    public int saveFileIndex;
    public int latestSaveFileIndex;
    public int languageIndex;

    /// <summary>
    /// These defaults of 10 hold only until InternalLoad overwrites them.
    /// </summary>
    public int soundEffectIndex = 10;
    public int musicIndex = 10;
    public int ambienceIndex = 10;

    public int resolutionIndex;
    public int fullscreenIndex;
    public int vSyncIndex;

    public int dialogBeepIndex = 10;
    public int vibrationIndex = 10;

    public int magicIndicatorIndex;
    public int noHudIndex;
    public int abilityToggle;
    public int monoAudio;
    public int removeBackground;

    public int assistModeRespawn;
    public int assistItemOnMap;

    public int brightnessIndex;

    [Space]
    public int pacifistModeUnlocked;
    public int firstTimeFinishedGame;

    public int pacifistPopupShown;

    [Header("Achievements")]
    public int killedChainKnight;
    public int killedSerpent;
    public int killedStoneface;
    public int killedTentacle;
    public int hundredPercentageAllAreas;
    public int allOrbUpgrades;
    public int finishedPacifist;
    public int finishedGame;
    public int knightEvent;
    public int tenOrbsPetalsTears;
    public int dieInValleyWater;
    public int reuniteFatherSon;
    public int bridgeSneak;

    public int bossAttackAbility;
    public int notBeingHitBoss;
    public int dropBlockOnEnemy;
    public int catacombsAllLit;

    public int transformAllWarps;

    public int fullAttackAbility;
    public int defeatAllGuardians;

    public int finishChapterOne;
    public int finishChapterTwo;
    public int finishChapterThree;

    public int ghostFallThreeTimes;




/// <summary>
/// The object detaches from any parent first, because DontDestroyOnLoad applies only to root
/// objects. The first instance survives scene loads and later copies destroy themselves. The
/// settings load request still runs on a duplicate's Awake, because Destroy takes effect only after
/// the current frame.
/// </summary>
private void Awake()
    {

        if (transform.parent != null)
        {
            transform.parent = null;
        }

        if (instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
        else if (instance != this)
         {
            Destroy(this.gameObject);
         }

        if (PlatformScript.instance != null)  PlatformScript.instance.LoadSettings();
    }

    private void Start()
    {
        firstStart = 1;
    }
   

    /// <summary>
    /// Copies each live field into data; no storage is written here.
    /// </summary>
    public void InternalSave(SettingsData data, MemoryStream ms)
    {
        data.languageInt = languageIndex;

        data.soundValue = soundEffectIndex;
        data.musicValue = musicIndex;
        data.ambienceValue = ambienceIndex;

        data.resolutionIndex = resolutionIndex;
        data.fullscreenIndex = fullscreenIndex;
        data.vSyncIndex = vSyncIndex;

        data.dialogBeepValue = dialogBeepIndex;

        data.vibrationValue = vibrationIndex;

        data.noHudIndex = noHudIndex;

        data.abilityToggle = abilityToggle;
        data.magicIndicatorIndex = magicIndicatorIndex;
        data.monoAudio = monoAudio;

        data.removeBackground = removeBackground;

        data.pacifistModeUnlocked = pacifistModeUnlocked;

        data.pacifistPopupShown = pacifistPopupShown;

        data.assistModeRespawn = assistModeRespawn;

        data.firstTimeFinishedGame = firstTimeFinishedGame;

        data.assistItemOnMap = assistItemOnMap;

        data.latestSaveFileIndex = latestSaveFileIndex;

        data.brightnessIndex = brightnessIndex;

        data.firstEverStart = firstEverStart;
        data.firstLanguageStart = firstLanguageStart;

        data.killedChainKnight = killedChainKnight;
        data.killedSerpent = killedSerpent;
        data.killedStoneface = killedStoneface;
        data.killedTentacle = killedTentacle;
        data.hundredPercentageAllAreas = hundredPercentageAllAreas;
        data.allOrbUpgrades = allOrbUpgrades;
        data.finishedPacifist = finishedPacifist;
        data.finishedGame = finishedGame;
        data.knightEvent = knightEvent;
        data.tenOrbsPetalsTears = tenOrbsPetalsTears;
        data.dieInValleyWater = dieInValleyWater;
        data.reuniteFatherSon = reuniteFatherSon;
        data.bridgeSneak = bridgeSneak;

        data.bossAttackAbility = bossAttackAbility;
        data.notBeingHitBoss = notBeingHitBoss;
        data.dropBlockOnEnemy = dropBlockOnEnemy;
        data.catacombsAllLit = catacombsAllLit;

        data.transformAllWarps = transformAllWarps;

        data.fullAttackAbility = fullAttackAbility;
        data.defeatAllGuardians = defeatAllGuardians;

        data.finishChapterOne = finishChapterOne;
        data.finishChapterTwo = finishChapterTwo;
        data.finishChapterThree = finishChapterThree;

        data.ghostFallThreeTimes = ghostFallThreeTimes;
    }

    /// <summary>
    /// Inverse of InternalSave: it assigns each field from data with no range checks, so stored
    /// indexes are applied exactly as they were saved.
    /// </summary>
    public void InternalLoad(SettingsData data)
    {
        languageIndex = data.languageInt;

        soundEffectIndex = data.soundValue;
        musicIndex = data.musicValue;
        ambienceIndex = data.ambienceValue;

        resolutionIndex = data.resolutionIndex;
        fullscreenIndex = data.fullscreenIndex;
        vSyncIndex = data.vSyncIndex;

        dialogBeepIndex = data.dialogBeepValue;

        vibrationIndex = data.vibrationValue;

        noHudIndex = data.noHudIndex;

        magicIndicatorIndex = data.magicIndicatorIndex;
        abilityToggle = data.abilityToggle;
        monoAudio = data.monoAudio;

        removeBackground = data.removeBackground;

        pacifistModeUnlocked = data.pacifistModeUnlocked;

        pacifistPopupShown = data.pacifistPopupShown;

        assistModeRespawn = data.assistModeRespawn;

        firstTimeFinishedGame = data.firstTimeFinishedGame;
        assistItemOnMap = data.assistItemOnMap;

        latestSaveFileIndex = data.latestSaveFileIndex;

        brightnessIndex = data.brightnessIndex;

        firstEverStart = data.firstEverStart;
        firstLanguageStart = data.firstLanguageStart;

        killedChainKnight = data.killedChainKnight;
        killedSerpent = data.killedSerpent;
        killedStoneface = data.killedStoneface;
        killedTentacle = data.killedTentacle;
        hundredPercentageAllAreas = data.hundredPercentageAllAreas;
        allOrbUpgrades = data.allOrbUpgrades;
        finishedPacifist = data.finishedPacifist;
        finishedGame = data.finishedGame;
        knightEvent = data.knightEvent;
        tenOrbsPetalsTears = data.tenOrbsPetalsTears;
        dieInValleyWater = data.dieInValleyWater;
        reuniteFatherSon = data.reuniteFatherSon;
        bridgeSneak = data.bridgeSneak;

        bossAttackAbility = data.bossAttackAbility;
        notBeingHitBoss = data.notBeingHitBoss;
        dropBlockOnEnemy = data.dropBlockOnEnemy;
        catacombsAllLit = data.catacombsAllLit;

        transformAllWarps = data.transformAllWarps;

        fullAttackAbility = data.fullAttackAbility;
        defeatAllGuardians = data.defeatAllGuardians;

        finishChapterOne = data.finishChapterOne;
        finishChapterTwo = data.finishChapterTwo;
        finishChapterThree = data.finishChapterThree;

        ghostFallThreeTimes = data.ghostFallThreeTimes;
    }
}
