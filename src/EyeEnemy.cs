using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This class handles all the states of the EyeEnemy - this is a script that only
/// specifically applies to the Eye enemy, and is not universal to all enemies.
/// </summary>
public class EyeEnemy : EnemyBaseManager, IBeforeCameraSwipe, IAfterCameraSwipe
{
	public enum EyeState
	{
		closed,
		looking,
		firing,
		none
	}

	private const string animTriggerClosed = "Closed";
	private const string animTriggerOpen = "Open";
	private const string animTriggerFiring = "Firing";

	//State variables
	public EyeState myState = EyeState.none;
	EyeState currentState = EyeState.none;

	[Space]
	[Header("EyeEnemy variables")]
	//Projectile GameObject reference for instantiating
	public GameObject projectile;

	public AudioFiles searchAudio;
	private AudioSource searchSoundSource;
	//Distance from which the Eye Enemy can see the player and fire at them.
	public float lookRange;
	//How long the Eye Enemy looks for before returning to a closed state
	public float lookTime;
	//How long the Eye Enemy stays closed before looking again
	public float closedTime;
	private float timer;
	private bool down;
	private bool left;
	private bool right;
	private bool up;

	[Header("EyeEnemy variables")]
	[Header("Dungeon4 sprites")]
	public Sprite upSpr;
	public Sprite downSpr;
	public Sprite leftSpr;
	public Sprite rightSpr;
	public Sprite upLeftSpr;
	public Sprite upRightSpr;
	public Sprite downLeftSpr;
	public Sprite downRightSpr;

	[Header("Dungeon2 sprites")]
	public Sprite upSprD2;
	public Sprite downSprD2;
	public Sprite leftSprD2;
	public Sprite rightSprD2;
	public Sprite upLeftSprD2;
	public Sprite upRightSprD2;
	public Sprite downLeftSprD2;
	public Sprite downRightSprD2;

	[Header("Mountain sprites")]
	public Sprite upSprM;
	public Sprite downSprM;
	public Sprite leftSprM;
	public Sprite rightSprM;
	public Sprite upLeftSprM;
	public Sprite upRightSprM;
	public Sprite downLeftSprM;
	public Sprite downRightSprM;

	[Space]
	//Environment based variants
	public AnimatorOverrideController dungeonTwoAnimator;
	public AnimatorOverrideController mountainsAnimator;
	[Space]
	public Sprite dungeonTwoBackground;
	private GameObject background;


	//Object pooling script for instantiating
	private ObjectPool objectPool;

	void Awake()
	{
		//locating script components
		anim = GetComponent<Animator>();
		sprRen = GetComponent<SpriteRenderer>();
		objectPool = new ObjectPool(projectile,this.transform,1);
		//Setting back variables
		startPos = transform.position;
		startDirection = true;
		background = transform.GetChild(0).gameObject;
	}

	void Start()
	{
		ignorePlayer = true;
		// Recorded here so IsPlayerIdle can compare later positions against where the player stood
		// at load.
		playerIdlePosition = pl_Movement.instance.transform.position;
		CheckArea();
	}

	private void CheckArea()
	{
		string activeScene = SceneManager.GetActiveScene().name;

		switch(activeScene)
		{
			case ("Dungeon2"):
				SetSprite(activeScene);
				AdjustBackground();
				SetDungeonTwoSprites();
				break;
			
			case ("Mountains"):
				SetSprite(activeScene);
				SetMountainsSprites();
				break;

			case ("Central"):
				// Central reuses the Mountains animator and sprites.
				SetSprite("Mountains");
				SetMountainsSprites();
				break;

			default:
				break;
		}
	}

	private void SetSprite(string sceneName)
	{
		switch(sceneName)
		{
			case ("Dungeon2"):
				anim.runtimeAnimatorController = dungeonTwoAnimator;
				// The background child is given the eye's own material so both render the same way
				// in Dungeon2.
				background.GetComponent<Renderer>().material = GetComponent<Renderer>().material;
				break;

			case ("Mountains"):
				anim.runtimeAnimatorController = mountainsAnimator;
				break;

			default:
				break;
		}
	}

