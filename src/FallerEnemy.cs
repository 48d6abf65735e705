/*
 * A falling enemy that hangs idle, casts a line straight down for the player, drops with growing
 * speed, snaps onto the ground when it touches a layer-4 trigger, then walks back and forth,
 * turning at walls and screen edges. Update works in two layers: the shared enemyState from the
 * base manager picks the mode, and only in the normal mode does myState choose the behaviour;
 * LateUpdate does the actual walking movement. Camera swipe events disable the enemy and then
 * return it to idle with full health, unless it is under water.
 */
using UnityEngine;

public class FallerEnemy : EnemyBaseManager, IAfterCameraSwipe, IBeforeCameraSwipe
{
	public enum FallerState
	{										
		idle,			//Initial state, check for player
		drop,			//Falling down / Attack
		walk,			//Walking after landing, use hitbox for attack
		land,			//If hit while falling, lands and skips to walk
		attack,			//Upon player, spawn object to hit player, extra damage
		takeDamage,		//Damage state, returns to walking
		stunned,		//Stunned, leads straight to dead
		dead,			//Dead
		disabled		//Disabled during camera swipe
	}



	private const string animBoolWalk = "Walk";
	private const string animTriggerAttack = "Attack";
	private const string animTriggerIdle = "Idle";
	private const string animTriggerSpawn = "Spawn";
	private const string animTriggerLand = "Land";

	private const string playerMask = "Player";
	private const string waterMask = "Water";

	[Header("Faller Variables")]
	public Transform[] wallchecks;
	public Transform edgeCheck;
	public Transform[] attackChecks;
	bool wallBool;
	bool edgeBool;
	bool attackBool;
    public float waterHeightOffset;
    [Space]
	public LayerMask collisionMask;
	/// <summary>
	/// myState is the state asked for; currentState is the one whose entry actions have already
	/// run. StateUpdated copies one to the other, so entry work such as triggers and sounds happens
	/// once per change.
	/// </summary>
	public FallerState myState;
	public FallerState currentState;

	//Hitboxes
	private BoxCollider2D[] childCollision;

	public GameObject damageTrigger;

	[Header("Faller Animations")]
	public AnimationClip walkClip;
	public AnimationClip takeDamageClip;
	public AnimationClip attackClip;
	public AnimationClip dieClip;
	public AnimationClip stunnedClip;

	[Space]
	public GameObject waterSplashEffect;
	private SpriteRenderer glowSprite;
	private Rigidbody2D rigidBody;
	private ObjectPool objectPool;

	private bool floorFound;

	private float clipLength;
	private float stunnedClipLength;
	private float timer;
	/// <summary>
	/// While dropping, fallSpeed grows by dropAcceleration each second, so after two seconds it is
	/// 5 + 2 * 5 = 15; both swipe events put it back to 5.
	/// </summary>
	private float dropAcceleration = 5f;
	private float fallSpeed = 5f;
	
	
	
	/// <summary>
	/// FindFloor shortens this once, so the downward player check stops near the first floor below.
	/// </summary>
	private float lookRange = 20f;
		
	// Use this for initialization
	void Start()
	{
		//Init everything
		startHealth = healthValue;
		startDirection = walkRight;
		startPos = transform.position;
		startSpeed = movementSpeed;
		startRotation = transform.rotation;

		sprRen = GetComponent<SpriteRenderer>();
		boxCol = GetComponent<BoxCollider2D>();
		anim = GetComponent<Animator>();
		rigidBody = GetComponent<Rigidbody2D>();
		// GetComponentsInChildren lists this object's own renderer first, so index 1 is the first
		// child renderer, used as the glow.
		glowSprite = GetComponentsInChildren<SpriteRenderer>() [1];
		objectPool = new ObjectPool(waterSplashEffect,1);
		// Index 0 is this object's own BoxCollider2D (the same one as boxCol), so index 1 is the
		// child hitbox that is toggled together with boxCol.
		childCollision = GetComponentsInChildren<BoxCollider2D>();

		myState = FallerState.idle;
		anim.SetTrigger(animTriggerIdle);

		FlipMe();
		
		clipLength = takeDamageClip.length;
		stunnedClipLength = stunnedClip.length;

		IsUnderWater();
	}
		
