/*
 * Drives one dashing bird enemy as a per-frame state machine. After a wait it picks a screen edge,
 * shows a warning there for a second, then flies the bird straight across at the player's height
 * until it passes the other edge. Attacked sends it into a hit pause, after which it flies back
 * the way it came. Each state method runs its entry block once, guarded by comparing currentState
 * with myState; resetting currentState to none on a transition makes the next state's entry block
 * run. All timers share waitTimer and are scaled by the global slowdown factor, and nothing runs
 * while the camera is mid-transition or the player stands still.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AngryBirdEnemy : MonoBehaviour
{
  [HideInInspector]
  public SpriteRenderer sprRen;
  [HideInInspector]
  public CircleCollider2D boxCol;
  private Animator anim;

  public bool active = true;

  public AudioFiles dashAudio;

  public float birdSpeed;

  public LayerMask playerLayer;
  public GameObject bird;
  public GameObject warningIndicator;
  public float defaultWaitCooldown = 10f;
  public float hitWaitCooldown = 20f;
  private bool playerIsIdle = true;

  public bool hitPlayer;
  public BirdStates myState = BirdStates.waiting;
  /// <summary>
  /// Records which state's entry block has already run; none means the current state still has to
  /// run it.
  /// </summary>
  private BirdStates currentState = BirdStates.none;

  private Vector2 currentPoint;
  private Vector2 playerIdlePosition;
  /// <summary>
  /// -1 when the bird is on the camera's left, 1 on the right; it sets both the start edge and the
  /// flight direction.
  /// </summary>
  private int currentSide;
  /// <summary>
  /// Half-width in world units of the band around the camera's x, used both for spawning and for
  /// the off-screen test.
  /// </summary>
  private const float sideDistance = 20f;
  private float waitTimer = 0f;
  private float warningCooldown = 1f;
  private float hitCooldown = 2f;

  [SerializeField] private GlowLargeFades glowFades;

  public enum BirdStates
  {
    pickingPoint,
    warningPlayer,
    dashing,
    hit,
    leaving,
    waiting,
    none
  }

  // Use this for initialization
  void Start()
  {
    sprRen = bird.GetComponent<SpriteRenderer>();
    boxCol = bird.GetComponent<CircleCollider2D>();
    anim = bird.GetComponent<Animator>();

    sprRen.enabled = false;
    boxCol.enabled = false;

    // Unparenting lets the bird move in world space without following this object's transform.
    bird.transform.parent = null;

    // Reference spot for IsPlayerIdle: the bird stays frozen while the player is within 0.5 units
    // of where they stood here.
    playerIdlePosition = pl_Movement.instance.transform.position;
  }

  // Update is called once per frame
  void Update()
  {
    playerIsIdle = IsPlayerIdle();

    // The camera counts as settled only once its lerp has reached lerpTime, so the bird pauses
    // during camera transitions.
    if (CameraScript.instance.curLerp != CameraScript.instance.lerpTime)
    {
      active = false;
    }
    else
    {
      active = true;
    }

    if (!active || playerIsIdle)
    {
      return;
    }

    switch (myState)
    {
      case BirdStates.pickingPoint:
        PickAPoint();
        break;
      case BirdStates.warningPlayer:
        WarnPlayer();
        break;
      case BirdStates.dashing:
        Dash();
        break;
      case BirdStates.hit:
        GetHit();
        break;
      case BirdStates.leaving:
        LeaveScreen();
        break;
      case BirdStates.waiting:
        Wait();
        break;

      default:

        break;
    }
  }

  private void PickAPoint()
  {
    // The side comes from the bird's last position, so a bird that just left past the left edge
    // picks the left side again if the camera has not moved past it.
    currentSide = GetScreenPosition();
    currentPoint = SetCurrentPoint(currentSide);

    myState = BirdStates.warningPlayer;
  }

  private void WarnPlayer()
  {
    if (currentState != myState)
    {
      warningIndicator.transform.position = currentPoint;
      // A scale x of -currentSide mirrors the indicator to face inward, matching the bird's scale
      // set in Dash.
      warningIndicator.transform.localScale = new Vector2((currentSide * -1), 1);
      warningIndicator.SetActive(true);

      currentState = myState;

      // The sound plays 0.5 s after the warning starts, half of warningCooldown.
      StartCoroutine(PlayDashSound());

      glowFades.newState = GlowLargeFades.FadeStates.fadeIn;      
      glowFades.gameObject.transform.position = currentPoint;
    }

    waitTimer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

    if (waitTimer >= warningCooldown)
    {
      myState = BirdStates.dashing;
      currentState = BirdStates.none;

      warningIndicator.SetActive(false);
      waitTimer = 0f;
    }
  }

  private void Dash()
  {
    if (currentState != myState)
    {
      SetBirdPosition();
      glowFades.gameObject.transform.position = bird.transform.position;
      bird.transform.localScale = new Vector2((currentSide * -1), 1);
      anim.SetTrigger("Dash");
      sprRen.enabled = true;
      boxCol.enabled = true;
      hitPlayer = false;

      currentState = myState;
    }

    MoveBird();

    bool shouldLeave = CheckIfBirdIsOutsideScreen();

    if (shouldLeave)
    {
      sprRen.enabled = false;
      boxCol.enabled = false;

      myState = BirdStates.waiting;
      currentState = BirdStates.none;
    }
  }

  private void GetHit()
  {
    if (currentState != myState)
    {
      boxCol.enabled = false;

      anim.SetTrigger("Hit");

      currentState = myState;
    }

    waitTimer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

    if (waitTimer >= hitCooldown)
    {
      // Flipping the sprite turns the bird toward the way LeaveScreen will send it; LeaveScreen
      // flips it back once it is off screen.
      sprRen.flipX = !sprRen.flipX;
      anim.SetTrigger("Dash");

      waitTimer = 0f;
      myState = BirdStates.leaving;
      currentState = BirdStates.none;
    }
  }

  private void LeaveScreen()
  {
    if (currentState != myState)
    {
      // Reversing the side makes MoveBird carry the bird back toward the edge it came from.
      currentSide *= -1;

      currentState = myState;
    }

    MoveBird();

    bool shouldLeave = CheckIfBirdIsOutsideScreen();

    if (shouldLeave)
    {
      sprRen.flipX = !sprRen.flipX;
      sprRen.enabled = false;
      boxCol.enabled = false;
      myState = BirdStates.waiting;
      currentState = BirdStates.none;
    }
  }

  private void Wait()
  {
    // Fade out is set on every frame of the wait; WarnPlayer faded the glow in.
    glowFades.newState = GlowLargeFades.FadeStates.fadeOut;

    waitTimer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

    if (waitTimer >= defaultWaitCooldown)
    {
      myState = BirdStates.pickingPoint;
      waitTimer = 0f;
    }
  }

  private int GetScreenPosition()
  {
    if (bird.transform.position.x < Camera.main.transform.position.x)
    {
      return -1;
    }
    else
    {
      return 1;
    }
  }

  /// <summary>
  /// Example: camera at x=100 and side 1 gives (120, player y), exactly on the edge, which
  /// CheckIfBirdIsOutsideScreen does not yet count as outside.
  /// </summary>
  private Vector2 SetCurrentPoint(int currentSide)
  {
    Vector2 pos;

    float positionY = pl_Movement.instance.transform.position.y;

    pos = new Vector2(Camera.main.transform.position.x + sideDistance * currentSide, positionY);

    return pos;
  }

  private void SetBirdPosition()
  {
    bird.transform.position = currentPoint;
  }

  private void MoveBird()
  {
    // Side 1 moves the bird toward negative x and side -1 toward positive x, so a bird spawned on
    // either edge crosses toward the other.
    bird.transform.position += (birdSpeed * Vector3.left) * currentSide * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
  }

  private bool CheckIfBirdIsOutsideScreen()
  {
    // The bounds are strict: a bird exactly at camera x ± 20 still counts as on screen.
    float screenSideMin = Camera.main.transform.position.x - sideDistance;
    float screenSideMax = Camera.main.transform.position.x + sideDistance;
    float birdXPosition = bird.transform.position.x;

    if (birdXPosition < screenSideMin || birdXPosition > screenSideMax)
    {
      return true;
    }
    else
    {
      return false;
    }
  }

  /// <summary>
  /// Setting currentState to none makes GetHit run its entry block even if the bird was already in
  /// the hit state.
  /// </summary>
  public void Attacked()
  {
    myState = BirdStates.hit;
    currentState = BirdStates.none;
  }

  public bool IsPlayerIdle()
  {
    if (Vector2.Distance(pl_Movement.instance.transform.position, playerIdlePosition) > 0.5f)
    {
      return false;
    }
    else
    {
      return true;
    }
  }

  private IEnumerator PlayDashSound()
  {
    // This delay uses Unity's scaled time, not the slowdown factor used by the state timers.
    yield return new WaitForSeconds(0.5f);

    SoundEffectManager.instance.PlaySound(dashAudio, SettingsManager.instance.soundEffectVolume);
  }
}
