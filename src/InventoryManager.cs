/*
 * Keeps the player's progress counters (orbs, tears, magic levels, items, boss items and skills)
 * as public ints on one object reached through a static instance. Start copies most of them once
 * from the matching fields of SaveManager.instance, and later changes on either side are not
 * copied by this class. Play time works the other way. Update advances the counter on SaveManager
 * and copies it back here every frame, so the saved value is the one that counts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rewired;

public class InventoryManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, which Unity runs for every object in the loaded scene before any Start,
	/// so other scripts can use it from their own Start. If two of these exist, the one that woke
	/// last is kept.
	/// </summary>
	public static InventoryManager instance;

	/// <summary>
	/// Overwritten from the save every frame, so assigning it directly has no lasting effect;
	/// change SaveManager.instance.gameplayTimer instead.
	/// </summary>
	public float gameplayTimer;

	public int totalOrbCount;

	public int availableOrbsToSpend;

	public int totalTearCount;

	public int availableTearsToSpend;

	public bool deactivateTimer;


	[Header("Staff & Magics")]
	public int blockMagic;

	public int bubbleMagic;

	public int lightningMagic;

	[Header("Items")]
	public int invMap;

	public int keys;

	public int petals;

	public int rose;

	public int ring;

	/// <summary>
	/// This and ghostDuplicateAbility are not read from the save in Start, so they begin each scene
	/// at their inspector values.
	/// </summary>
	public int breatheUnderWater;

	public int ghostDuplicateAbility;

	public int feather;

	public int pendant;

	public int goldNugget;

	public int goldBell;

	public int medallion;

	public int necklace;

	public int bookOfZoe;

	public int catacombsKey;

	public int lantern;

	public int musicBox;

	public int slowdown;

	public int realLetter;

	public int underwaterItem;

	public int staffUpgrade;

	public int staff;

	public int book;

	[Header("Boss Items")]
	public int bossOne;

	public int bossTwo;

	public int bossThree;

	public int bossFour;

	public int bossItemIconOne;

	public int bossItemIconTwo;

	public int bossItemIconThree;

	public int bossItemIconFour;

	[Header("Skills")]
	public int skillBubbleOne;

	public int skillBubbleTwo;

	public int skillBubbleThree;

	public int skillBubbleFour;

	[Space]
	public int skillBlockOne;

	public int skillBlockTwo;

	public int skillBlockThree;

	public int skillBlockFour;

	[Space]
	public int skillLightningOne;

	public int skillLightningTwo;

	public int skillLightningThree;

	public int skillLightningFour;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		// Reads SaveManager.instance without a null check, so the save manager must already exist
		// when this Start runs.
		invMap = SaveManager.instance.map;
		keys = SaveManager.instance.keys;
		petals = SaveManager.instance.petals;
		ring = SaveManager.instance.ring;
		medallion = SaveManager.instance.medallion;
		necklace = SaveManager.instance.necklace;
		slowdown = SaveManager.instance.slowdown;

		gameplayTimer = SaveManager.instance.gameplayTimer;

		totalOrbCount = SaveManager.instance.totalOrbCount;
		availableOrbsToSpend = SaveManager.instance.availableOrbsToSpend;
		totalTearCount = SaveManager.instance.totalTearCount;
		availableTearsToSpend = SaveManager.instance.availableTearsToSpend;

		feather = SaveManager.instance.feather;
		pendant = SaveManager.instance.pendant;
		goldNugget = SaveManager.instance.goldNugget;
		bookOfZoe = SaveManager.instance.bookOfZoe;
		book = SaveManager.instance.book;
		lantern = SaveManager.instance.lantern;
		musicBox = SaveManager.instance.musicBox;
		catacombsKey = SaveManager.instance.catacombsKey;
		goldBell = SaveManager.instance.goldBell;
		rose = SaveManager.instance.rose;
		realLetter = SaveManager.instance.realLetter;
		staffUpgrade = SaveManager.instance.staffUpgrade;
		staff = SaveManager.instance.staff;
		underwaterItem = SaveManager.instance.underwaterItem;

		bossOne = SaveManager.instance.bossOne;
		bossTwo = SaveManager.instance.bossTwo;
		bossThree = SaveManager.instance.bossThree;
		bossFour = SaveManager.instance.bossFour;

		bossItemIconOne = SaveManager.instance.bossItemIconOne;
		bossItemIconTwo = SaveManager.instance.bossItemIconTwo;
		bossItemIconThree = SaveManager.instance.bossItemIconThree;
		bossItemIconFour = SaveManager.instance.bossItemIconFour;


		blockMagic = SaveManager.instance.blockMagic;
		bubbleMagic = SaveManager.instance.bubbleMagic;
		lightningMagic = SaveManager.instance.lightningMagic;

		skillBlockOne = SaveManager.instance.skillBlockOne;
		skillBlockTwo = SaveManager.instance.skillBlockTwo;
		skillBlockThree = SaveManager.instance.skillBlockThree;
		skillBlockFour = SaveManager.instance.skillBlockFour;

		skillBubbleOne = SaveManager.instance.skillBubbleOne;
		skillBubbleTwo = SaveManager.instance.skillBubbleTwo;
		skillBubbleThree = SaveManager.instance.skillBubbleThree;
		skillBubbleFour = SaveManager.instance.skillBubbleFour;

		skillLightningOne = SaveManager.instance.skillLightningOne;
		skillLightningTwo = SaveManager.instance.skillLightningTwo;
		skillLightningThree = SaveManager.instance.skillLightningThree;
		skillLightningFour = SaveManager.instance.skillLightningFour;
	}

	private void Update()
	{
		// Unscaled time keeps the counter running while Time.timeScale is 0 or reduced; at 60
		// frames per second each frame adds about 0.0167 seconds.
		SaveManager.instance.gameplayTimer += 1f * Time.unscaledDeltaTime;
		gameplayTimer = SaveManager.instance.gameplayTimer;
	}
}