	void Update()
	{
		switch (enemyState)
		{
			case(EnemyStates.normal):
				rigidBody.bodyType = RigidbodyType2D.Kinematic;
				switch (myState)
				{
					case(FallerState.idle):
						FindFloor();
						LookForPlayer();
						break;
					case(FallerState.drop):
						DropDown();
						break;
					case(FallerState.walk):
						Walking();
						break;
					case(FallerState.land):
						break;
				}	
				break;
				
			// A hit while still idle calls Die every frame without changing state; in any other
			// state the enemy moves straight to dead.
			case(EnemyStates.takeDamage):
				switch (myState)
				{
					case (FallerState.idle):
						Die(false);
						break;
					default:
						Die(false);
						ChangeState(FallerState.dead);
						enemyState = EnemyStates.dead;
						break;
				}
				break;
			case(EnemyStates.stunned):
				ChangeState(FallerState.dead);
				enemyState = EnemyStates.dead;
				break;
			case(EnemyStates.dead):
				rigidBody.bodyType = RigidbodyType2D.Static;
				ChangeState(FallerState.dead);
				if (boxCol.enabled)
				{
					boxCol.enabled = false;
					childCollision[1].enabled = false;
				}
				break;
			// A faller that leaves the view mid-drop is frozen and hidden. Every frame outside the
			// view forces land, which does nothing per frame, so it stays there until the swipe
			// events reset it.
			case(EnemyStates.outsideCamera):
				if (currentState == FallerState.drop)
				{
 					rigidBody.bodyType = RigidbodyType2D.Static;
 					sprRen.enabled = false;
 					boxCol.enabled = false;
 					glowSprite.enabled = false;
 					childCollision[1].enabled = false;
				}
				ChangeState(FallerState.land);
				break;
		}
		CheckIfInsideCamera();
	}

	void FindFloor()
	{
		//Find platform
		if(floorFound)
		{
			return;
		}
		// Twenty passes each take one unit off lookRange while a cast from one unit below still
		// reaches collisionMask. With a floor about 8 units down, lookRange shrinks from 20 until
		// the cast stops reaching it, and the remaining passes change nothing.
		for (int i = 0; i < 20; i++)
		{
			edgeBool = false;
			edgeBool |= Physics2D.Linecast(transform.position + Vector3.down, transform.position + Vector3.down * lookRange, collisionMask);
			if (edgeBool)
			{
				lookRange--;
			}
		}
		floorFound = true;
	}

	public void ChangeState(FallerState newState)
	{
		// Every change clears the Walk bool; Walking sets it again on entry.
		anim.SetBool(animBoolWalk, false);
		myState = newState;
	}

	void LookForPlayer()
	{
		//Look for player
		edgeBool = false;
		// The check starts at the enemy itself and only hits colliders on the Player layer, within
		// the range FindFloor left.
		edgeBool |= Physics2D.Linecast(transform.position, transform.position + Vector3.down * lookRange, LayerMask.GetMask(playerMask));
		Debug.DrawLine(transform.position + Vector3.down, transform.position + Vector3.down * lookRange, Color.red);

		if (edgeBool)
		{
			//speed if player below.
			rigidBody.velocity = Vector2.down * fallSpeed;
			ChangeState(FallerState.drop);
		
		}
	}

	void DropDown()
	{
		//Acceleration downwards.
		if (StateUpdated())
		{
			anim.SetTrigger(animTriggerSpawn);
			SoundEffectManager.instance.PlaySound(attackAudio,SettingsManager.instance.soundEffectVolume);
		}
		// Velocity is set again each frame, so the global slowdown factor scales the fall without
		// changing how fall speed is built up.
		fallSpeed += Time.deltaTime * dropAcceleration;
		rigidBody.velocity = Vector2.down * fallSpeed * pl_MagicCircle.instance.slowdownGlobalTimer;
		
	}