	private void AdjustBackground()
	{
		SpriteRenderer bgSprRen = background.GetComponent<SpriteRenderer>();
		bgSprRen.sprite = dungeonTwoBackground;
		bgSprRen.color = Color.white;
		background.transform.localPosition = Vector3.zero;
		background.transform.localScale = Vector3.one;
	}

	private void SetDungeonTwoSprites()
	{
		upSpr = upSprD2;
		downSpr = downSprD2;
		leftSpr = leftSprD2;
		rightSpr = rightSprD2;

		upLeftSpr = upLeftSprD2;
		upRightSpr = upRightSprD2;
		downLeftSpr = downLeftSprD2;
		downRightSpr = downRightSprD2;
	}

	private void SetMountainsSprites()
	{
		upSpr = upSprM;
		downSpr = downSprM;
		leftSpr = leftSprM;
		rightSpr = rightSprM;

		upLeftSpr = upLeftSprM;
		upRightSpr = upRightSprM;
		downLeftSpr = downLeftSprM;
		downRightSpr = downRightSprM;
	}

	void Update()
	{
		CheckIfInsideCamera();
		// ignorePlayer is only cleared once the player stops being idle, so a player standing
		// still at the spawn point after a swipe is not fired at.
		if(!IsPlayerIdle())
		{
			ignorePlayer = false;
		}
		StateHandler();
	}

	/// <summary>
	/// This is the switch that runs the current state.</summary>
	private void StateHandler()
	{
		//Override for when it's outside the camera.
		if(enemyState == EnemyStates.outsideCamera)
		{
			// Setting both myState and currentState here means Closed() will not replay the close
			// trigger or reset the timer when the eye comes back into view.
			if(myState != EyeState.closed)
			{
				myState = EyeState.closed;
				currentState = EyeState.closed;
				anim.enabled = true;

				anim.ResetTrigger(animTriggerOpen);
				anim.SetTrigger(animTriggerClosed);
				// Starting at a random point between 0 and closedTime - 1 staggers eyes so they do
				// not all reopen together; with closedTime 3 the eye reopens after 0 to 2 seconds
				// more, scaled by slowdownGlobalTimer.
				timer = Random.Range(0, closedTime - 1f);
			}
			return;
		}

	  	switch(myState)
        {
			case (EyeState.closed):
				Closed();
				break;

			case (EyeState.looking):
				anim.enabled = true;
				Looking();
				break;

			case (EyeState.firing):
				Firing();
				break;

			default:
				break;
      	}
	}

	private void Closed()
	{
		if(myState != currentState)
		{
			anim.enabled = true;
			anim.ResetTrigger(animTriggerOpen);
			anim.SetTrigger(animTriggerClosed);
			// Same staggered start as the outside-camera override; a closedTime under 1 makes the
			// range upper bound negative.
			timer = Random.Range(0, closedTime-1f);
			currentState = myState;
		}
		// Multiplying by slowdownGlobalTimer makes the magic-circle slowdown stretch the closed
		// period.
		timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
		if(timer > closedTime)
		{
			myState = EyeState.looking;
		}
	}

	private void Looking()
	{
		if(myState != currentState)
		{
			anim.enabled = true;
			anim.SetTrigger(animTriggerOpen);
			timer = 0;
			if(searchAudio != null)
			{
				searchSoundSource = SoundEffectManager.instance.PlaySound(searchAudio,SettingsManager.instance.soundEffectVolume);
			}
			currentState = myState;
		}
		if(!ignorePlayer)
		{
			//Init float for distance
			float distToPlayer = Vector2.Distance(transform.position,pl_Movement.instance.transform.position);
			//Looking timer & if player close enough and not crouching or ignore fire.
			if(distToPlayer < lookRange && !pl_Movement.instance.crouching && timer >= 1.1f)
			{	//If player is close enough, goes into firing mode.
				myState = EyeState.firing;
			}
		}
		timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
		// The eye closes after lookTime whether or not it saw the player.
		if(timer > lookTime)
		{
			myState = EyeState.closed;
		}
	}

