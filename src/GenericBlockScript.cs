/*
 * Drives a pushable, breakable 2D block frame by frame, using linecasts against named layers
 * instead of collision callbacks. Update probes for ground, the death layer, enemies, side
 * contacts and water. LateUpdate then moves the block: it can follow the player's push, slide at
 * slideSpeed after GotHit in the slideNoGravity state, ride a platform's movement, or float and
 * drift when waterUpgrade is set. Push direction passes along a chain of adjacent blocks through
 * blockNextToMe, and StopBlockAndNextBlock clears that chain recursively. The destroy coroutines
 * share one sequence: move to layer 2 (Ignore Raycast), disable the collider, play a sound and the
 * Destroy trigger, freeze the rigidbody, wait 0.5 s, then destroy the GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Expects an Animator, Rigidbody2D and BoxCollider2D on the same GameObject. Start fetches them,
/// and later code uses them without null checks.
/// </summary>
public class GenericBlockScript : MonoBehaviour
{
	/// <summary>
	/// In normal, a push snaps the block beside the player through AlignWithPlayer, and the block
	/// rides platforms. In slideNoGravity, a push moves the block by transform steps at pushSpeed,
	/// and GotHit launches it at slideSpeed with physics switched off until a side check hits
	/// something.
	/// </summary>
	public enum BlockStates
	{
		normal,
		slideNoGravity
	}

	[Header("Upgrades")]
	public BlockStates blockState;

	public bool spikesUpgrade;

	public bool waterUpgrade;

	/// <summary>
	/// When set, any GenericBlockScript found by BlocksBesideMe in the push direction is destroyed.
	/// </summary>
	public bool destroyNearbyBlocks;

	/// <summary>
	/// Makes DestroyIfOutsideScreen return at once, so the block survives leaving the camera view.
	/// </summary>
	public bool dontBreakOutsideScreen;

	private const string enemyMask = "Enemy";

	/// <summary>
	/// Rewritten every frame by CheckGroundBelow: true when grounded, false in the air.
	/// BlocksBesideMe also clears it when the neighbour can't be pushed. LateUpdate moves the block
	/// only while it is true.
	/// </summary>
	public bool canBePushed = true;

	/// <summary>
	/// Rebuilt each frame by BlocksBesideMe from a short ray in the push direction. It is null
	/// whenever pushDirection is 0.
	/// </summary>
	public GenericBlockScript blockNextToMe;

	/// <summary>
	/// The player-to-block distance that AlignWithPlayer keeps. It is also the farthest the player
	/// can be for the snap to happen.
	/// </summary>
	public float spacing = 1.5f;

	public float pushSpeed = 3f;

	[SerializeField]
	private float zoeWaterSurfSpeed = 6f;

	public Transform rightCheck;

	public Transform leftCheck;

	/// <summary>
	/// Holds -1, 0 or 1. BlocksBesideMe copies it into a pushable neighbour, and
	/// StopBlockAndNextBlock resets it down the chain.
	/// </summary>
	public int pushDirection;

	public float slideSpeed = 6f;

	/// <summary>
	/// Set from GotHit's dir. It is zeroed in Update as soon as sideBool reports a contact.
	/// </summary>
	public int slideDirection;

	/// <summary>
	/// The last non-zero push or slide direction, which WaterMovement uses to drift. On a side
	/// contact it is saved into waterMovementDirectionBeforeStop before being zeroed.
	/// </summary>
	public int latestPushDirection;

	/// <summary>
	/// Restored into latestPushDirection by WaterMovement when the block is on the surface with no
	/// current direction, so drifting resumes the way it was going.
	/// </summary>
	private int waterMovementDirectionBeforeStop;

	[Space]
	public Transform[] groundChecks;

	public Transform[] playerChecks;

	public Transform[] playerBelowChecks;

	/// <summary>
	/// Needs at least four entries. StopWhenHittingPlayer shifts 0 and 1 by +offset when moving
	/// right and 2 and 3 by -offset when moving left. LateUpdate casts from 0 to 2 to detect ground
	/// at the top.
	/// </summary>
	public Transform[] allSideChecks;

	public LayerMask groundBelowMask;

	public bool groundBelow;

	public bool playerAbove;

	public bool playerBelow;

	private bool deathBelow;

	/// <summary>
	/// Latches the first death-layer contact so DestroyBlockAnyType is started only once.
	/// </summary>
	private bool triggeredDeath;

	[HideInInspector]
	public bool broken;

	[HideInInspector]
	public float hitDelay;

	/// <summary>
	/// The vertical spike line in SpikesHitbox sits spikesLength ahead of the centre and spans
	/// ±spikesHeight. For example, direction -1 at (0,0) casts from (-1.2,-0.7) to (-1.2,0.7).
	/// </summary>
	private float spikesHeight = 0.7f;

	private float spikesLength = 1.2f;

	private BoxCollider2D boxCol;

	private Rigidbody2D myRigid;

	public bool sideBool;

	private Vector2 lastGroundedPos;

	private RaycastHit2D hit;

	public GameObject waterSplashEffect;

	/// <summary>
	/// Ramps from below 1 toward 1 while waterBool is set, and is snapped to 1 otherwise.
	/// </summary>
	private float floatSpeed;

	[SerializeField]
	private float floatSpeedWithZoeMultiplier = 3f;

	/// <summary>
	/// floatUpSpeed and floatDownSpeed are ramp factors that climb at twice the global slowdown
	/// rate. WaterManagement zeroes the one for the opposite direction, so at a slowdown of 1 each
	/// reaches about 1 in 0.5 s after a switch.
	/// </summary>
	private float floatUpSpeed;

	private float floatDownSpeed;

	/// <summary>
	/// Seconds since the block started. The landed sound plays only after this passes 0.2.
	/// </summary>
	private float firstAudioDelay;

	public GameObject particles;

	public AnimationClip spawnAnimation;

	private Animator anim;

	private AnimatorOverrideController animOverrideCtrl;

	private int spikesDamage = 3;

	public GameObject damageAreaOnExplosion;

	private RaycastHit2D lockedDoorhit;

	public LockedDoors lockedDoorAttachedOn;

	/// <summary>
	/// lastPlatformPosition, currentPlatformDelta and currentPlatform let the block carry a ground
	/// object's per-frame movement in LateUpdate. FollowObjectBelow picks the object.
	/// </summary>
	private Vector3 lastPlatformPosition = Vector3.zero;

	private Vector3 currentPlatformDelta = Vector3.zero;

	private Transform currentPlatform;

	public Transform[] waterChecks;

	public Transform[] waterPlayerChecks;

	/// <summary>
	/// True while the block is in water or being held down under the player, as decided by
	/// WaterManagement. LateUpdate suppresses normal pushing while it is set.
	/// </summary>
	private bool waterBool;

	private bool playedLandedWaterSfx;

	private bool waterUnderneath;

	/// <summary>
	/// Set the first time WaterMovement runs its surface branch. Only after that may a rising block
	/// also drift sideways.
	/// </summary>
	private bool reachedSurfaceOnce;

	private bool shouldBeInHigherWater;

	private bool waterAtTop;

	private bool groundAtTop;

	/// <summary>
	/// lowerWaterDelay and raiseWaterDelay count the seconds spent in the sinking or the rising
	/// mode. Each is reset when the other mode runs, and WaterMovement waits for more than 0.02
	/// before moving vertically.
	/// </summary>
	private float lowerWaterDelay;

	private float raiseWaterDelay;

	[SerializeField]
	private Transform[] aboveZoeChecks;

	/// <summary>
	/// Starts true so no landing sound plays before the first fall. CheckGroundBelow arms it when
	/// the block leaves the ground.
	/// </summary>
	private bool playedLandedSfx = true;

	private bool groundAboveZoe;

	private Coroutine spikesAndLandSoundCoroutine;

	/// <summary>
	/// False during the first 0.1 s of a fall. Spikes retract and the landing sound is armed only
	/// once it turns true again, so brief ground losses are ignored.
	/// </summary>
	private bool landSoundCanPlaySpikesGetsUnactive = true;

	[SerializeField]
	private Transform onlyTopCheck;

	[SerializeField]
	private Transform onlyBottomCheck;

	private bool haveTouchedWater;

	private bool hasBeenSliding;

	private bool destroyedBool;

	private bool brokenByEnemy;

	[SerializeField]
	private bool playerBlock;

	[Header("Audio Files")]
	public AudioFiles destroyed;

	public AudioFiles removed;

	public AudioFiles landed;

	public AudioFiles cracked;

	public AudioFiles startSliding;

	public AudioFiles spikes;

	public AudioFiles landInwater;

	public AudioFiles pushing;

	/// <summary>
	/// The handle PlaySound returns for the push loop. The null checks start at most one loop, and
	/// every stop path also nulls it.
	/// </summary>
	private AudioSource pushedLoopSound;

	/// <summary>
	/// Skips the off-screen check on the block's first Update.
	/// </summary>
	private bool hasSpawned;

	[HideInInspector]
	public bool spawnedByAssist;

	/// <summary>
	/// True for 0.52 s after Start when spawnedByAssist is set. While true, the destroy coroutines
	/// and the off-screen check do nothing.
	/// </summary>
	private bool assistDelay;

	[HideInInspector]
	public bool hitWallAfterFlying;

	/// <summary>
	/// Ensures GotHit launches a slide only once per block.
	/// </summary>
	private bool hasBeenFlying;

	private Coroutine stopByHittingPlayerCoroutine;

	private void Start()
	{
		destroyedBool = false;
		anim = GetComponent<Animator>();
		myRigid = GetComponent<Rigidbody2D>();
		boxCol = GetComponent<BoxCollider2D>();
		damageAreaOnExplosion.SetActive(value: false);
		// Seeding the grounded position means CheckEnemyBelow is skipped until the block actually
		// moves.
		lastGroundedPos = base.transform.position;
		if (spawnedByAssist)
		{
			StartCoroutine(DontDestroyAtStartDelay());
		}
	}

	private void Update()
	{
		if (broken)
		{
			hitDelay += Time.deltaTime;
		}
		// The death-layer probe runs in every state, before any movement check.
		CheckDeathBelow();
		switch (blockState)
		{
		case BlockStates.normal:
			CheckGroundBelow();
			// The enemy probe runs only once the block has moved from where it last stood on
			// ground, that is, while it falls or is carried.
			if (lastGroundedPos != (Vector2)base.transform.position)
			{
				CheckEnemyBelow();
			}
			BlocksBesideMe();
			FollowObjectBelow();
			CheckingSidesForCollision();
			break;
		case BlockStates.slideNoGravity:
			BlocksBesideMe();
			// While sliding, ground checks are skipped, so canBePushed keeps its last value and
			// only side contacts can stop the slide.
			if (slideDirection == 0)
			{
				CheckGroundBelow();
				if (lastGroundedPos != (Vector2)base.transform.position)
				{
					CheckEnemyBelow();
				}
			}
			else
			{
				CheckingSidesForCollision();
			}
			// A locked door recorded by CheckingSidesForCollision destroys the block once the door
			// reports triggered. The reference is cleared so this happens once.
			if (lockedDoorAttachedOn != null && lockedDoorAttachedOn.triggered)
			{
				StartCoroutine(DestroyBlock(false));
				lockedDoorAttachedOn = null;
			}
			break;
		}
		firstAudioDelay += Time.deltaTime;
		// A side contact ends any slide or push. The landed sound and hitWallAfterFlying are
		// raised only when the block was actually sliding in slideNoGravity.
		if (sideBool)
		{
			if (blockState == BlockStates.slideNoGravity && slideDirection != 0)
			{
				SoundEffectManager.instance.PlaySound(landed, SettingsManager.instance.soundEffectVolume);
				hitWallAfterFlying = true;
			}
			slideDirection = 0;
			if (latestPushDirection != 0)
			{
				waterMovementDirectionBeforeStop = latestPushDirection;
			}
			latestPushDirection = 0;
			anim.SetTrigger("HitStopped");
		}
		if (waterUpgrade)
		{
			// The first contact with the Water layer latches haveTouchedWater. From then on,
			// WaterManagement runs every frame even if the block leaves the water.
			if (haveTouchedWater)
			{
				WaterManagement();
			}
			else
			{
				haveTouchedWater = Physics2D.Linecast(waterChecks[0].position, waterChecks[1].position, 1 << LayerMask.NameToLayer("Water"));
			}
		}
		else
		{
			// Without the water upgrade, water only triggers a single splash and sound on first
			// contact below.
			waterUnderneath = false;
			waterUnderneath = (waterUnderneath || Physics2D.Linecast(groundChecks[0].position, groundChecks[1].position, 1 << LayerMask.NameToLayer("Water")));
			RaycastHit2D raycastHit2D = Physics2D.Linecast(groundChecks[0].position, groundChecks[1].position, 1 << LayerMask.NameToLayer("Water"));
			if (!playedLandedWaterSfx && waterUnderneath)
			{
				SoundEffectManager.instance.PlaySound(landInwater, SettingsManager.instance.soundEffectVolume);
				playedLandedWaterSfx = true;
				SpawnWaterSplash(raycastHit2D.collider);
			}
		}
		// The float ramps scale with pl_MagicCircle's slowdownGlobalTimer, so they slow or stop
		// along with the global timer.
		if (floatSpeed < 1f && waterBool)
		{
			floatSpeed += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
		}
		else
		{
			floatSpeed = 1f;
		}
		if (floatUpSpeed < 1f)
		{
			floatUpSpeed += 2f * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
		}
		if (floatDownSpeed < 1f)
		{
			floatDownSpeed += 2f * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
		}
		if (hasSpawned)
		{
			// The off-screen check is skipped while the player stands on a block that has water
			// underneath it.
			if (!playerAbove || !waterUnderneath)
			{
				DestroyIfOutsideScreen();
			}
		}
		else
		{
			hasSpawned = true;
		}
	}

	/// <summary>
	/// Marks the water landing as already played. Nothing in this class sets it back to false, so
	/// this block will never play the water sound or splash.
	/// </summary>
	public void DisableLandInWaterSFX()
	{
		playedLandedWaterSfx = true;
	}

	/// <summary>
	/// Places the splash at the block's x on the top edge of the water collider, and removes it
	/// after 1 s. For example, a block centre at y 3.0 with a surface at 3.3 gets no splash,
	/// because the surface is more than 0.2 above the centre.
	/// </summary>
	private void SpawnWaterSplash(Collider2D waterCol)
	{
		if (!(waterSplashEffect == null))
		{
			Vector2 splashPosition = new Vector2(base.transform.position.x, waterCol.bounds.max.y);
			if (!(splashPosition.y > base.transform.position.y + 0.2f))
			{
				GameObject splash = UnityEngine.Object.Instantiate(waterSplashEffect, splashPosition, Quaternion.identity);
				UnityEngine.Object.Destroy(splash, 1f);
			}
		}
	}

	/// <summary>
	/// A block with particles detaches them so they linger for 3 s, stops its push loop and is
	/// destroyed at once. A block without particles is destroyed through DestroyBlockAnyType only
	/// when the camera's curLerp equals lerpTime.
	/// </summary>
	private void DestroyIfOutsideScreen()
	{
		if (!assistDelay)
		{
			if (dontBreakOutsideScreen)
			{
				return;
			}
			if (particles != null && !InsideCameraView.IsInsideView(base.transform))
			{
				particles.transform.SetParent(null);
				UnityEngine.Object.Destroy(particles, 3f);
				if (pushedLoopSound != null)
				{
					pushedLoopSound.Stop();
					pushedLoopSound = null;
				}
				UnityEngine.Object.Destroy(base.gameObject);
			}
			else if (!InsideCameraView.IsInsideView(base.transform))
			{
				if (CameraScript.instance.curLerp == 0.0)
				{
					base.gameObject.SetActive(value: true);
				}
				else if (CameraScript.instance.curLerp == CameraScript.instance.lerpTime)
				{
					StartCoroutine(DestroyBlockAnyType(explodeBool: false));
				}
			}
		}
	}

	/// <summary>
	/// Runs each frame in the normal state and while a slideNoGravity block is not sliding. It
	/// decides canBePushed, arms and plays the landing sound, and destroys the block if the
	/// grounded player is underneath it.
	/// </summary>
	private void CheckGroundBelow()
	{
		groundBelow = false;
		groundBelow = (groundBelow || Physics2D.Linecast(groundChecks[0].position, groundChecks[1].position, groundBelowMask.value));
		if (!groundBelow)
		{
			// The handle prevents a second timer from starting during the same fall. It is stopped
			// and nulled once ground is found again.
			if (spikesAndLandSoundCoroutine == null)
			{
				spikesAndLandSoundCoroutine = StartCoroutine(FallingTimerUntilSpikesGetsUnactiveAndLandSoundCanPlay());
			}
			if (landSoundCanPlaySpikesGetsUnactive)
			{
				anim.SetBool("SpikeLeft", value: false);
				anim.SetBool("SpikeRight", value: false);
				playedLandedSfx = false;
			}
			canBePushed = false;
			// A falling block cannot stay pushed, so the whole chain beside it loses its push
			// direction.
			StopBlockAndNextBlock();
			if (pushedLoopSound != null)
			{
				pushedLoopSound.Stop();
				pushedLoopSound = null;
			}
		}
		else
		{
			if (spikesAndLandSoundCoroutine != null)
			{
				StopCoroutine(spikesAndLandSoundCoroutine);
				spikesAndLandSoundCoroutine = null;
			}
			canBePushed = true;
			// Updated only while grounded. CheckEnemyBelow compares against this position.
			lastGroundedPos = base.transform.position;
			if (!playedLandedSfx)
			{
				if (firstAudioDelay > 0.2f)
				{
					SoundEffectManager.instance.PlaySound(landed, SettingsManager.instance.soundEffectVolume);
				}
				playedLandedSfx = true;
			}
		}
		playerBelow = false;
		playerBelow = (playerBelow || Physics2D.Linecast(playerBelowChecks[0].position, playerBelowChecks[1].position, 1 << LayerMask.NameToLayer("Player")));
		// A grounded player under the block destroys it, unless water is both under the block and
		// at its top check.
		if (playerBelow && pl_Movement.instance.grounded && (!waterUnderneath || !waterAtTop))
		{
			StartCoroutine(DestroyBlock(false));
		}
	}

	/// <summary>
	/// Holds landSoundCanPlaySpikesGetsUnactive false for 0.1 s, then sets it true. It then waits
	/// frame by frame until ground returns, and CheckGroundBelow stops it at that point.
	/// </summary>
	private IEnumerator FallingTimerUntilSpikesGetsUnactiveAndLandSoundCanPlay()
	{
		landSoundCanPlaySpikesGetsUnactive = false;
		yield return new WaitForSeconds(0.1f);
		landSoundCanPlaySpikesGetsUnactive = true;
		while (!groundBelow)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Damage uses the bottom of the last grounded position, not the current one. For example,
	/// lastGroundedPos.y 5 with a collider height of 1 gives a bottom of 4.5. An enemy whose top is
	/// at 3 is hit, because the block fell onto it from above. Colliders without EnemyBaseManager,
	/// or with NelsonEnemy, are ignored.
	/// </summary>
	private void CheckEnemyBelow()
	{
		if (!Physics2D.Linecast(groundChecks[0].position, groundChecks[1].position, 1 << LayerMask.NameToLayer("Enemy")))
		{
			return;
		}
		RaycastHit2D raycastHit2D = Physics2D.Linecast(groundChecks[0].position, groundChecks[1].position, 1 << LayerMask.NameToLayer("Enemy"));
		if (!raycastHit2D || raycastHit2D.collider.GetComponent<EnemyBaseManager>() == null || raycastHit2D.collider.GetComponent<NelsonEnemy>() != null)
		{
			return;
		}
		EnemyBaseManager enemy = raycastHit2D.collider.GetComponent<EnemyBaseManager>();
		float enemyTop = enemy.boxCol.bounds.max.y;
		float blockBottom = lastGroundedPos.y - boxCol.size.y / 2f;
		if (!(blockBottom <= enemyTop))
		{
			// The achievement is checked right after, so it fires only when this hit took health to
			// zero or below.
			enemy.ReceiveDamage(spikesDamage, deathByLightning: false, beStunned: false, checkPacifist: true);
			if (enemy.healthValue <= 0)
			{
				PlatformScript.instance.RewardAchievement("DropBlockOnEnemy");
			}
		}
	}

	private void CheckDeathBelow()
	{
		deathBelow = false;
		deathBelow = (deathBelow || Physics2D.Linecast(groundChecks[0].position, groundChecks[1].position, 1 << LayerMask.NameToLayer("DeathLayer")));
		if (deathBelow && !triggeredDeath)
		{
			triggeredDeath = true;
			StartCoroutine(DestroyBlockAnyType(false));
		}
	}

	/// <summary>
	/// Each side check is a point test, since the linecast starts and ends at the same position. An
	/// Enemy-layer collider without EnemyBaseManager at a point resets sideBool to false, which
	/// also discards contacts found at earlier points.
	/// </summary>
	private void CheckingSidesForCollision()
	{
		sideBool = false;
		for (int i = 0; i < allSideChecks.Length; i++)
		{
			sideBool |= Physics2D.Linecast(allSideChecks[i].position, allSideChecks[i].position, LayerMask.GetMask("Ground", "Enemy", "Punchable"));
			if (sideBool)
			{
				RaycastHit2D raycastHit2D = Physics2D.Linecast(allSideChecks[i].position, allSideChecks[i].position, LayerMask.GetMask("Enemy"));
				if (raycastHit2D && raycastHit2D.collider.GetComponent<EnemyBaseManager>() == null)
				{
					sideBool = false;
				}
			}
		}
		if (sideBool)
		{
			// Turns physics back on after a slide, which GotHit started with simulation disabled.
			myRigid.simulated = true;
		}
		// Short 0.05 rays from the edge in the slide direction record a LockedDoors object for
		// Update to watch.
		if (slideDirection == 1)
		{
			lockedDoorhit = Physics2D.Raycast(rightCheck.position, base.transform.right, 0.05f);
		}
		if (slideDirection == -1)
		{
			lockedDoorhit = Physics2D.Raycast(leftCheck.position, base.transform.right, -0.05f);
		}
		if (lockedDoorhit.collider != null && lockedDoorhit.collider.gameObject.GetComponent<LockedDoors>() != null)
		{
			lockedDoorAttachedOn = lockedDoorhit.collider.gameObject.GetComponent<LockedDoors>();
		}
	}

	/// <summary>
	/// Passes the push along a row of blocks. For example, if A has pushDirection 1 and a pushable
	/// B sits to its right, B gets 1 and continues the chain in its own Update. If B can't be
	/// pushed, A marks itself unpushable too, and the row stalls.
	/// </summary>
	private void BlocksBesideMe()
	{
		blockNextToMe = null;
		if (pushDirection == 1)
		{
			hit = Physics2D.Raycast(rightCheck.position, base.transform.right, 0.05f);
		}
		if (pushDirection == -1)
		{
			hit = Physics2D.Raycast(leftCheck.position, base.transform.right, -0.05f);
		}
		if (hit.collider != null && hit.collider.gameObject.GetComponent<GenericBlockScript>() != null)
		{
			blockNextToMe = hit.collider.gameObject.GetComponent<GenericBlockScript>();
		}
		if (destroyNearbyBlocks && blockNextToMe != null && blockNextToMe.enabled)
		{
			Debug.Log("destroying blocks next to me");
			StartCoroutine(blockNextToMe.DestroyBlock(false));
		}
		if (blockNextToMe != null)
		{
			if (blockNextToMe.canBePushed)
			{
				blockNextToMe.pushDirection = pushDirection;
			}
			else
			{
				canBePushed = false;
			}
		}
		if (pushDirection == 0)
		{
			blockNextToMe = null;
		}
	}

	/// <summary>
	/// Clears the push direction on this block and, recursively, on every linked block further
	/// along the chain.
	/// </summary>
	public void StopBlockAndNextBlock()
	{
		pushDirection = 0;
		if (blockNextToMe != null)
		{
			blockNextToMe.StopBlockAndNextBlock();
			blockNextToMe = null;
		}
	}

	/// <summary>
	/// Chooses between two modes. With no player on top, or with water reaching the top check, the
	/// block is in rising mode. With the player on top and the top dry, it is in sinking mode, and
	/// waterBool is forced true. Spikes are always retracted.
	/// </summary>
	private void WaterManagement()
	{
		anim.SetBool("SpikeLeft", value: false);
		anim.SetBool("SpikeRight", value: false);
		playerAbove = false;
		playerAbove = (playerAbove || Physics2D.Linecast(playerChecks[0].position, playerChecks[1].position, 1 << LayerMask.NameToLayer("Player")));
		waterBool = false;
		shouldBeInHigherWater = false;
		waterAtTop = Physics2D.Linecast(waterPlayerChecks[0].position, waterPlayerChecks[1].position, 1 << LayerMask.NameToLayer("Water"));
		// The mode switch zeroes the opposite ramp, so rising or sinking restarts smoothly from
		// speed 0.
		if (!playerAbove || waterAtTop)
		{
			waterBool = (waterBool || Physics2D.Linecast(waterChecks[0].position, waterChecks[1].position, 1 << LayerMask.NameToLayer("Water")));
			raiseWaterDelay += Time.deltaTime;
			lowerWaterDelay = 0f;
			shouldBeInHigherWater = true;
			floatDownSpeed = 0f;
		}
		else
		{
			shouldBeInHigherWater = (shouldBeInHigherWater || Physics2D.Linecast(waterPlayerChecks[0].position, waterPlayerChecks[1].position, 1 << LayerMask.NameToLayer("Water")));
			lowerWaterDelay += Time.deltaTime;
			raiseWaterDelay = 0f;
			waterBool = true;
			floatUpSpeed = 0f;
		}
		waterUnderneath = false;
		waterUnderneath = (waterUnderneath || Physics2D.Linecast(groundChecks[0].position, groundChecks[1].position, 1 << LayerMask.NameToLayer("Water")));
		RaycastHit2D raycastHit2D = Physics2D.Linecast(groundChecks[0].position, groundChecks[1].position, 1 << LayerMask.NameToLayer("Water"));
		if (waterUnderneath && !playedLandedWaterSfx)
		{
			SoundEffectManager.instance.PlaySound(landInwater, SettingsManager.instance.soundEffectVolume);
			playedLandedWaterSfx = true;
			SpawnWaterSplash(raycastHit2D.collider);
		}
	}

	/// <summary>
	/// dir is expected to be -1 or 1. In slideNoGravity, the first hit launches a slide with
	/// gravity off and physics disabled. The first hit cracks the block. A later hit destroys it
	/// only after 0.5 s, and only while physics is running, so hits during a slide can't destroy
	/// it.
	/// </summary>
	public void GotHit(int dir)
	{
		if (!playerBlock)
		{
			return;
		}
		if (!hasBeenFlying)
		{
			switch (blockState)
			{
			case BlockStates.slideNoGravity:
				SoundEffectManager.instance.PlaySound(startSliding, SettingsManager.instance.soundEffectVolume);
				myRigid.gravityScale = 0f;
				myRigid.constraints = RigidbodyConstraints2D.FreezeAll;
				myRigid.simulated = false;
				slideDirection = dir;
				hasBeenFlying = true;
				break;
			}
		}
		if (!destroyedBool)
		{
			anim.SetBool("Broken", value: true);
		}
		if (!broken)
		{
			broken = true;
			SoundEffectManager.instance.PlaySound(cracked, SettingsManager.instance.soundEffectVolume);
		}
		else if (broken && hitDelay > 0.5f && myRigid.simulated)
		{
			StartCoroutine(DestroyBlock(false));
		}
	}

	/// <summary>
	/// Unlike GotHit, a second call destroys the block with no delay and no physics condition.
	/// </summary>
	public void GotHitByEnemy()
	{
		if (!playerBlock)
		{
			return;
		}
		if (!destroyedBool)
		{
			anim.SetBool("Broken", value: true);
		}
		if (!broken)
		{
			broken = true;
			SoundEffectManager.instance.PlaySound(cracked, SettingsManager.instance.soundEffectVolume);
		}
		else if (broken)
		{
			Debug.Log("Destroying block");
			StartCoroutine(DestroyBlock(false));
		}
	}

	/// <summary>
	/// Runs after Update's probes, so movement here uses this frame's ground, side and water
	/// results.
	/// </summary>
	private void LateUpdate()
	{
		switch (blockState)
		{
		case BlockStates.normal:
			if (canBePushed && !waterBool)
			{
				if (pushDirection == 1)
				{
					// Snaps the block beside the player rather than moving it by speed.
					// AlignWithPlayer does nothing if the player is farther than spacing.
					AlignWithPlayer();
					if (pushedLoopSound == null)
					{
						pushedLoopSound = SoundEffectManager.instance.PlaySound(pushing, SettingsManager.instance.soundEffectVolume);
					}
					if (spikesUpgrade)
					{
						anim.SetBool("SpikeRight", value: true);
						SpikesHitbox(pushDirection);
					}
					latestPushDirection = pushDirection;
				}
				else if (pushDirection == -1)
				{
					AlignWithPlayer();
					if (pushedLoopSound == null)
					{
						pushedLoopSound = SoundEffectManager.instance.PlaySound(pushing, SettingsManager.instance.soundEffectVolume);
					}
					if (spikesUpgrade)
					{
						anim.SetBool("SpikeLeft", value: true);
						SpikesHitbox(pushDirection);
					}
					latestPushDirection = pushDirection;
				}
				else if (pushedLoopSound != null)
				{
					pushedLoopSound.Stop();
					pushedLoopSound = null;
				}
				if (pushDirection == 0 && spikesUpgrade)
				{
					anim.SetBool("SpikeLeft", value: false);
					anim.SetBool("SpikeRight", value: false);
					if (pushedLoopSound != null)
					{
						pushedLoopSound.Stop();
						pushedLoopSound = null;
					}
				}
			}
			// Adds how far the platform moved since last frame, so the block rides it. The first
			// frame on a new platform adds zero.
			if (currentPlatform != null)
			{
				currentPlatformDelta = currentPlatform.position - lastPlatformPosition;
				base.transform.position += currentPlatformDelta;
				lastPlatformPosition = currentPlatform.position;
			}
			break;
		case BlockStates.slideNoGravity:
			// Pushing applies only when not sliding. The break after a push ends the switch, so
			// slide movement is skipped that frame, but the water section below still runs.
			if (canBePushed && slideDirection == 0 && !sideBool)
			{
				if (pushDirection == 1)
				{
					base.transform.position += base.transform.right * pushSpeed * Time.deltaTime;
					if (spikesUpgrade)
					{
						if (pushedLoopSound == null)
						{
							pushedLoopSound = SoundEffectManager.instance.PlaySound(pushing, SettingsManager.instance.soundEffectVolume);
						}
						SpikesHitbox(pushDirection);
						anim.SetBool("SpikeRight", value: true);
					}
					latestPushDirection = pushDirection;
					break;
				}
				if (pushDirection == -1)
				{
					base.transform.position -= base.transform.right * pushSpeed * Time.deltaTime;
					if (spikesUpgrade)
					{
						if (pushedLoopSound == null)
						{
							pushedLoopSound = SoundEffectManager.instance.PlaySound(pushing, SettingsManager.instance.soundEffectVolume);
						}
						anim.SetBool("SpikeLeft", value: true);
						SpikesHitbox(pushDirection);
					}
					latestPushDirection = pushDirection;
					break;
				}
				if (pushDirection == 0 && spikesUpgrade)
				{
					anim.SetBool("SpikeLeft", value: false);
					anim.SetBool("SpikeRight", value: false);
				}
				if (pushedLoopSound != null)
				{
					pushedLoopSound.Stop();
					pushedLoopSound = null;
				}
			}
			// Sliding continues each frame until sideBool reports a contact. Update then zeroes
			// slideDirection.
			if (slideDirection == 1)
			{
				if (!sideBool)
				{
					base.transform.position += base.transform.right * slideSpeed * Time.deltaTime;
					if (!destroyedBool)
					{
						anim.SetBool("HitRight", value: true);
					}
					anim.SetBool("HitLeft", value: false);
					SpikesHitbox(slideDirection);
					hasBeenSliding = true;
				}
			}
			if (slideDirection == -1)
			{
				if (!sideBool)
				{
					base.transform.position -= base.transform.right * slideSpeed * Time.deltaTime;
					if (!destroyedBool)
					{
						anim.SetBool("HitLeft", value: true);
					}
					anim.SetBool("HitRight", value: false);
					SpikesHitbox(slideDirection);
					hasBeenSliding = true;
				}
			}
			break;
		}
		// Water movement waits until the camera's curLerp reaches lerpTime.
		if (waterUpgrade && CameraScript.instance.curLerp >= CameraScript.instance.lerpTime)
		{
			groundAboveZoe = Physics2D.Linecast(aboveZoeChecks[0].position, aboveZoeChecks[1].position, 1 << LayerMask.NameToLayer("Ground"));
			groundAtTop = Physics2D.Linecast(allSideChecks[0].position, allSideChecks[2].position, 1 << LayerMask.NameToLayer("Ground"));
			if (!hasBeenSliding)
			{
				if (!groundAboveZoe || !playerAbove)
				{
					WaterMovement();
				}
				// A block with ground at its top, water both below and at its top, and no player
				// aboard is removed.
				if (groundAtTop && !playerAbove && waterUnderneath && waterAtTop)
				{
					Debug.Log("Destroying block");
					StartCoroutine(RemoveBlock(false));
				}
			}
		}
	}

	/// <summary>
	/// Builds one horizontal and one vertical step per frame. Later branches overwrite earlier
	/// ones, and grounded blocks lose the horizontal part. For example, with floatUpSpeed 1, a
	/// multiplier of 3 and a deltaTime of 0.02, a rising block moves 0.06 up per frame with the
	/// player aboard, against 0.02 without.
	/// </summary>
	private void WaterMovement()
	{
		CheckingSidesForCollision();
		Vector3 horizontalStep = new Vector3(0f, 0f, 0f);
		Vector3 verticalStep = new Vector3(0f, 0f, 0f);
		if (waterBool && raiseWaterDelay > 0.02f)
		{
			if (playerAbove)
			{
				verticalStep = base.transform.up * floatUpSpeed * floatSpeedWithZoeMultiplier * Time.deltaTime;
			}
			else
			{
				verticalStep = base.transform.up * floatUpSpeed * Time.deltaTime;
			}
			myRigid.constraints = RigidbodyConstraints2D.FreezeAll;
			if (reachedSurfaceOnce)
			{
				if (latestPushDirection == 1 && !sideBool)
				{
					if (playerAbove)
					{
						horizontalStep = base.transform.right * zoeWaterSurfSpeed * Time.deltaTime;
					}
					else
					{
						horizontalStep = base.transform.right * pushSpeed * Time.deltaTime;
					}
				}
				if (latestPushDirection == -1 && !sideBool)
				{
					if (playerAbove)
					{
						horizontalStep = -(base.transform.right * zoeWaterSurfSpeed * Time.deltaTime);
					}
					else
					{
						horizontalStep = -(base.transform.right * pushSpeed * Time.deltaTime);
					}
				}
			}
		}
		// This branch is on or near the surface. It restores the direction held before the last
		// stop and marks reachedSurfaceOnce.
		if ((!waterBool || !waterAtTop) && waterUnderneath && !sideBool)
		{
			if (latestPushDirection == 0 && !sideBool)
			{
				latestPushDirection = waterMovementDirectionBeforeStop;
			}
			if (latestPushDirection == 1 && !sideBool && !waterAtTop)
			{
				if (playerAbove)
				{
					horizontalStep = base.transform.right * zoeWaterSurfSpeed * Time.deltaTime;
				}
				else
				{
					horizontalStep = base.transform.right * pushSpeed * Time.deltaTime;
				}
			}
			if (latestPushDirection == -1 && !sideBool && !waterAtTop)
			{
				if (playerAbove)
				{
					horizontalStep = -(base.transform.right * zoeWaterSurfSpeed * Time.deltaTime);
				}
				else
				{
					horizontalStep = -(base.transform.right * pushSpeed * Time.deltaTime);
				}
			}
			reachedSurfaceOnce = true;
		}
		if (waterBool && playerAbove && waterUnderneath && !waterAtTop)
		{
			if (latestPushDirection == 1 && !sideBool)
			{
				if (playerAbove)
				{
					horizontalStep = base.transform.right * zoeWaterSurfSpeed * Time.deltaTime;
				}
				else
				{
					horizontalStep = base.transform.right * pushSpeed * Time.deltaTime;
				}
			}
			if (latestPushDirection == -1 && !sideBool)
			{
				if (playerAbove)
				{
					horizontalStep = -(base.transform.right * zoeWaterSurfSpeed * Time.deltaTime);
				}
				else
				{
					horizontalStep = -(base.transform.right * pushSpeed * Time.deltaTime);
				}
			}
			// When blocked at the side, separate top and bottom point checks decide whether the
			// block may still move vertically.
			if (sideBool)
			{
				groundAtTop = Physics2D.Linecast(onlyTopCheck.position, onlyTopCheck.position, 1 << LayerMask.NameToLayer("Ground"));
				groundBelow = Physics2D.Linecast(onlyBottomCheck.position, onlyBottomCheck.position, 1 << LayerMask.NameToLayer("Ground"));
			}
			if (lowerWaterDelay > 0.02f && !shouldBeInHigherWater && !groundBelow)
			{
				verticalStep = -(base.transform.up * floatDownSpeed * Time.deltaTime);
			}
			if (raiseWaterDelay > 0.02f && !groundAtTop)
			{
				verticalStep = base.transform.up * floatDownSpeed * Time.deltaTime;
			}
		}
		// groundBelow comes from CheckGroundBelow, or from the bottom point check above, and stops
		// drift on ground.
		if (groundBelow)
		{
			horizontalStep = Vector3.zero;
		}
		base.transform.position += horizontalStep;
		base.transform.position += verticalStep;
	}

	/// <summary>
	/// Places the block spacing ahead of the player, using the sign of the player's localScale.x,
	/// and keeps the block's y. For example, a player at x 10 with scale -1 and spacing 1.5 puts
	/// the block at 8.5. It does nothing if the player is farther than spacing or the side is
	/// blocked.
	/// </summary>
	private void AlignWithPlayer()
	{
		Transform playerTransform = pl_Movement.instance.transform;
		if (!(Mathf.Abs(playerTransform.position.x - base.transform.position.x) > spacing) && !sideBool)
		{
			base.transform.position = new Vector2(playerTransform.position.x + spacing * playerTransform.localScale.x, base.transform.position.y);
		}
	}

	/// <summary>
	/// Tracks the Ground-layer object under the block, or null when nothing is there. On a change,
	/// it rebases lastPlatformPosition so no jump is applied.
	/// </summary>
	private void FollowObjectBelow()
	{
		RaycastHit2D raycastHit2D = Physics2D.Linecast(groundChecks[0].position, groundChecks[1].position, 1 << LayerMask.NameToLayer("Ground"));
		if (currentPlatform != raycastHit2D.transform)
		{
			currentPlatform = raycastHit2D.transform;
			currentPlatformDelta = Vector3.zero;
			if (currentPlatform != null)
			{
				lastPlatformPosition = currentPlatform.position;
			}
		}
	}

	/// <summary>
	/// Returns at once during the assist delay or on non-player blocks. Without particles, the
	/// block is only deactivated. A disabled collider means a destroy is already running, so repeat
	/// calls stop there. The coroutine belongs to whichever component starts it, as at the
	/// destroyNearbyBlocks call.
	/// </summary>
	public IEnumerator DestroyBlock(bool explodeBool)
	{
		if (assistDelay || !playerBlock)
		{
			yield break;
		}
		anim.SetBool("destroyedLockOtherAnimations", value: true);
		if (pushedLoopSound != null)
		{
			pushedLoopSound.Stop();
			pushedLoopSound = null;
		}
		blockState = BlockStates.normal;
		if (particles == null)
		{
			base.gameObject.SetActive(value: false);
			yield break;
		}
		if (!boxCol.enabled)
		{
			yield break;
		}
		base.gameObject.layer = 2;
		boxCol.enabled = false;
		if (explodeBool)
		{
			damageAreaOnExplosion.SetActive(value: true);
			SoundEffectManager.instance.PlaySound(destroyed, SettingsManager.instance.soundEffectVolume);
		}
		else
		{
			SoundEffectManager.instance.PlaySound(destroyed, SettingsManager.instance.soundEffectVolume);
		}
		anim.SetBool("HitLeft", value: false);
		anim.SetBool("HitRight", value: false);
		anim.SetTrigger("Destroy");
		destroyedBool = true;
		myRigid.constraints = RigidbodyConstraints2D.FreezeAll;
		yield return new WaitForSeconds(0.5f);
		damageAreaOnExplosion.SetActive(value: false);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// The same sequence as DestroyBlock, but without the playerBlock check. The death layer and
	/// the off-screen check use it.
	/// </summary>
	public IEnumerator DestroyBlockAnyType(bool explodeBool)
	{
		if (assistDelay)
		{
			yield break;
		}
		anim.SetBool("destroyedLockOtherAnimations", value: true);
		if (pushedLoopSound != null)
		{
			pushedLoopSound.Stop();
			pushedLoopSound = null;
		}
		blockState = BlockStates.normal;
		if (particles == null)
		{
			base.gameObject.SetActive(value: false);
			yield break;
		}
		if (!boxCol.enabled)
		{
			yield break;
		}
		base.gameObject.layer = 2;
		boxCol.enabled = false;
		if (explodeBool)
		{
			damageAreaOnExplosion.SetActive(value: true);
			SoundEffectManager.instance.PlaySound(destroyed, SettingsManager.instance.soundEffectVolume);
		}
		else
		{
			SoundEffectManager.instance.PlaySound(destroyed, SettingsManager.instance.soundEffectVolume);
		}
		anim.SetBool("HitLeft", value: false);
		anim.SetBool("HitRight", value: false);
		anim.SetTrigger("Destroy");
		destroyedBool = true;
		myRigid.constraints = RigidbodyConstraints2D.FreezeAll;
		yield return new WaitForSeconds(0.5f);
		damageAreaOnExplosion.SetActive(value: false);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Also waits out the assist delay and requires playerBlock. It skips while the player is
	/// aboard and the camera's curLerp is not 1, or when the collider is already disabled. After
	/// the wait it checks the object still exists before destroying it.
	/// </summary>
	public IEnumerator RemoveBlock(bool explodeBool)
	{
		if (assistDelay)
		{
			yield break;
		}
		if (!playerBlock)
		{
			yield break;
		}
		if ((playerAbove && CameraScript.instance.curLerp != 1.0) || !boxCol.enabled || this == null)
		{
			yield break;
		}
		base.gameObject.layer = 2;
		boxCol.enabled = false;
		if (explodeBool)
		{
			damageAreaOnExplosion.SetActive(value: true);
			SoundEffectManager.instance.PlaySound(removed, SettingsManager.instance.soundEffectVolume);
		}
		else
		{
			SoundEffectManager.instance.PlaySound(removed, SettingsManager.instance.soundEffectVolume);
		}
		if (pushedLoopSound != null)
		{
			pushedLoopSound.Stop();
			pushedLoopSound = null;
		}
		anim.SetBool("HitLeft", value: false);
		anim.SetBool("HitRight", value: false);
		anim.SetTrigger("Destroy");
		destroyedBool = true;
		myRigid.constraints = RigidbodyConstraints2D.FreezeAll;
		yield return new WaitForSeconds(0.5f);
		if (damageAreaOnExplosion != null)
		{
			damageAreaOnExplosion.SetActive(value: false);
		}
		if (this != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// Runs the removal with no assist-delay, playerBlock or camera checks. It returns only if the
	/// component is already destroyed.
	/// </summary>
	private IEnumerator RemoveBlockNoMatterWhat(bool explodeBool)
	{
		Debug.Log("Destroyed block in RemoveBlockNoMatterWhat");
		if (this == null)
		{
			yield break;
		}
		base.gameObject.layer = 2;
		boxCol.enabled = false;
		if (explodeBool)
		{
			damageAreaOnExplosion.SetActive(value: true);
			SoundEffectManager.instance.PlaySound(removed, SettingsManager.instance.soundEffectVolume);
		}
		else
		{
			SoundEffectManager.instance.PlaySound(removed, SettingsManager.instance.soundEffectVolume);
		}
		anim.SetBool("HitLeft", value: false);
		anim.SetBool("HitRight", value: false);
		anim.SetTrigger("Destroy");
		destroyedBool = true;
		myRigid.constraints = RigidbodyConstraints2D.FreezeAll;
		yield return new WaitForSeconds(0.5f);
		if (damageAreaOnExplosion != null)
		{
			damageAreaOnExplosion.SetActive(value: false);
		}
		if (this != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// Checks the spike line in priority order: EnemyBaseManager (found through parents), then
	/// IAttackable, then BossBaseManager. Each of these also destroys the block. NelsonEnemy takes
	/// 1 damage instead of spikesDamage.
	/// </summary>
	public void SpikesHitbox(int direction)
	{
		float x = spikesLength * direction;
		RaycastHit2D raycastHit2D = Physics2D.Linecast((Vector2)base.transform.position + new Vector2(x, -spikesHeight), (Vector2)base.transform.position + new Vector2(x, spikesHeight), LayerMask.GetMask("Enemy"));
		// A zero-distance box cast is an overlap test over the block's scale on the Default layer.
		// It is acted on only while physics is off, that is, during a slide.
		RaycastHit2D raycastHit2D2 = Physics2D.BoxCast(base.transform.position, base.transform.localScale, 0f, Vector2.zero, 0f, LayerMask.GetMask("Default"));
		Debug.DrawLine((Vector2)base.transform.position + new Vector2(x, -spikesHeight), (Vector2)base.transform.position + new Vector2(x, spikesHeight), Color.red);
		if (raycastHit2D && raycastHit2D.collider.GetComponentInParent<EnemyBaseManager>())
		{
			EnemyBaseManager enemy = raycastHit2D.collider.GetComponentInParent<EnemyBaseManager>();
			if (raycastHit2D.collider.GetComponent<NelsonEnemy>() != null)
			{
				enemy.ReceiveDamage(1, deathByLightning: false, beStunned: false, checkPacifist: true);
			}
			else
			{
				enemy.ReceiveDamage(spikesDamage, deathByLightning: false, beStunned: false, checkPacifist: true);
			}
			blockState = BlockStates.normal;
			StartCoroutine(DestroyBlock(false));
		}
		else if (raycastHit2D && raycastHit2D.collider.gameObject.GetComponent<IAttackable>() != null)
		{
			raycastHit2D.collider.gameObject.GetComponent<IAttackable>().Attacked();
			blockState = BlockStates.normal;
			StartCoroutine(DestroyBlock(false));
		}
		else if (raycastHit2D && raycastHit2D.collider.gameObject.GetComponent<BossBaseManager>() != null)
		{
			raycastHit2D.collider.gameObject.GetComponent<BossBaseManager>().ReceiveDamage(1, "SpikeBlock");
			blockState = BlockStates.normal;
			StartCoroutine(DestroyBlock(false));
		}
		else if (!myRigid.simulated && raycastHit2D2 && raycastHit2D2.collider.gameObject.GetComponent<ICollidableWithBlock>() != null)
		{
			raycastHit2D2.collider.gameObject.GetComponent<ICollidableWithBlock>().CollideWithFlyingBlock(this);
		}
	}

	public void PlaySpikesSound()
	{
		SoundEffectManager.instance.PlaySound(spikes, SettingsManager.instance.soundEffectVolume);
	}

	/// <summary>
	/// Keeps rotation frozen while releasing position, and leaves the in-water mode.
	/// </summary>
	public void UnfreezePosition()
	{
		myRigid.constraints = RigidbodyConstraints2D.FreezeRotation;
		waterBool = false;
	}

	/// <summary>
	/// Holds assistDelay for 0.52 s, just longer than the 0.5 s destroy wait.
	/// </summary>
	public IEnumerator DontDestroyAtStartDelay()
	{
		assistDelay = true;
		yield return new WaitForSeconds(0.52f);
		assistDelay = false;
	}

	public bool CheckIfPlayerBlock()
	{
		return playerBlock;
	}

	/// <summary>
	/// Stops any earlier run so only one polling loop exists at a time.
	/// </summary>
	public void StartStopWhenHittingPlayerCoroutine()
	{
		if (stopByHittingPlayerCoroutine != null)
		{
			StopCoroutine(stopByHittingPlayerCoroutine);
		}
		stopByHittingPlayerCoroutine = StartCoroutine(StopWhenHittingPlayer());
	}

	/// <summary>
	/// Polls each frame while the rigidbody moves horizontally. It casts 0.2 beyond the leading
	/// side. On touching the Player layer, it stops the block and zeroes the player's horizontal
	/// velocity, keeping the player's vertical velocity.
	/// </summary>
	private IEnumerator StopWhenHittingPlayer()
	{
		float offset = 0.2f;
		bool hitPlayer = false;
		while (!hitPlayer && myRigid.velocity.x != 0f)
		{
			if (myRigid.velocity.x > 0f)
			{
				hitPlayer = Physics2D.Linecast(new Vector2(allSideChecks[0].position.x + offset, allSideChecks[0].position.y), new Vector2(allSideChecks[1].position.x + offset, allSideChecks[1].position.y), LayerMask.GetMask("Player"));
			}
			else if (myRigid.velocity.x < 0f)
			{
				hitPlayer = Physics2D.Linecast(new Vector2(allSideChecks[2].position.x - offset, allSideChecks[2].position.y), new Vector2(allSideChecks[3].position.x - offset, allSideChecks[3].position.y), LayerMask.GetMask("Player"));
			}
			yield return new WaitForEndOfFrame();
		}
		if (hitPlayer)
		{
			Debug.Log("Hit player");
			myRigid.velocity = new Vector2(0f, 0f);
			myRigid.angularVelocity = 0f;
			pl_Movement.instance.myRigid.velocity = new Vector2(0f, pl_Movement.instance.myRigid.velocity.y);
		}
		yield return null;
	}
}