	void Walking()
	{
		//Walking Left/Right if touching side flips.
		if (StateUpdated())
		{
			anim.SetBool(animBoolWalk, true);

		}
		wallBool = false;

		// When the front wall check leaves the screen and the camera is not panning, the faller
		// turns around, which keeps it inside the current view.
		ll = Camera.main.WorldToScreenPoint(wallchecks[0].transform.position);
		if (ll.x < 0 || ll.x > Screen.width || ll.y < 0 || ll.y > Screen.height)
		{
			if (CameraScript.instance.cameraState != CameraScript.cameraStates.camHorizontal &&
			    CameraScript.instance.cameraState != CameraScript.cameraStates.camVertical &&
				enemyState != EnemyStates.outsideCamera)
			{
				ChangeDirection();
				FlipMe();
			}
		}
		
		RaycastHit2D hit = Physics2D.Linecast(wallchecks[0].position, wallchecks[1].position, collisionMask.value);
		
		// Because && binds tighter than ||, a hit counts as a wall unless its collider has a
		// parent and a FloatableLog above it, so logs do not turn the faller.
		if(!hit || hit.collider.transform.parent != null && hit.collider.GetComponentInParent<FloatableLog>()) 
		{
			wallBool = false;
		}
		else 
		{
			wallBool = true;
		}
		
		if(wallBool)
		{
			ChangeDirection();
			FlipMe();
		}

	}
	void LateUpdate()
	{
		switch (enemyState)
		{
			case(EnemyStates.normal):
				// This brings back the colliders and sprites hidden by a drop outside the view or
				// by water, once the enemy is normal and out of water.
				if (!boxCol.enabled && !IsUnderWater())
				{
					boxCol.enabled = true;
					sprRen.enabled = true;
					glowSprite.enabled = true;
					childCollision[1].enabled = true;
				}
				switch (myState)
				{
					case(FallerState.walk):
						MoveWalk();
						FlipMe();
						break;
				}
				break;
		}
	}
	
	void MoveWalk()
	{
		//Move in the walking direction, slowing down until the walk cycle restarts
		if (movementSpeed <= 0)
		{
			anim.Play(animBoolWalk, -1, 0);
			movementSpeed = startSpeed;
		}
		if (walkRight)
		{
			transform.position += transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
		}
		if (!walkRight)
		{
			transform.position -= transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
		}
		movementSpeed -= Time.deltaTime * 8f * pl_MagicCircle.instance.slowdownGlobalTimer;

	}

    private bool IsUnderWater()
    {
	    bool check = false;
	    // A linecast with the same start and end point tests only whether the position lies inside
	    // a Water-layer collider.
	    check |= UnityEngine.Physics2D.Linecast(transform.position, transform.position, LayerMask.GetMask(waterMask));
	    if (check)
	    {
		    sprRen.enabled = false;
		    glowSprite.enabled = false;
		    boxCol.enabled = false;
		    childCollision[1].enabled = false;
		    ChangeState(FallerState.land);
	    }

	    return check;
    }
            
	void Attack()
	{
		if (StateUpdated())
			anim.SetTrigger(animTriggerAttack);

	}

	//Function triggered by animation to spawn hitboxes
	public void SpawnHitbox(int lifeTimeInFrames)
	{
		// The box sits 1.9 units ahead along the sign of localScale.x and 0.55 below, 3 by 1 in
		// size; the frame count is divided by 60, so 30 frames become 0.5.
		Vector2 wallcentre = new Vector2(transform.position.x + transform.localScale.x * 1.9f, transform.position.y - .55f);
		Vector2 wallsize = new Vector2(3f, 1f);

		GameObject obj = new GameObject("Hitbox");

		EnemyHitbox hitbox = obj.AddComponent<EnemyHitbox>(); ;
		hitbox.Initialize(wallcentre, wallsize, 1, true, lifeTimeInFrames / 60f);
	}

	void FacePlayer()
	{
		//Spawned face left? Where is player right etc.
		GameObject obj = pl_Health.instance.gameObject;
		if (obj.transform.position.x > transform.position.x)
		{
			walkRight = true;
		}
		else
		{
			walkRight = false;
		}
	}