	private void Firing()
  	{
		if(myState != currentState)
		//First find the direction of the player and set the matching attack sprite.
		{
			CheckPlayerPosition();
			// The animator is disabled so it does not overwrite the directional attack sprite set
			// next.
			anim.enabled = false;
    	SetAttackSprite();
			//Reset timer and start the attack, which transitions to closed at the end.
			timer = 0;
			// Stopping by name first keeps only one AttackPhase running; StartCoroutine with a
			// string is required for StopCoroutine by name to match it.
			StopCoroutine("AttackPhase");
			StartCoroutine("AttackPhase");
			
			//Sound to go with the attack.
			SoundEffectManager.instance.PlaySound(attackAudio,SettingsManager.instance.soundEffectVolume);
	
			currentState = myState;
		}
    
	}

	void CheckPlayerPosition()
	{
		Vector2 playerPos = pl_Movement.instance.transform.position;
		Vector2 eyePos = transform.position;

		down = false;
		left = false;
		right = false;
		up = false;
		bool checker = false;

		// Tests a 2 unit offset first, then 1; the loop stops at the first offset that sets any
		// direction. A player within 1 unit on both axes sets none, so the sprite is left
		// unchanged.
		for (int i = 2; i > 0; i--)
		{
			if(playerPos.y <= eyePos.y - i)
			{
				down = true;
				checker = true;
			}
			else if(playerPos.y >= eyePos.y + i)
			{
				up = true;
				checker = true;
			}
			
			if(playerPos.x <= eyePos.x - i)
			{
				left = true;
				checker = true;
			}
			else if(playerPos.x >= eyePos.x + i)
			{
				right = true;
				checker = true;
			}
			if(checker)
			{
				break;
			}
		}
	}

	void SetAttackSprite()
	{
		// Diagonals are checked before single directions, since up and left can both be true at
		// once.
		if(up && left)
		{
			sprRen.sprite = upLeftSpr;
		}
		else if(up && right)
		{
			sprRen.sprite = upRightSpr;
		}
		else if(down && left)
		{
			sprRen.sprite = downLeftSpr;
		}
		else if(down && right)
		{
			sprRen.sprite = downRightSpr;
		}
		else if(up)
		{
			sprRen.sprite = upSpr;
		}
		else if(down)
		{
			sprRen.sprite = downSpr;
		}
		else if(left)
		{
			sprRen.sprite = leftSpr;
		}
		else if(right)
		{
			sprRen.sprite = rightSpr;
		}
	}

	/// <summary>Perform the attack and transition to closed state after total time.</summary>
	private IEnumerator AttackPhase()
	{
		Vector2 spawnPos = new Vector2(this.transform.position.x, this.transform.position.y);
		GameObject tempObj = objectPool.SpawnObject(spawnPos);
		KlokiProjectile kProj = tempObj.GetComponent<KlokiProjectile>();
		
		//Stop the search sound so it doesn't keep playing.
		if(searchSoundSource != null)
		{
			searchSoundSource.Stop();
		}

		kProj.damageValue = damageValue;
		kProj.moveDirection.position = transform.position;
		// LookAt on moveDirection aims the projectile at the player's position at the moment of
		// firing, not a tracked target.
		kProj.moveDirection.LookAt(pl_Movement.instance.transform);

		SoundEffectManager.instance.PlaySound(attackAudio,SettingsManager.instance.soundEffectVolume);

		// Dividing by the slowdown factor keeps the one second wait in game time; at a factor of
		// 0.5 it lasts two real seconds.
		yield return new WaitForSeconds(1f/pl_MagicCircle.instance.slowdownGlobalTimer);
		anim.SetTrigger(animTriggerClosed);
		myState =  EyeState.closed;
    }

	/// <summary>Event called before camera has swiped. Sets state to closed.</summary>
	public void BeforeCameraSwipe()
	{
		// Set state to closed
		myState = EyeState.closed;

		// Active pooled projectiles are hidden so none carry across to the next screen.
		foreach (GameObject fireball in objectPool.activeObjects) {
			fireball.SetActive(false);
		}
	}

	/// <summary>Event called after camera has swiped. Sets ignorePlayer to true.</summary>
	public void AfterCameraSwipe()
	{
		// The eye ignores the player on the new screen until they move.
		ignorePlayer = true;
	}
}
