/*
 * Plays the opening credits while the player can already walk Saga sideways. Intro is a timed
 * coroutine that fades the logo and a presents line through FadeManager, then enables movement and
 * fades four name and title pairs in and out. Update reads the horizontal axis, a wall linecast
 * and the vertical velocity, and it advances the camera lerp. LateUpdate then moves Saga, fires
 * the fall and land triggers and eases the camera. When Saga leaves the screen, LateUpdate also
 * shifts the camera one room and slides Saga in. The fields perc, curLerp, horMove, wallCol and
 * floorCol carry state from Update to LateUpdate.
 */
using Rewired;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IntroSequence : MonoBehaviour
{
    InputManager inputMng;
    Rewired.Player rewiredPlayer;
    int horizontalInt;
    int jumpInt;
    int verticalInt;

    [Header("Saga Variables")]
    public GameObject sagaObject;
    public Transform[] wallChecks;
    bool wallCol;
    public float movementSpeed = 3f;
    float horMove;
    Animator anim;
    Vector2 sagaScale;
    bool allowedToMove;
    bool floorCol = true;
    [SerializeField]
    Rigidbody2D sagaRigidBody;

    [Header("Camera Variables")]
    public Camera myCam;
    private float screenX;
    private float screenY;
    private float roomSizeX = 40f;
    private float roomSizeY = 22f;
    private double perc;
    /// <summary>
    /// Seconds a room transition lasts; SlidePlayerDuringCameraSwipe uses the same duration for
    /// Saga's slide.
    /// </summary>
    private double lerpTime = 1.5;
    private double curLerp;
    private Vector3 playerScreenPos;
    private Vector3 camPos;
    private Vector3 camStartPos;
    private Vector3 nextCamPos;

    [Header("Intro Sequence")]
    public Image eldenLogo;
    public Text presentsText;
    public Text selnovikText;
    public Text selnovikTitel;
    public Text seldadorText;
    public Text seldadorTitel;
    public Text bgText;
    public Text bgTitel;
    public Text isacText;
    public Text isacTitel;
    public Text mirarenText;
    public Text mirarenTitel;
    private Vector2 outPos = new Vector2(0f, 360f);
    private Vector2 titelPos;
    private Vector2 namePos;
    [SerializeField]
    private RectTransform titelPosRect;
    [SerializeField]
    private RectTransform namePosRect;
    private float colorTimer;
    private float colorPerc;
    private bool falling;
    private bool talking;
    private bool landed;

    void Start()
    {
        titelPos = titelPosRect.localPosition;
        namePos = namePosRect.localPosition;

        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        horizontalInt = inputMng.horizontalInt;

        camStartPos = myCam.gameObject.transform.position;
        nextCamPos = myCam.gameObject.transform.position;

        // Starting at lerpTime makes perc 1, so the camera is at rest and input is not blocked on
        // the first frames.
        curLerp = lerpTime;

        anim = sagaObject.GetComponent<Animator>();
        anim.SetBool("IntroState", true);

        sagaScale = new Vector2(1f, 1f);

        // All credit texts are parked at outPos until Intro places them at the name and title
        // positions.
        presentsText.transform.localPosition = outPos;
        selnovikText.transform.localPosition = outPos;
        selnovikTitel.transform.localPosition = outPos;
        seldadorText.transform.localPosition = outPos;
        seldadorTitel.transform.localPosition = outPos;
        bgText.transform.localPosition = outPos;
        bgTitel.transform.localPosition = outPos;
        isacText.transform.localPosition = outPos;
        isacTitel.transform.localPosition = outPos;
        mirarenText.transform.localPosition = outPos;
        mirarenTitel.transform.localPosition = outPos;

        StartCoroutine(Intro());
    }

    // Update is called once per frame
    void Update()
    {
        // horMove stays 0 until Intro sets allowedToMove, so LateUpdate cannot walk Saga during
        // the logo part.
        if (allowedToMove)
        {
            SagaMovement();
        }

        CameraMovement();
    }

    void SagaMovement()
    {
        horMove = rewiredPlayer.GetAxis(horizontalInt);

        wallCol = false;
        // The layer mask holds only the Ground bit; a hit between the two wall check points blocks
        // horizontal movement in LateUpdate.
        wallCol |= Physics2D.Linecast(wallChecks[0].position, wallChecks[1].position, 1 << LayerMask.NameToLayer("Ground"));

        // Any downward velocity counts as airborne; standing still or rising counts as being on
        // the floor.
        if (sagaRigidBody.velocity.y < 0)
        {
            floorCol = false;
        }
        else
        {
            floorCol = true;
        }
    }

    void CameraMovement()
    {
        screenX = Screen.width;
        screenY = Screen.height;

        // Read before LateUpdate moves Saga, so the edge test there uses the position from before
        // this frame's movement.
        playerScreenPos = myCam.WorldToScreenPoint(sagaObject.transform.position);

        curLerp += Time.deltaTime;

        // Copying nextCamPos into camStartPos only at the end keeps the start of the lerp fixed
        // for the whole transition.
        if (curLerp >= lerpTime)
        {
            curLerp = lerpTime;
            camStartPos = nextCamPos;
        }

        // With lerpTime 1.5, after 0.75 s perc is 0.5 and the camera sits 20 units into a 40 unit
        // move.
        perc = curLerp / lerpTime;
    }

    void LateUpdate()
    {
        if (!landed)
        {
            if (!DialogGuiSaga.instance.dialogStarted)
            {
                // Horizontal input is ignored while a room transition runs, while a dialog is open
                // and for 0.1 s after landing.
                if (perc >= 1)
                {
                    if (horMove > 0.1f)
                    {
                        if (!wallCol)
                        {
                            // Moves along this component's transform.right at movementSpeed units
                            // per second; when touching a wall, only the facing changes.
                            sagaObject.transform.position += transform.right * movementSpeed * Time.deltaTime;
                            anim.SetFloat("IntroHorizontal", 1f);
                        }

                        sagaScale.x = 1;
                        sagaObject.transform.localScale = sagaScale;
                    }
                    else if (horMove < -0.1f)
                    {
                        if (!wallCol)
                        {
                            sagaObject.transform.position -= transform.right * movementSpeed * Time.deltaTime;
                            anim.SetFloat("IntroHorizontal", 1f);
                        }

                        sagaScale.x = -1;
                        sagaObject.transform.localScale = sagaScale;
                    }
                    else
                    {
                        anim.SetFloat("IntroHorizontal", 0);
                    }
                }
            }
        }
        // The falling flag makes each trigger fire once per fall: IntroFall on the first airborne
        // frame and IntroLand on the first grounded frame after it.
        if (!floorCol && !falling)
        {
            anim.SetTrigger("IntroFall");
            falling = true;
        }

        if(floorCol && falling)
        {
            anim.SetTrigger("IntroLand");
            falling = false;

            StartCoroutine(StopSagaOnLand());
        }

        if (nextCamPos.x != myCam.gameObject.transform.position.x || nextCamPos.y != myCam.gameObject.transform.position.y)
        {
            // Skipped when the camera already sits at nextCamPos in both x and y.
            myCam.gameObject.transform.position = Vector3.Lerp(camStartPos, nextCamPos, (float)perc);
        }

        camPos = transform.position;

        // Edge checks run only when no transition is in progress, so one crossing starts only one
        // room change.
        if (curLerp >= lerpTime)
        {
            // If Saga's screen x is at or past the right edge, the target moves one room right and
            // the lerp restarts.
            if (playerScreenPos.x >= screenX)
            {
                nextCamPos.x += roomSizeX;
                curLerp = 0;
                StartCoroutine(SlidePlayerDuringCameraSwipe(1));
            }

            if (playerScreenPos.x <= 0)
            {
                nextCamPos.x -= roomSizeX;
                curLerp = 0;
                StartCoroutine(SlidePlayerDuringCameraSwipe(-1));
            }
        }
    }

    /// <summary>
    /// Sets landed for 0.1 s, which blocks the movement branch in LateUpdate.
    /// </summary>
    IEnumerator StopSagaOnLand()
    {
        landed = true;

        yield return new WaitForSeconds(0.1f);

        landed = false;
    }

    /// <summary>
    /// Moves Saga one unit in dir (1 is right, -1 is left) over lerpTime while the walk animation
    /// plays, so Saga steps into the new room as the camera pans. The loop ends once the time is
    /// used up and then sets the idle animation.
    /// </summary>
    IEnumerator SlidePlayerDuringCameraSwipe(int dir)
    {
        Vector2 plStart = sagaObject.transform.position;
        Vector2 plEnd = new Vector2(sagaObject.transform.position.x + dir, sagaObject.transform.position.y);
        double myTime = lerpTime;
        double myCur = 0;

        while (true)
        {
            myCur += Time.deltaTime;
            if (myCur >= myTime)
            {
                anim.SetFloat("IntroHorizontal", 0);
                break;
            }

            double myPerc = myCur / myTime;
            anim.SetFloat("IntroHorizontal", 1);
            sagaObject.gameObject.transform.position = Vector2.Lerp(plStart, plEnd, (float)myPerc);

            yield return null;
        }
    }

    /// <summary>
    /// Fades both texts from startColor to endColor over one second. Progress lives in the shared
    /// fields colorTimer and colorPerc, so two fades must not overlap; Intro spaces them two
    /// seconds apart. Color.Lerp clamps its factor, so the last frame lands exactly on endColor.
    /// </summary>
    IEnumerator LerpTextColor(Text myText, Text myTitel, Color startColor,  Color endColor)
    {
        colorTimer = 0;
        colorPerc = 0;

        while (true)
        {
            myText.color = Color.Lerp(startColor, endColor, colorPerc);
            myTitel.color = Color.Lerp(startColor, endColor, colorPerc);

            if(colorPerc >= 1)
            {
                break;
            }

            colorTimer += Time.deltaTime;
            colorPerc = colorTimer / 1;

            yield return null;
        }
    }

    IEnumerator Intro()
    {
        yield return new WaitForSeconds(3f);

        // FadeManager coroutines run alongside this one; the waits here give each fade its time
        // before the next step.
        StartCoroutine(FadeManager.instance.FadeToBlack());

        yield return new WaitForSeconds(1f);

        eldenLogo.color = Color.black;

        presentsText.transform.localPosition = Vector2.zero;

        StartCoroutine(FadeManager.instance.FadeToClear());

        yield return new WaitForSeconds(1.5f);

        StartCoroutine(FadeManager.instance.FadeToBlack());

        yield return new WaitForSeconds(1f);

        eldenLogo.gameObject.SetActive(false);
        presentsText.transform.localPosition = outPos;

        StartCoroutine(FadeManager.instance.FadeToClear());

        allowedToMove = true;

        // StartCoroutine runs the fade up to its first yield right away, so the texts are already
        // transparent when they are moved into place below.
        StartCoroutine(LerpTextColor(selnovikText, selnovikTitel, Color.clear, Color.white));
        selnovikText.transform.localPosition = namePos;
        selnovikTitel.transform.localPosition = titelPos;

        yield return new WaitForSeconds(2f);

        // Faded texts stay at the name and title positions, and the next pair is drawn over them.
        StartCoroutine(LerpTextColor(selnovikText, selnovikTitel, Color.white, Color.clear));

        yield return new WaitForSeconds(2f);

        StartCoroutine(LerpTextColor(bgText, bgTitel, Color.clear, Color.white));
        bgText.transform.localPosition = namePos;
        bgTitel.transform.localPosition = titelPos;

        yield return new WaitForSeconds(2f);

        StartCoroutine(LerpTextColor(bgText, bgTitel, Color.white, Color.clear));

        yield return new WaitForSeconds(2f);

        StartCoroutine(LerpTextColor(isacText, isacTitel, Color.clear, Color.white));
        isacText.transform.localPosition = namePos;
        isacTitel.transform.localPosition = titelPos;

        yield return new WaitForSeconds(2f);

        StartCoroutine(LerpTextColor(isacText, isacTitel, Color.white, Color.clear));

        yield return new WaitForSeconds(2f);

        StartCoroutine(LerpTextColor(mirarenText, mirarenTitel, Color.clear, Color.white));
        mirarenText.transform.localPosition = namePos;
        mirarenTitel.transform.localPosition = titelPos;

        yield return new WaitForSeconds(2f);

        StartCoroutine(LerpTextColor(mirarenText, mirarenTitel, Color.white, Color.clear));

        yield return new WaitForSeconds(2f);
    }
}