	//Align with ground after spawning
	void AlignWithFloor()
	{
		if (IsUnderWater())
		{
			return;
		}

		// A zero direction makes this a point query at edgeCheck, returning whatever collider
		// covers that spot.
		RaycastHit2D edgeCast = Physics2D.Raycast(edgeCheck.position, Vector2.zero);
		if (!edgeCast)
		{
			return;
		}
		float floorMaxY = edgeCast.collider.bounds.max.y;
		float originOffset = boxCol.size.y / 2;
		float heightOfSelf = floorMaxY + originOffset + waterHeightOffset;
		//Snap to ground after spawning
		transform.position = new Vector3(transform.position.x, 0, 0);
		transform.position += Vector3.up * heightOfSelf;
		//Spawn Particles at bottom of platform	(spray)
		objectPool.SpawnObject(new Vector2(transform.position.x, floorMaxY));
	}

	//TO Simplify state updates by filtering if it's new.
	bool StateUpdated()
	{
		if (currentState != myState)
		{
			currentState = myState;
			return true;
		}

		return false;
	}

	//Handles collision for player damage when falling AND platform Land asap
	void OnTriggerEnter2D(Collider2D collision)
	{
		// A layer-11 contact costs the player one health unless the faller is taking damage,
		// ignoring the player, or its collider is on cooldown.
		if(collision.gameObject.layer == 11 && myState != FallerState.takeDamage)
		{
			if (ignorePlayer || colliderCooldown)
				return;

			pl_Health.instance.TakeDamage(1);
		}		
		//Layer ground check
		if(collision.gameObject.layer == 4)
		{
			AlignWithFloor();
			ChangeState(FallerState.land);
			anim.SetTrigger(animTriggerLand);
			if(InsideCameraView.IsInsideView(this.gameObject.transform))
			{
				SoundEffectManager.instance.PlaySound(landAudio,SettingsManager.instance.soundEffectVolume);
			}
			rigidBody.isKinematic = true;
			rigidBody.velocity = Vector2.zero;

			//Turn towards player
			FacePlayer();
		}
		
		//Take damage if dropping onto stone walls or blocks
		if (myState == FallerState.drop )
		{
			// While dropping, health is set to 2 before the checks, so the 3-point hit from a
			// layer-8 wall or a block is larger than the health left.
			healthValue = 2;
			if (collision.gameObject.layer == 8)
			{ // Wall is stone wall
				ReceiveDamage(3, false, false, false);
				rigidBody.velocity = Vector2.zero;
			}
			else if (collision.gameObject.GetComponent<GenericBlockScript>() != null)
			{ // Wall is box, big stone or rope bridge
				ReceiveDamage(3, false, false, false);
				rigidBody.velocity = Vector2.zero;
			}
		}
	}

	/// <summary>Event called before camera has swiped - Disables the enemy and resets its fall.</summary>
	public void BeforeCameraSwipe()
	{
		if (IsUnderWater())
		{
			return;
		}
		// Calling StateUpdated right away marks disabled as current, and Update has no case for
		// it, so the faller does nothing until AfterCameraSwipe.
		ChangeState(FallerState.disabled);
		StateUpdated();
		fallSpeed = 5;
		rigidBody.velocity = Vector2.zero;

		if (enemyState == EnemyStates.outsideCamera)
		{
			// A faller that was out of view returns to the direction it started with.
			walkRight = startDirection;
			FlipMe();
		}
	}

	/// <summary>Event called after camera has swiped - Enables everything and prepares enemy for attacking.</summary>
	public void AfterCameraSwipe()
	{
		if (IsUnderWater())
		{
			return;
		}
		sprRen.enabled = true;
		glowSprite.enabled = true;
		// Idle is synced straight away, so no entry actions fire. floorFound stays true, so the
		// shortened lookRange is kept.
		ChangeState(FallerState.idle);
		StateUpdated();
		anim.SetTrigger(animTriggerIdle);
		healthValue = startHealth;
		anim.SetBool(animBoolWalk, false);
		fallSpeed = 5;
		rigidBody.velocity = Vector2.zero;
		CheckIfInsideCamera();

		walkRight = startDirection;
		FlipMe();
		
		

	}
}
