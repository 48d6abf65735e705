/*
 * Holds the game's saved progress and player state in one scene-persistent SaveManager component,
 * and copies that state to and from DaldaliaData, the [Serializable] record that is written to
 * disk. Save and Load hand off to PlatformScript.instance. InternalSave fills a DaldaliaData from
 * the manager's fields, and InternalLoad copies one back, so the two methods and DaldaliaData's
 * fields must be kept in step by hand. The last used slot number is stored on its own in
 * saveSlotInfo.dat by SaveSlot and read back by LoadSaveSlot, and reading goes through
 * SaveSlotBinder. ResetCurrentSave puts the saved state back to new-game values. Many fields, such
 * as the assist-mode group and the transition targets, never pass through DaldaliaData, so they
 * last only for the running session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A plain record with no logic, shaped for BinaryFormatter. Several names differ from
/// SaveManager's matching fields (deathcount, gameplayTime, gameFinishedTime, letter), so each
/// field is copied by name in both directions. The formatter records these field names, so renaming
/// a field here changes the stored format even if SaveManager's field keeps its name.
/// </summary>
[Serializable]
public class DaldaliaData
{
	/// <summary>
	/// InternalSave and InternalLoad never touch this field. It carries the slot number only in the
	/// object that SaveSlot writes to saveSlotInfo.dat.
	/// </summary>
	public int saveSlotUsed = 0;
    //Progress Variables
    public List<int> visibleMapPieces;
    public List<int> areasVisited;
    public List<int> outlineAreas;
    
    public List<int> savedPuzzleVariables;
    public List<int> savedEventVariables;

    public List<int> collectedItems;

    public List<int> collectedOrbs;
    public List<int> collectedTears;

    public List<int> bossesDefeated;

    public List<int> warpableCheckpoints;
    public List<int> catacombsLights;

    //Player Variables
    public int checkpointPathIndex;
    public int underwaterItem;
    public int dungeonThreeState;
    public int maxHealth;
    public int brokenRose;
    public int deathcount;
    public int currentMarkerIndex;
    public int defeatedCentralFortressWarpBoss;
    public int staffUpgrade;
    public int staff;
    public int playerDirection;
    public int placedSkillPoint;
    public int book;
    public int pacifistComplete;

    //Item Collection
    public List<int> destroyedGems;
    public List<int> openedChests;
    public List<int> burnedVines;
    public List<int> fortressWallsOpened;
    public List<int> checkpointActivationPath;

    public float gameplayTime;
    public float gameFinishedTime;

    public float cameraStartX = 0.0f;
    public float cameraStartY = 0.0f;
    public float playerStartX = 0.0f;
    public float playerStartY = 0.0f;
    public float parallaxX = 0.0f;
    public float parallaxY = 0.0f;
    public float secondParallaxY = 0.0f;
    public float secondParallaxX = 0.0f;
    public float thirdParallaxX = 0.0f;
    public float thirdParallaxY = 0.0f;
    public float fourthParallaxX = 0.0f;
    public float fourthParallaxY = 0.0f;
    public float dTwoWaterHeight = 0.0f;
    public float fifthParallaxX = 0.0f;
    public float fifthParallaxY = 0.0f;
    public float dTwoLogHeight1 = 0.0f;
    public float dTwoLogHeight2 = 0.0f;
    public float dTwoLogHeight3 = 0.0f;
    public float dTwoLogHeight4 = 0.0f;
    public float dTwoLogHeight5 = 0.0f;
    public float dTwoLogHeight6 = 0.0f;
    public float dTwoLogHeight7 = 0.0f;
    public float dTwoLogHeight8 = 0.0f;

    public string cp_area;

    public int keys;
    public int petals;
    public int rose;
    public int map;
    public int ring;
    public int feather;
    public int pendant;
    public int breatheUndewater;
    public int totalOrbCount;
    public int availableOrbsToSpend;
    public int totalTearCount;
    public int availableTearsToSpend;

    public int bookOfZoe;
    public int catacombsKey;
    /// <summary>
    /// Carries SaveManager.lantern: InternalSave writes lantern here and InternalLoad reads it back
    /// into lantern. It is unrelated to realLetter.
    /// </summary>
    public int letter;
    public int musicBox;
    public int medallion;
    public int necklace;
    public int goldNugget;
    public int goldBell;
    public int slowdown;
    public int realLetter;

    //skill tree
    public int skillBubbleOne;
    public int skillBubbleTwo;
    public int skillBubbleThree;
    public int skillBubbleFour;
    public int skillBlockOne; 
    public int skillBlockTwo;
    public int skillBlockThree;
    public int skillBlockFour;
    public int skillLightningOne;
    public int skillLightningTwo;
    public int skillLightningThree;
    public int skillLightningFour;
    //boss rewards
    public int bossOne;
    public int bossTwo;
    public int bossThree;
    public int bossFour;
    //boss elements
    public int bossItemIconOne;
    public int bossItemIconTwo;
    public int bossItemIconThree;
    public int bossItemIconFour;
    //magic
    public int blockMagic;
    public int bubbleMagic;
    public int lightningMagic;
    //Bell
    public int bellPlacement;
    //Gardener Petals
    public int gardenerPetals;
    public int litCheckpointId;
    public int pacifistModeEnabled;
}

/// <summary>
/// Singleton component that gameplay code reads and writes between saves. Only the subset of fields
/// mirrored in DaldaliaData survives a save and load; every other field keeps whatever value the
/// live component has.
/// </summary>
public class SaveManager : MonoBehaviour {
	/// <summary>
	/// Set by the first SaveManager to run Awake. Later copies destroy themselves, so this keeps
	/// pointing at the surviving object across scene loads.
	/// </summary>
	public static SaveManager instance;

	public int saveSlotUsed;

    //Progress Variables
    [Space]
    public List<int> visibleMapPieces = new List<int>();
	public List<int> areasVisited = new List<int>();

    public List<int> savedPuzzleVariables = new List<int>();
    public List<int> savedEventVariables = new List<int>();

    public List<int> collectedItems = new List<int>();
    public List<int> emptyList = new List<int>();
    public List<int> collectedOrbs = new List<int>();
    public List<int> collectedTears = new List<int>();
    public List<int> bossesDefeated = new List<int>();
    public List<int> warpableCheckpoints = new List<int>();
    public List<int> catacombsLights = new List<int>();

    /// <summary>
    /// Not copied by InternalSave or InternalLoad, so it holds only for the current session.
    /// </summary>
    public string assistSceneBeforeTransition = string.Empty;

    //Player Variables
    public int comingFromMenu;
    public int checkpointPathIndex;
    public int playerDirection = default;
    public int maxHealth = 3;
    /// <summary>
    /// InternalLoad does not set this field, so after a load it keeps its previous value, while
    /// maxHealth is restored from the file.
    /// </summary>
    public int currentHealth;
    public int deathCount;
    public int currentMarkerIndex;
    public int pacifistModeEnabled;

    //Item Collection
    public List<int> destroyedGems = new List<int>();
	public List<int> openedChests = new List<int>();
    public List<int> burnedVines = new List<int>();
    public List<int> fortressWallsOpened = new List<int>();
    /// <summary>
    /// Neither saved nor cleared by ResetCurrentSave, unlike checkpointActivationPath below it.
    /// </summary>
    public List<int> checkpointActivationGoal = new List<int>();
    public List<int> checkpointActivationPath = new List<int>();

    [Space]
    public float gameplayTimer;
    [Space]
    public float gameFinishedTimer;

    public float cameraStartX = 0.0f;
	public float cameraStartY = 0.0f;
	public float playerStartX = 0.0f;
	public float playerStartY = 0.0f;
	public float parallaxX = 0.0f;
	public float parallaxY = 0.0f;
    public float secondParallaxY = 0.0f;
    public float secondParallaxX = 0.0f;
    public float thirdParallaxX = 0.0f;
    public float thirdParallaxY = 0.0f;
    public float fourthParallaxX = 0.0f;
    public float fourthParallaxY = 0.0f;
    public float fifthParallaxX = 0.0f;
    public float fifthParallaxY = 0.0f;

    public string cp_area;
	/// <summary>
	/// The transition targets from nextArea through nextAreaIndex are session-only. Neither copy
	/// method touches them, and ResetCurrentSave clears only nextArea.
	/// </summary>
	public string nextArea;
    public string warpArea;
    public float tCamStartX = 0.0f;
	public float tCamStartY = 0.0f;
	public float tPlStartX = 0.0f;
	public float tPlStartY = 0.0f;
	public int nextAreaIndex;
	public int litCheckpointId;

	public int keys;
	public int petals;
	public int map;
	public int ring;
	public int feather;
	public int pendant;

    public int totalOrbCount;
    public int availableOrbsToSpend;

    public int totalTearCount;
    public int availableTearsToSpend;

    public int bookOfZoe;
    public int catacombsKey;
    /// <summary>
    /// Stored under DaldaliaData.letter, not under a field of the same name.
    /// </summary>
    public int lantern;
    public int musicBox;
    public int medallion;
    public int necklace;
    public int goldNugget;
    public int goldBell;
    public int slowdown;
    public int realLetter;
    public int underwaterItem;
    public int brokenRose;
    public int staffUpgrade;
    public int staff;
    public int book;
    public int pacifistComplete;
    public int rose;

    //boss rewards
    [Space]
    public int bossOne;
    public int bossTwo;
    public int bossThree;
    public int bossFour;
    //boss elements
    public int bossItemIconOne;
    public int bossItemIconTwo;
    public int bossItemIconThree;
    public int bossItemIconFour;
    //picked tree
    [Space]
    public int selectedMagic;
    public int blockMagic;
    public int bubbleMagic;
    public int lightningMagic;
    //skill tree
    public int skillBubbleOne;
    public int skillBubbleTwo;
    public int skillBubbleThree;
    public int skillBubbleFour;
    public int skillBlockOne;
    public int skillBlockTwo;
    public int skillBlockThree;
    public int skillBlockFour;
    public int skillLightningOne;
    public int skillLightningTwo;
    public int skillLightningThree;
    public int skillLightningFour;
    public int placedSkillPoint;

    [Space]
    public float dTwoWaterHeight = 0.0f;
    public float dTwoLogHeight1 = 0.0f;
    public float dTwoLogHeight2 = 0.0f;
    public float dTwoLogHeight3 = 0.0f;
    public float dTwoLogHeight4 = 0.0f;
    public float dTwoLogHeight5 = 0.0f;
    public float dTwoLogHeight6 = 0.0f;
    public float dTwoLogHeight7 = 0.0f;
    public float dTwoLogHeight8 = 0.0f;
    public int bellPlacement;
    public int gardenerPetals;

    //First Kyrkan State Variables
    public float domkyrkanTimer;
    //Dungeon 3 States
    public int dungeonThreeState;

    public int defeatedCentralFortressWarpBoss;

    //Stored Warp Player Positions
    public Vector3 centralFortressCamPos;
    public Vector2 centralFortressPlayerPos;
    public Vector2 parOne;
    public Vector2 parTwo;
    public Vector2 parThree;
    public Vector2 parFour;
    public Vector2 parFive;

    /// <summary>
    /// None of the assist-mode fields pass through InternalSave, InternalLoad or ResetCurrentSave,
    /// so they keep their values across both a load and a reset.
    /// </summary>
    [Header("Assist Mode Variables")]
    public float assistCameraStartX = 0.0f;
    public float assistCameraStartY = 0.0f;
    public float assistPlayerStartX = 0.0f;
    public float assistPlayerStartY = 0.0f;
    public float assistParallaxX = 0.0f;
    public float assistParallaxY = 0.0f;
    public float assistSecondParallaxY = 0.0f;
    public float assistSecondParallaxX = 0.0f;
    public float assistThirdParallaxX = 0.0f;
    public float assistThirdParallaxY = 0.0f;
    public float assistFourthParallaxX = 0.0f;
    public float assistFourthParallaxY = 0.0f;
    public float assistFifthParallaxX = 0.0f;
    public float assistFifthParallaxY = 0.0f;
    public int assistGravity;
    public int assistDirection;
    public bool assistClimbing;
    public string assistArea;
    public bool assistBubble;
    public bool assistBlock;
    public Vector2 assistBubblePosition;
    public Vector2 assistBlockPosition;
    public int latestPushDirection;
    public bool assistBlockWaterUpgrade;
    public bool assistSpawnInAir;

	void Awake()
	{
		// DontDestroyOnLoad applies only to root GameObjects, so the object is detached from its
		// parent first. A duplicate is detached as well before it is destroyed.
		transform.parent = null;

		// The first manager to wake becomes the instance and survives scene loads. A manager that
		// comes in with a later scene is destroyed, so its inspector values never replace the live
		// state. Destroy is deferred until the end of the frame, so the duplicate's other scripts
		// may still run during this frame.
		if (instance == null)
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Adds nothing of its own; what is written, and where, is decided by PlatformScript.
	/// </summary>
	public void Save()
	{
        PlatformScript.instance.Save();
	}

    /// <summary>
    /// Assigns each persisted field into data; the ms argument is not read here. Lists are assigned
    /// by reference, so data shares the manager's list objects, and any change to them after this
    /// call but before data is serialized ends up in the output. A field added to both classes must
    /// also be added here, in InternalLoad and in ResetCurrentSave, or it is silently dropped or
    /// left stale.
    /// </summary>
    public void InternalSave(DaldaliaData data, MemoryStream ms)
    {
        data.visibleMapPieces = visibleMapPieces;
        data.areasVisited = areasVisited;
        data.savedPuzzleVariables = savedPuzzleVariables;
        data.savedEventVariables = savedEventVariables;
        data.collectedItems = collectedItems;
        data.collectedOrbs = collectedOrbs;
        data.collectedTears = collectedTears;
        data.bossesDefeated = bossesDefeated;
        data.catacombsLights = catacombsLights;
        data.burnedVines = burnedVines;
        data.fortressWallsOpened = fortressWallsOpened;
        data.cameraStartX = cameraStartX;
        data.cameraStartY = cameraStartY;
        data.playerStartX = playerStartX;
        data.playerStartY = playerStartY;
        data.parallaxX = parallaxX;
        data.parallaxY = parallaxY;
        data.secondParallaxY = secondParallaxY;
        data.secondParallaxX = secondParallaxX;
        data.thirdParallaxX = thirdParallaxX;
        data.thirdParallaxY = thirdParallaxY;
        data.fourthParallaxX = fourthParallaxX;
        data.fourthParallaxY = fourthParallaxY;
        data.fifthParallaxX = fifthParallaxX;
        data.fifthParallaxY = fifthParallaxY;
        data.cp_area = cp_area;
        // Names differ across the two classes here and for deathCount, so a search by one name
        // misses the other side.
        data.gameplayTime = gameplayTimer;
        data.gameFinishedTime = gameFinishedTimer;
        data.litCheckpointId = litCheckpointId;
        data.blockMagic = blockMagic;
        data.bubbleMagic = bubbleMagic;
        data.lightningMagic = lightningMagic;
        data.skillBlockOne = skillBlockOne;
        data.skillBlockTwo = skillBlockTwo;
        data.skillBlockThree = skillBlockThree;
        data.skillBlockFour = skillBlockFour;
        data.skillBubbleOne = skillBubbleOne;
        data.skillBubbleTwo = skillBubbleTwo;
        data.skillBubbleThree = skillBubbleThree;
        data.skillBubbleFour = skillBubbleFour;
        data.skillLightningOne = skillLightningOne;
        data.skillLightningTwo = skillLightningTwo;
        data.skillLightningThree = skillLightningThree;
        data.skillLightningFour = skillLightningFour;
        data.maxHealth = maxHealth;
        data.deathcount = deathCount;
        data.currentMarkerIndex = currentMarkerIndex;
        data.placedSkillPoint = placedSkillPoint;
        data.map = map;
        data.keys = keys;
        data.petals = petals;
        data.ring = ring;
        data.feather = feather;
        data.pendant = pendant;
        data.bookOfZoe = bookOfZoe;
        data.book = book;
        data.catacombsKey = catacombsKey;
        // lantern is stored in the letter field; InternalLoad reverses this mapping on its line
        // for lantern.
        data.letter = lantern;
        data.musicBox = musicBox;
        data.goldNugget = goldNugget;
        data.medallion = medallion;
        data.necklace = necklace;
        data.goldBell = goldBell;
        data.slowdown = slowdown;
        data.realLetter = realLetter;
        data.brokenRose = brokenRose;
        data.rose = rose;
        data.pacifistModeEnabled = pacifistModeEnabled;
        data.pacifistComplete = pacifistComplete;
        data.staffUpgrade = staffUpgrade;
        data.staff = staff;
        data.playerDirection = playerDirection;
        data.underwaterItem = underwaterItem;
        data.dTwoWaterHeight = dTwoWaterHeight;
        data.dTwoLogHeight1 = dTwoLogHeight1;
        data.dTwoLogHeight2 = dTwoLogHeight2;
        data.dTwoLogHeight3 = dTwoLogHeight3;
        data.dTwoLogHeight4 = dTwoLogHeight4;
        data.dTwoLogHeight5 = dTwoLogHeight5;
        data.dTwoLogHeight6 = dTwoLogHeight6;
        data.dTwoLogHeight7 = dTwoLogHeight7;
        data.dTwoLogHeight8 = dTwoLogHeight8;
        data.bellPlacement = bellPlacement;
        data.gardenerPetals = gardenerPetals;
        data.dungeonThreeState = dungeonThreeState;
        data.defeatedCentralFortressWarpBoss = defeatedCentralFortressWarpBoss;
        data.bossOne = bossOne;
        data.bossTwo = bossTwo;
        data.bossThree = bossThree;
        data.bossFour = bossFour;
        data.bossItemIconOne = bossItemIconOne;
        data.bossItemIconTwo = bossItemIconTwo;
        data.bossItemIconThree = bossItemIconThree;
        data.bossItemIconFour = bossItemIconFour;
        data.totalOrbCount = totalOrbCount;
        data.availableOrbsToSpend = availableOrbsToSpend;
        data.totalTearCount = totalTearCount;
        data.availableTearsToSpend = availableTearsToSpend;
        data.warpableCheckpoints = warpableCheckpoints;
        data.openedChests = openedChests;
        data.destroyedGems = destroyedGems;
        data.checkpointActivationPath = checkpointActivationPath;
    }

    public void Load()
	{
        PlatformScript.instance.Load();
    }

    /// <summary>
    /// Replaces the manager's lists with the list objects in data instead of copying their
    /// contents, so afterwards the manager and data share them. A list that is null in data becomes
    /// null here. ResetCurrentSave null-checks only checkpointActivationPath, so every other list
    /// must be non-null by the time it runs. Loaded numbers are taken as stored, with no range
    /// checks.
    /// </summary>
    public void InternalLoad(DaldaliaData data)
	{
        visibleMapPieces = data.visibleMapPieces;
        areasVisited = data.areasVisited;
        savedPuzzleVariables = data.savedPuzzleVariables;
        savedEventVariables = data.savedEventVariables;
        collectedItems = data.collectedItems;
        collectedOrbs = data.collectedOrbs;
        collectedTears = data.collectedTears;
        bossesDefeated = data.bossesDefeated;
        catacombsLights = data.catacombsLights;
        burnedVines = data.burnedVines;
        fortressWallsOpened = data.fortressWallsOpened;
        cp_area = data.cp_area;
        playerStartX = data.playerStartX;
        playerStartY = data.playerStartY;
        cameraStartX = data.cameraStartX;
        cameraStartY = data.cameraStartY;
        parallaxX = data.parallaxX;
        parallaxY = data.parallaxY;
        secondParallaxY = data.secondParallaxY;
        secondParallaxX = data.secondParallaxX;
        thirdParallaxX = data.thirdParallaxX;
        thirdParallaxY = data.thirdParallaxY;
        fourthParallaxX = data.fourthParallaxX;
        fourthParallaxY = data.fourthParallaxY;
        fifthParallaxX = data.fifthParallaxX;
        fifthParallaxY = data.fifthParallaxY;
        litCheckpointId = data.litCheckpointId;
        gameplayTimer = data.gameplayTime;
        gameFinishedTimer = data.gameFinishedTime;
        bookOfZoe = data.bookOfZoe;
        book = data.book;
        catacombsKey = data.catacombsKey;
        // Reverses the save mapping: DaldaliaData.letter holds the lantern value.
        lantern = data.letter;
        musicBox = data.musicBox;
        goldNugget = data.goldNugget;
        medallion = data.medallion;
        necklace = data.necklace;
        goldBell = data.goldBell;
        slowdown = data.slowdown;
        realLetter = data.realLetter;
        brokenRose = data.brokenRose;
        rose = data.rose;
        pacifistModeEnabled = data.pacifistModeEnabled;
        pacifistComplete = data.pacifistComplete;
        staffUpgrade = data.staffUpgrade;
        staff = data.staff;
        playerDirection = data.playerDirection;
        underwaterItem = data.underwaterItem;
        blockMagic = data.blockMagic;
        bubbleMagic = data.bubbleMagic;
        lightningMagic = data.lightningMagic;
        // maxHealth comes straight from the file. A stored 0 stays 0, and the initializer value of
        // 3 is not applied.
        maxHealth = data.maxHealth;
        deathCount = data.deathcount;
        currentMarkerIndex = data.currentMarkerIndex;
        placedSkillPoint = data.placedSkillPoint;
        bossOne = data.bossOne;
        bossTwo = data.bossTwo;
        bossThree = data.bossThree;
        bossFour = data.bossFour;
        bossItemIconOne = data.bossItemIconOne;
        bossItemIconTwo = data.bossItemIconTwo;
        bossItemIconThree = data.bossItemIconThree;
        bossItemIconFour = data.bossItemIconFour;
        skillBlockOne = data.skillBlockOne;
        skillBlockTwo = data.skillBlockTwo;
        skillBlockThree = data.skillBlockThree;
        skillBlockFour = data.skillBlockFour;
        skillBubbleOne = data.skillBubbleOne;
        skillBubbleTwo = data.skillBubbleTwo;
        skillBubbleThree = data.skillBubbleThree;
        skillBubbleFour = data.skillBubbleFour;
        skillLightningOne = data.skillLightningOne;
        skillLightningTwo = data.skillLightningTwo;
        skillLightningThree = data.skillLightningThree;
        skillLightningFour = data.skillLightningFour;
        dTwoWaterHeight = data.dTwoWaterHeight;
        dTwoLogHeight1 = data.dTwoLogHeight1;
        dTwoLogHeight2 = data.dTwoLogHeight2;
        dTwoLogHeight3 = data.dTwoLogHeight3;
        dTwoLogHeight4 = data.dTwoLogHeight4;
        dTwoLogHeight5 = data.dTwoLogHeight5;
        dTwoLogHeight6 = data.dTwoLogHeight6;
        dTwoLogHeight7 = data.dTwoLogHeight7;
        dTwoLogHeight8 = data.dTwoLogHeight8;
        bellPlacement = data.bellPlacement;
        gardenerPetals = data.gardenerPetals;
        dungeonThreeState = data.dungeonThreeState;
        defeatedCentralFortressWarpBoss = data.defeatedCentralFortressWarpBoss;
        keys = data.keys;
        petals = data.petals;
        map = data.map;
        ring = data.ring;
        feather = data.feather;
        pendant = data.pendant;
        totalOrbCount = data.totalOrbCount;
        availableOrbsToSpend = data.availableOrbsToSpend;
        totalTearCount = data.totalTearCount;
        availableTearsToSpend = data.availableTearsToSpend;
        warpableCheckpoints = data.warpableCheckpoints;
        openedChests = data.openedChests;
        destroyedGems = data.destroyedGems;
        checkpointActivationPath = data.checkpointActivationPath;
    }

    /// <summary>
    /// Writes only the last used slot number, in a DaldaliaData whose other fields keep their
    /// defaults. File.Create overwrites any earlier file. The stream is not closed if Serialize
    /// throws.
    /// </summary>
    public void SaveSlot()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/saveSlotInfo.dat");
        DaldaliaData data = new DaldaliaData();
        data.saveSlotUsed = saveSlotUsed;
        bf.Serialize(file, data);
        file.Close();
    }

    /// <summary>
    /// With no file, saveSlotUsed keeps its current value, which is 0 on a new component unless set
    /// in the inspector. A file holding a type that SaveSlotBinder rejects throws
    /// SerializationException out of this method before saveSlotUsed is assigned.
    /// </summary>
    void LoadSaveSlot()
    {
        if (File.Exists(Application.persistentDataPath + "/saveSlotInfo.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder has to be set before Deserialize, because every type name found in the
            // stream is resolved through it.
            bf.Binder = new SaveSlotBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/saveSlotInfo.dat", FileMode.Open);
            // The binder also accepts SettingsData and List<int>, so a root object of either of
            // those types gets past the binder but fails this cast with InvalidCastException.
            DaldaliaData data = (DaldaliaData)bf.Deserialize(file);
            file.Close();

            saveSlotUsed = data.saveSlotUsed;
        }
    }

    /// <summary>
    /// Restricts what the save slot files and Settings.dat may deserialize to DaldaliaData,
    /// SettingsData and List&lt;int&gt;. Any other type name throws SerializationException, so a new
    /// field of another type (a string list, for example) would make every slot file unreadable
    /// until it is allowed here.
    /// </summary>
    internal sealed class SaveSlotBinder : SerializationBinder
    {
        /// <summary>
        /// Called once for each type name in the stream. The return value decides which class the
        /// formatter creates for that name.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Only the type name is compared, not assemblyName, so a DaldaliaData recorded under a
            // different assembly name still binds to the current class.
            if (typeName == typeof(DaldaliaData).FullName)
            {
                return typeof(DaldaliaData);
            }
            if (typeName == typeof(SettingsData).FullName)
            {
                return typeof(SettingsData);
            }
            // A generic List<int> name embeds its element type's assembly, so it is matched by
            // resolving the full name and comparing the resulting types. With throwOnError set to
            // false, an unresolvable name gives null, which is not List<int> and falls through to
            // the exception.
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type == typeof(List<int>))
            {
                return type;
            }
            // Reached for any other type, for example List<string>, and also when GetType returned
            // null.
            throw new SerializationException("Unexpected type in save slot file: " + typeName);
        }
    }

    /// <summary>
    /// Resets persisted state to new-game values in place. Lists are cleared rather than replaced,
    /// so a DaldaliaData still holding these list objects after InternalSave sees them emptied too.
    /// saveSlotUsed, currentHealth, selectedMagic and the assist and warp fields are left
    /// unchanged; of the transition targets only nextArea is reset.
    /// </summary>
    public void ResetCurrentSave()
    {
		visibleMapPieces.Clear();
        areasVisited.Clear();
        savedPuzzleVariables.Clear();
        savedEventVariables.Clear();
        collectedItems.Clear();
        collectedOrbs.Clear();
        collectedTears.Clear();
        bossesDefeated.Clear();
        collectedTears.Clear();
        warpableCheckpoints.Clear();
        destroyedGems.Clear();
		openedChests.Clear();
        catacombsLights.Clear();
        burnedVines.Clear();
        fortressWallsOpened.Clear();

		cameraStartX = 0.0f;
        cameraStartY = 0.0f;
        playerStartX = 0.0f;
        playerStartY = 0.0f;
        cp_area = string.Empty;
        nextArea = string.Empty;
        parallaxX = 0.0f;
        parallaxY = 0.0f;
        secondParallaxY = 0.0f;
        secondParallaxX = 0.0f;
        thirdParallaxX = 0.0f;
        thirdParallaxY = 0.0f;
        fourthParallaxX = 0.0f;
        fourthParallaxY = 0.0f;
        fifthParallaxX = 0.0f;
        fifthParallaxY = 0.0f;
        litCheckpointId = 0;

        blockMagic = 0;
        bubbleMagic = 0;
        lightningMagic = 0;
        // Matches the field initializer, so a reset game starts with the same health as a new
        // component.
        maxHealth = 3;
        deathCount = 0;
        currentMarkerIndex = 0;
        placedSkillPoint = 0;

        gameplayTimer = 0.0f;
        // Set to 9999999 while gameplayTimer restarts at 0. A new component starts with both at 0,
        // so a reset and a fresh instance differ here.
        gameFinishedTimer = 9999999f;
        keys = 0;
        petals = 0;
        map = 0;
        ring = 0;
        feather = 0;
        pendant = 0;
        bookOfZoe = 0;
        book = 0;
        catacombsKey = 0;
        lantern = 0;
        musicBox = 0;
        goldNugget = 0;
        medallion = 0;
        necklace = 0;
        goldBell = 0;
        slowdown = 0;
        realLetter = 0;
        brokenRose = 0;
        rose = 0;
        pacifistModeEnabled = 0;
        pacifistComplete = 0;
        staffUpgrade = 0;
        staff = 0;
        // Set to 1 here, while the field initializer `default` gives a new component 0.
        playerDirection = 1;
        underwaterItem = 0;

        dTwoWaterHeight = 0.0f;
        dTwoLogHeight1 = 0.0f;
        dTwoLogHeight2 = 0.0f;
        dTwoLogHeight3 = 0.0f;
        dTwoLogHeight4 = 0.0f;
        dTwoLogHeight5 = 0.0f;
        dTwoLogHeight6 = 0.0f;
        dTwoLogHeight7 = 0.0f;
        dTwoLogHeight8 = 0.0f;
        bellPlacement = 0;

        gardenerPetals = 0;
        dungeonThreeState = 0;
        defeatedCentralFortressWarpBoss = 0;
        //bossRewards
        bossOne = 0;
        bossTwo = 0;
        bossThree = 0;
        bossFour = 0;
        bossItemIconOne = 0;
        bossItemIconTwo = 0;
        bossItemIconThree = 0;
        bossItemIconFour = 0;

        totalOrbCount = 0;
        availableOrbsToSpend = 0;
        totalTearCount = 0;
        availableTearsToSpend = 0;

        skillBlockOne = 0;
        skillBlockTwo = 0;
        skillBlockThree = 0;
        skillBlockFour = 0;
        skillBubbleOne = 0;
        skillBubbleTwo = 0;
        skillBubbleThree = 0;
        skillBubbleFour = 0;
        skillLightningOne = 0;
        skillLightningTwo = 0;
        skillLightningThree = 0;
        skillLightningFour = 0;

        // Only this list is null-checked before Clear; every Clear above assumes InternalLoad left
        // its list non-null.
        if(checkpointActivationPath != null)
        {
            checkpointActivationPath.Clear();
        }
    }
}
