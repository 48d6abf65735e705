/*
 * Moves a Unity camera one room at a time and keeps the player, spells, enemies and parallax
 * layers in step with it. When no slide is running and Update finds the player's screen position
 * outside the screen, LateUpdate moves nextCamPos by one room, sets curLerp to 0, and starts a
 * coroutine that slides the player and saves assist data. Update then advances curLerp and works
 * out perc, and LateUpdate uses perc to interpolate the camera and up to five parallax layers from
 * their start to their end positions. When curLerp reaches lerpTime, Update hands control back to
 * the player, makes the end positions the new starts, and notifies the ScrollCamRoom under the
 * camera. Between slides, a horizontal or vertical follow mode can track the player inside set
 * limits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraScript : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so other scripts should read it from Start onward.
    /// </summary>
    public static CameraScript instance;
    
    Camera myCam;
    pl_Movement playerMovement;
    pl_AttackMagic playerMagic;
    GameObject playerGO;
    Vector3 playerScreenPos;
    [HideInInspector]
    public CameraSlidingDirection latestCameraSlidingDirection;

    /// <summary>
    /// Distance the camera target moves on one horizontal slide; a slide right from x 0 aims at x
    /// 40.
    /// </summary>
    float roomSizeX = 40;
    /// <summary>
    /// Distance the camera target moves on one vertical slide.
    /// </summary>
    float roomSizeY = 22;

    /// <summary>
    /// Camera position at the start of the current slide; LateUpdate interpolates from here toward
    /// nextCamPos.
    /// </summary>
    public Vector3 camStartPos;
    /// <summary>
    /// Camera target. Slides add one room to it, follow modes ease it toward the player, and
    /// SaveAssistVariables stores it as the respawn camera position.
    /// </summary>
    public Vector3 nextCamPos;

    float screenX;
    float screenY;

    [System.Serializable]
    public enum CameraSlidingDirection {
        up,
        down,
        left,
        right
    }

    /// <summary>
    /// Mode chosen in LateUpdate once no slide is running: camStatic stays put, camHorizontal runs
    /// HorizontalFollow and camVertical runs VerticalFollow.
    /// </summary>
    public enum cameraStates{
        camStatic,
        camHorizontal,
        camVertical,
    }

    [Header("Scrolling Camera Variables")]
    public cameraStates cameraState;
    /// <summary>
    /// Mode that cameraState is reset to on every frame with no slide running (see SavedVariables),
    /// so the mode has to be changed through this field.
    /// </summary>
    cameraStates savedCameraState;
    float scrollSpeedY;
    float scrollSpeedX;
    float maxDeadZoneX;
    float minDeadZoneX;
    float minDeadZoneY;
    float maxDeadZoneY;
    float outerMaxDeadZoneX;
    float outerMinDeadZoneX;
    Vector3 camPos;
    /// <summary>
    /// Follow limits. HorizontalFollow clamps x between minX and maxX. VerticalFollow treats minY
    /// as the upper limit and maxY as the lower one.
    /// </summary>
    public float minX;
    public float maxX;
    public float minY;
    public float maxY;
    public float currentScrollSpeed;

    /// <summary>
    /// Progress of the current slide from 0 to 1, computed in Update and read in LateUpdate, which
    /// Unity runs after Update.
    /// </summary>
    private double perc;
    /// <summary>
    /// Seconds into the current slide, clamped at lerpTime. Setting it to 0 starts a slide, and
    /// being equal to lerpTime means no slide is running.
    /// </summary>
    public double curLerp;
    public double lerpTime = 0.5d;
    /// <summary>
    /// Scales how fast curLerp grows. The slide coroutines count plain Time.deltaTime, so any value
    /// other than 1 makes them last a different time from the camera slide.
    /// </summary>
    public float secretLerpMultiplier = 1;

    [HideInInspector]
    public bool inMusicBoxRoom;

    /// <summary>
    /// Start and end of a bubble the player stands on, moved along during a vertical slide.
    /// </summary>
    Vector2 bStart;
    Vector2 bEnd;

    /// <summary>
    /// Start and end of the spawned block, moved along during a horizontal slide.
    /// </summary>
    Vector2 blockStart;
    Vector2 blockEnd;

    /// <summary>
    /// Holds the bubble being carried during a vertical slide. It is set only when the player
    /// stands on it and is cleared when the slide ends.
    /// </summary>
    BubbleScript myBubble;

    Vector2 breathBubbleStart;
    Vector2 breathBubbleEnd;
    Transform breathBubbleObject;

    /// <summary>
    /// False from the start of a slide until Update has run its end-of-slide step, so that step
    /// runs once per slide.
    /// </summary>
    bool triggerPlayerMovement = true;

    public GameObject parallaxObject;
    /// <summary>
    /// Each parallax object has a start and end pair that LateUpdate interpolates between. Slides
    /// move only the end, and Update copies end to start when the slide finishes.
    /// </summary>
    public Vector2 parStart;
    public Vector2 parEnd;
    public GameObject secondParallaxObject;
    public Vector2 secondParStart;
    public Vector2 secondParEnd;
    public GameObject thirdParallaxObject;
    public Vector2 thirdParStart;
    public Vector2 thirdParEnd;
    public GameObject fourthParallaxObject;
    public Vector2 fourthParStart;
    public Vector2 fourthParEnd;
    public GameObject fiveParallaxObject;
    public Vector2 fiveParStart;
    public Vector2 fiveParEnd;

    [SerializeField]
    GameObject dungeonParallaxObject;

    public EventDungeonThreeManager dungeonThreeManager;
    public EventCentralParallax latestCentralParallax;

    [Space]
    public GameObject grid;
    bool gridVisible;

    public List<EnemyBaseManager> enemiesInLevel = new List<EnemyBaseManager>();
    public List<EventTriggerAfterCameraSwipe> cameraSwipeEventsInLevel = new List<EventTriggerAfterCameraSwipe>();
    public List<GameObject> worldObjects = new List<GameObject>();

    public float flippedDelay = 1f;
    public float upsideDownDelay = 1f;

    [Header("Parallax")]
    public bool scrollParallax = true;
    public float parallaxScrollDividerY = 2f;
    [Space]
    public List<GameObject> backgroundLayers = new List<GameObject>();

    public enum HorizontalFollowStates{
        followInnerLeft,
        followInnerRight,
        lerpSwitchSide,
    }
    /// <summary>
    /// Set on each horizontal slide: followInnerLeft after leaving to the right, followInnerRight
    /// after leaving to the left.
    /// </summary>
    public HorizontalFollowStates horizFollowState;
    Vector3 innerMaxWorldPos;

    [HideInInspector]
    public bool antiAssistRoom;

    void Awake(){
        instance = this;
    }

    void Start(){
        // The player singletons must already exist here; the camera reads the player's position
        // every frame.
        playerMovement = pl_Movement.instance;
        playerMagic = pl_AttackMagic.instance;
        playerGO = playerMovement.gameObject;
        myCam = gameObject.GetComponent<Camera>();
        camStartPos = transform.position;
        nextCamPos = transform.position;
        // Starting with curLerp equal to lerpTime means no slide runs when the scene opens.
        curLerp = lerpTime;
        if (parallaxObject != null) {
            parStart = parallaxObject.transform.position;
            parEnd = parallaxObject.transform.position;
        }
        if (secondParallaxObject != null) {
            secondParStart = secondParallaxObject.transform.position;
            secondParEnd = secondParallaxObject.transform.position;
        }
        if (thirdParallaxObject != null) {
            thirdParStart = thirdParallaxObject.transform.position;
            thirdParEnd = thirdParallaxObject.transform.position;
        }
        if (fourthParallaxObject != null) {
            fourthParStart = fourthParallaxObject.transform.position;
            fourthParEnd = fourthParallaxObject.transform.position;
        }
        if (fiveParallaxObject != null) {
            fiveParStart = fiveParallaxObject.transform.position;
            fiveParEnd = fiveParallaxObject.transform.position;
        }
        // Makes the inspector's starting mode the value SavedVariables keeps restoring.
        savedCameraState = cameraState;

        // Enemies are collected after half a second, so those created before then are included.
        StartCoroutine("FindEnemies", .5f);
        FindCameraSwipeEvents();

        scrollSpeedX = 10;

        // The short delay gives backgrounds time to appear before they are switched off.
        if(SystemSaveSettings.instance.removeBackground == 1){
            Invoke("ParallaxDelay", .2f);
        }

        // Needs at least one underwater bubble. Their parent is the object carried along with the
        // player during slides.
        breathBubbleObject = pl_Health.instance.underwaterBubbles[0].transform.parent;

        // Delayed so room triggers are in place before the first room is notified.
        Invoke("TriggerEnteredRoom", .5f);
    }

    void ParallaxDelay() {
        ManageOnOffParallax(false);
    }

    /// <summary>
    /// Adds to enemiesInLevel without clearing it, so running it again would list enemies twice.
    /// </summary>
    IEnumerator FindEnemies(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        EnemyBaseManager[] enemylist = (EnemyBaseManager[])FindObjectsOfType(typeof(EnemyBaseManager));
        for (int i = 0; i < enemylist.Length; i++)
        {
            enemiesInLevel.Add(enemylist[i]);
        }
    }

    /// <summary>
    /// Collects once, at Start, every object that should react after each camera slide.
    /// </summary>
    void FindCameraSwipeEvents() {
        EventTriggerAfterCameraSwipe[] camswipes = (EventTriggerAfterCameraSwipe[])FindObjectsOfType(typeof(EventTriggerAfterCameraSwipe));
        for (int i = 0; i < camswipes.Length; i++)
        {
            cameraSwipeEventsInLevel.Add(camswipes[i]);
        }
    }

    /// <summary>
    /// Jumps straight to a position. Setting start, target and transform to the same point, with
    /// curLerp at lerpTime, stops LateUpdate from starting a slide or lerping toward it. Parallax
    /// start and end values are left unchanged.
    /// </summary>
    public void InstantlyMoveCamera(float xPos, float yPos){
        nextCamPos = new Vector3(xPos, yPos, -10);
        camStartPos = new Vector3(xPos, yPos, -10);
        curLerp = lerpTime;
        transform.position = new Vector3(xPos, yPos, -10);

        TriggerEnteredRoom();
    }

    void Update(){
        
        // Read every frame, so the edge checks stay correct if the window is resized.
        screenX = Screen.width;
        screenY = Screen.height;

        // Screen position of the player before the camera moves this frame. LateUpdate compares it
        // with 0 and the screen size to detect that the player has left the room.
        playerScreenPos = myCam.WorldToScreenPoint(playerMovement.gameObject.transform.position);

        curLerp += secretLerpMultiplier * Time.deltaTime;
        // At the end of a slide, and on every frame with no slide running, curLerp is clamped and
        // the follow mode is restored.
        if(curLerp >= lerpTime){
            curLerp = lerpTime;
            SavedVariables();

            // Runs once per slide, on the first frame after it ends: it gives control back to the
            // player, re-enables the bubble, makes every end position the new start, and notifies
            // the new room.
            if (!triggerPlayerMovement) {
                camStartPos = nextCamPos;
                AdjustAtStartOfCameraSwipe(true, true);

                if(playerMagic.spawnedBubble != null){
                    playerMagic.spawnedBubble.GetComponent<BubbleScript>().enabled = true;
                    myBubble = null;
                }
                parStart = parEnd;
                secondParStart = secondParEnd;
                thirdParStart = thirdParEnd;
                fourthParStart = fourthParEnd;
                fiveParStart = fiveParEnd;

                TriggerEnteredRoom();
            }
        }

        // With lerpTime 0.5 and curLerp 0.25, perc is 0.5 and the camera sits halfway, for example
        // at x 20 on a slide from 0 to 40.
        perc = curLerp / lerpTime;

        // The grid is shown or hidden before the key is checked, so a press of G shows on the next
        // frame.
        if(grid != null){
            grid.SetActive(gridVisible);
            if(Input.GetKeyDown(KeyCode.G)){
                gridVisible = !gridVisible;
            }
        }
        
    }

    /// <summary>
    /// A ray of length 0 only picks up colliders at the camera's own position. The mask limits it
    /// to the "Ignore Raycast" layer, where every ScrollCamRoom found is told the room was entered.
    /// </summary>
    void TriggerEnteredRoom(){
        RaycastHit2D[] rayHitsCheckScript = Physics2D.RaycastAll(transform.position, Vector2.right, 0, 1 << LayerMask.NameToLayer("Ignore Raycast"));
            foreach (RaycastHit2D help in rayHitsCheckScript) 
            {
                ScrollCamRoom myScript = help.collider.GetComponent<ScrollCamRoom>();

                if(myScript != null){
                    myScript.RoomEntered();
                }
            }
    }

    /// <summary>
    /// The camera moves in LateUpdate, after the player has moved in Update.
    /// </summary>
    void LateUpdate(){
        // Lerps only while the target differs from the camera. When perc is 1 this puts the camera
        // exactly on nextCamPos.
        if(nextCamPos.x != transform.position.x || nextCamPos.y != transform.position.y){
            transform.position = Vector3.Lerp(camStartPos, nextCamPos, (float)perc);

            if (parallaxObject != null && scrollParallax) {
                // The Vector2 pairs become Vector3 with z at 0, so a layer being interpolated is
                // placed at z 0.
                parallaxObject.transform.position = Vector3.Lerp(parStart, parEnd, (float)perc);
            }
            if (secondParallaxObject != null && scrollParallax) {
                secondParallaxObject.transform.position = Vector3.Lerp(secondParStart, secondParEnd, (float)perc);
            }
            if (thirdParallaxObject != null && scrollParallax) {
                thirdParallaxObject.transform.position = Vector3.Lerp(thirdParStart, thirdParEnd, (float)perc);
            }
            if (fourthParallaxObject != null && scrollParallax) {
                fourthParallaxObject.transform.position = Vector3.Lerp(fourthParStart, fourthParEnd, (float)perc);
            }
            if (fiveParallaxObject != null && scrollParallax) {
                fiveParallaxObject.transform.position = Vector3.Lerp(fiveParStart, fiveParEnd, (float)perc);
            }
        }

        camPos = transform.position;

        // Edges are checked only when no slide is running. The four checks are separate ifs, so a
        // player past two edges at once moves the target on both axes and starts two slide
        // coroutines.
        if(curLerp >= lerpTime)
        {
            //RIGHT
            if (playerScreenPos.x >= screenX){
                // The player has crossed the right edge, so the target moves one room right.
                nextCamPos.x += roomSizeX;
                latestCameraSlidingDirection = CameraSlidingDirection.right;

                if(ParallaxSystem.instance != null && scrollParallax){
                    // Each layer moves the room width divided by its own divider; with a divider
                    // of 4 a layer moves 10 while the camera moves 40.
                    parEnd.x += roomSizeX / ParallaxSystem.instance.parallaxHorizontalDivider;
                    secondParEnd.x += roomSizeX / ParallaxSystem.instance.secondParallaxHorizontalDivider;
                    thirdParEnd.x += roomSizeX / ParallaxSystem.instance.thirdParallaxHorizontalDivider;
                    fourthParEnd.x += roomSizeX / ParallaxSystem.instance.fourthParallaxHorizontalDivider;
                    fiveParEnd.x += roomSizeX / ParallaxSystem.instance.fifthParallaxHorizontalDivider;
                }

                horizFollowState = HorizontalFollowStates.followInnerLeft;

                // Order matters here. curLerp = 0 starts the slide, then the player is frozen, the
                // room is reset, and finally the coroutine runs SaveAssistVariables straight away
                // with nextCamPos and the parallax ends already set for the new room.
                curLerp = 0;
                AdjustAtStartOfCameraSwipe(false, false);
                ResetObjectsDuringSwipe();
                // Moves the player one unit further right so they arrive inside the new room.
                StartCoroutine(SlidePlayerDuringCameraSwipe(1, 0));
            }
            //LEFT
            if (playerScreenPos.x <= 0){
                nextCamPos.x -= roomSizeX;
                latestCameraSlidingDirection = CameraSlidingDirection.left;

                if(ParallaxSystem.instance != null && scrollParallax){
                    parEnd.x -= roomSizeX / ParallaxSystem.instance.parallaxHorizontalDivider;
                    secondParEnd.x -= roomSizeX / ParallaxSystem.instance.secondParallaxHorizontalDivider;
                    thirdParEnd.x -= roomSizeX / ParallaxSystem.instance.thirdParallaxHorizontalDivider;
                    fourthParEnd.x -= roomSizeX / ParallaxSystem.instance.fourthParallaxHorizontalDivider;
                    fiveParEnd.x -= roomSizeX / ParallaxSystem.instance.fifthParallaxHorizontalDivider;
                }

                horizFollowState = HorizontalFollowStates.followInnerRight;

                curLerp = 0;
                AdjustAtStartOfCameraSwipe(false, false);
                ResetObjectsDuringSwipe();
                // Moves the player one unit left.
                StartCoroutine(SlidePlayerDuringCameraSwipe(-1, 0));
            }
            //UP
            if (playerScreenPos.y >= screenY){
                nextCamPos.y += roomSizeY;
                latestCameraSlidingDirection = CameraSlidingDirection.up;

                if(ParallaxSystem.instance != null && scrollParallax){
                    parEnd.y += roomSizeY / ParallaxSystem.instance.parallaxVerticalDivider;
                    secondParEnd.y += roomSizeY / ParallaxSystem.instance.secondParallaxVerticalDivider;
                    thirdParEnd.y += roomSizeY / ParallaxSystem.instance.thirdParallaxVerticalDivider;
                    fourthParEnd.y += roomSizeY / ParallaxSystem.instance.fourthParallaxVerticalDivider;
                    fiveParEnd.y += roomSizeY / ParallaxSystem.instance.fifthParallaxVerticalDivider;
                }

                curLerp = 0;
                AdjustAtStartOfCameraSwipe(false, false);
                ResetObjectsDuringSwipe();
                // Vertical slides pass dir 0, so the player stays put horizontally and only a
                // bubble under them is carried along.
                StartCoroutine(SlidePlayerDuringCameraSwipe(0, 1));
            }
            //DOWN
            if (playerScreenPos.y <= 0){
                nextCamPos.y -= roomSizeY;
                latestCameraSlidingDirection = CameraSlidingDirection.down;

                if(ParallaxSystem.instance != null && scrollParallax){
                    parEnd.y -= roomSizeY / ParallaxSystem.instance.parallaxVerticalDivider;
                    secondParEnd.y -= roomSizeY / ParallaxSystem.instance.secondParallaxVerticalDivider;
                    thirdParEnd.y -= roomSizeY / ParallaxSystem.instance.thirdParallaxVerticalDivider;
                    fourthParEnd.y -= roomSizeY / ParallaxSystem.instance.fourthParallaxVerticalDivider;
                    fiveParEnd.y -= roomSizeY / ParallaxSystem.instance.fifthParallaxVerticalDivider;
                }

                curLerp = 0;
                AdjustAtStartOfCameraSwipe(false, false);
                ResetObjectsDuringSwipe();
                StartCoroutine(SlidePlayerDuringCameraSwipe(0, -1));
            }
        }



        // Follow modes run only when no slide is running, so they never fight the slide lerp.
        switch (cameraState)
        {
            case cameraStates.camHorizontal:
                if(curLerp >= lerpTime){
                    HorizontalFollow();
                }
                break;
            case cameraStates.camVertical:
                if(curLerp >= lerpTime){
                    VerticalFollow();
                }
                break;
            case cameraStates.camStatic:
                break;
        }
    }

    /// <summary>
    /// newMinX and newMaxX become the x limits in horizontal mode and the y limits in vertical
    /// mode. The new mode takes effect right away and is also what SavedVariables keeps restoring.
    /// </summary>
    public void ChangeCameraSettings(float newMinX, float newMaxX, cameraStates newCamState)
    {
        savedCameraState = newCamState;
        switch (savedCameraState)
        {
            case cameraStates.camStatic:
                cameraState = savedCameraState;
                break;
            case cameraStates.camVertical:
                minY = newMinX;
                maxY = newMaxX;
                break;
            case cameraStates.camHorizontal:
                minX = newMinX;
                maxX = newMaxX;
                break;
        }
        cameraState = savedCameraState;
    }


    /// <summary>
    /// Runs every frame with no slide running, so setting cameraState directly is undone the next
    /// such frame.
    /// </summary>
    void SavedVariables()
    {
        cameraState = savedCameraState;
    }

    /// <summary>
    /// Moves nextCamPos toward the player's x while the player is inside the limits, or while the
    /// camera has not yet reached the limit on the player's side. Each frame it covers 20·deltaTime
    /// of the gap, about a third at 60 fps.
    /// </summary>
    void HorizontalFollow()
    {
        if ((playerGO.transform.position.x <= maxX && playerGO.transform.position.x >= minX) ||
            (playerGO.transform.position.x > maxX && transform.position.x != maxX) ||
            (playerGO.transform.position.x < minX && transform.position.x != minX))
        {
            Vector3 camTarget = new Vector3(playerGO.transform.position.x, camPos.y, -10);
            nextCamPos = Vector3.Lerp(nextCamPos, camTarget, 20 * Time.deltaTime);
        }
        // Once the camera is past a limit, it is sent back to that limit.
        if (transform.position.x < minX)
        {
            nextCamPos = new Vector3(minX, camPos.y, -10);
            camStartPos = transform.position;
            currentScrollSpeed = 0;
            Debug.Log("All the way to the left now");
        }

        if (transform.position.x > maxX)
        {
            nextCamPos = new Vector3(maxX, camPos.y, -10);
            camStartPos = transform.position;
            currentScrollSpeed = 0;
            Debug.Log("All the way to the right now");
        }

        if (parallaxObject != null) {
            // currentScrollSpeed is reset to 0 above and not set anywhere else in this class, so
            // here it only applies a value set from outside.
            parallaxObject.transform.position += transform.right * ((currentScrollSpeed / 2) * Time.deltaTime);
        }

        // Since curLerp is clamped to lerpTime, this only holds when lerpTime is 1.
        if (curLerp == 1) {
            camPos = nextCamPos;
        }

        // camPos is the position taken earlier in this LateUpdate, so the camera stays put this
        // frame. The new nextCamPos reaches the transform on the next LateUpdate, through the lerp
        // at the top with perc at 1.
        transform.position = camPos;

        if (parallaxObject != null) {
            // Keeps the first parallax layer's start and end on its current position, so a later
            // slide starts from where the layer actually is.
            parStart = parallaxObject.transform.position;
            parEnd = parallaxObject.transform.position;
        }
    }

    /// <summary>
    /// Raises scrollSpeedX to 24 for 1.8 seconds, then sets it back to 10.
    /// </summary>
    IEnumerator SpeedUpCooldown()
    {
        scrollSpeedX = 24;
        yield return new WaitForSeconds(1.8f);
        scrollSpeedX = 10;
    }

    /// <summary>
    /// Same as HorizontalFollow on the y axis, with minY as the top limit and maxY as the bottom.
    /// The camera takes the new target in the same frame.
    /// </summary>
    void VerticalFollow()
    {
        if ((playerGO.transform.position.y <= minY && playerGO.transform.position.y >= maxY) ||
            (playerGO.transform.position.y > minY && transform.position.y != minY) ||
            (playerGO.transform.position.y < maxY && transform.position.y != maxY))
        {
            Vector3 camTarget = new Vector3(camPos.x, playerGO.transform.position.y, -10);
            nextCamPos = Vector3.Lerp(nextCamPos, camTarget, 20 * Time.deltaTime);

        }
        if (transform.position.y < maxY)
        {
            nextCamPos = new Vector3(camPos.x, maxY, -10);
            camStartPos = transform.position;
            currentScrollSpeed = 0;
            Debug.Log("All the way to the left now");
        }


        if (transform.position.y > minY)
        {
            nextCamPos = new Vector3(camPos.x, minY, -10);
            camStartPos = transform.position;
            currentScrollSpeed = 0;
            Debug.Log("All the way to the right now");
        }

        camPos = nextCamPos;

        transform.position = camPos;
    }

    /// <summary>
    /// Draws, in the editor only, a red 13 by 15 box and a green 5 by 15 box centred on the camera.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Vector2 boxSize = new Vector2(13, 15);
        Vector3 boxPosition = new Vector3(transform.position.x, transform.position.y, 0);
        Gizmos.DrawWireCube(boxPosition, boxSize);
        Gizmos.color = Color.green;
        Vector2 boxSize1 = new Vector2(5, 15);
        Gizmos.DrawWireCube(boxPosition, boxSize1);
    }

    /// <summary>
    /// Called with false at the start of a slide and true when it ends. pl turns the player's
    /// movement and magic on or off and makes the rigidbody kinematic while they are off. trig is
    /// stored in triggerPlayerMovement.
    /// </summary>
    void AdjustAtStartOfCameraSwipe(bool pl, bool trig)
    {
        Rewired.Player p = InputManager.instance.rewiredPlayer;
        // A jump already in progress stays on only if the jump button is still held, so letting go
        // of it during the slide ends the jump.
        bool jumping = p.GetButton(InputManager.instance.aButton);
        playerMovement.enabled = pl;
        if(playerMovement.jumping){
            playerMovement.jumping = jumping;
        }
        playerMagic.enabled = pl;
        triggerPlayerMovement = trig;
        playerMovement.myRigid.isKinematic = !pl;
        if (playerMagic.spawnedBubble != null)
        {
            // The bubble is turned off on both calls; Update turns it back on right after the
            // end-of-slide call.
            playerMagic.spawnedBubble.GetComponent<BubbleScript>().enabled = false;
        }
        if (!pl_MagicCircle.instance.recharged)
        {
            pl_MagicCircle.instance.InstantRecharge(true);
        }
        // Any jump delay of 0.03 or less is raised to 0.04.
        if (playerMovement.jumpDelay <= .03f)
        {
            playerMovement.jumpDelay = .04f;
        }

        playerMovement.tangledTimer = 0;
        playerMovement.dashed = false;
    }

    /// <summary>
    /// dir is the horizontal distance to move the player (±1 or 0). vertical is 1 for an upward
    /// slide, 0 for horizontal slides and -1 for a downward slide, and selects whether a block or a
    /// bubble moves with the player. Timing uses plain deltaTime over lerpTime.
    /// </summary>
    IEnumerator SlidePlayerDuringCameraSwipe(int dir, int vertical)
    {
        // Keeps the direction of movement but sets the speed to 5. A velocity of zero stays zero.
        playerMovement.gameObject.GetComponent<Rigidbody2D>().velocity = playerMovement.gameObject.GetComponent<Rigidbody2D>().velocity.normalized * 5f;
        Vector2 plStart = playerMovement.transform.position;
        Vector2 plEnd = new Vector2(playerMovement.transform.position.x + dir, playerMovement.transform.position.y);


        if (vertical == 0)
        {
            if(playerMagic.spawnedBlock != null){
                blockStart = new Vector2(playerMagic.spawnedBlock.transform.position.x, playerMagic.spawnedBlock.transform.position.y);
                blockEnd = new Vector2(playerMagic.spawnedBlock.transform.position.x + dir, playerMagic.spawnedBlock.transform.position.y);
            }
        }
        // A bubble is carried only on an upward slide, and only if the player is standing on it.
        // It is placed 1.7 below the player's y.
        if (vertical == 1 && playerMagic.spawnedBubble != null && playerMagic.spawnedBubble.GetComponent<BubbleScript>().playerAboveBool == true)
        {
            bStart = new Vector2(playerMagic.spawnedBubble.transform.position.x, plStart.y - 1.7f);
            bEnd = new Vector2(playerMagic.spawnedBubble.transform.position.x, plEnd.y - 1.7f);
            myBubble = playerMagic.spawnedBubble.GetComponent <BubbleScript>();
        }

        double myTime = lerpTime;
        double myCur = 0;

        breathBubbleStart = plStart;
        breathBubbleEnd = plEnd;

        // Runs before the first yield, so the assist data is saved in the same frame the slide
        // starts.
        SaveAssistVariables(plEnd);

        while(true)
        {
            myCur += Time.deltaTime;
            // On the last frame the loop stops before moving anything, and the speed is set back
            // to 5.
            if(myCur >= myTime)
            {
                playerMovement.gameObject.GetComponent<Rigidbody2D>().velocity = playerMovement.gameObject.GetComponent<Rigidbody2D>().velocity.normalized * 5f;
                break;
            }

            double myPerc = myCur / myTime;
            playerMovement.gameObject.transform.position = Vector2.Lerp(plStart, plEnd, (float)myPerc);
            breathBubbleObject.transform.position = Vector2.Lerp(breathBubbleStart, breathBubbleEnd, (float)myPerc);

            if(vertical == 0 && playerMagic.spawnedBlock != null)
            {
                // Cleared every frame so the player is not tied to the block while both are being
                // moved.
                playerMovement.currentPlatform = null;
                playerMagic.spawnedBlock.transform.position = Vector2.Lerp(blockStart, blockEnd, (float)myPerc);
            }
            

            if(vertical == 1 && myBubble != null)
            {
                playerMagic.spawnedBubble.transform.position = Vector2.Lerp(bStart, bEnd, (float)myPerc);
            }
            

            yield return null;
        }
    }

    /// <summary>
    /// Runs at the start of every slide, in this order: enemies, spells, world objects, then slide
    /// events.
    /// </summary>
    public void ResetObjectsDuringSwipe()
    {
        ResetEnemies();
        ResetSpells();
        ResetObjects();
        TriggerSwipeEvents();
    }

    public void ResetEnemies()
    {
        for(int i = 0; i < enemiesInLevel.Count; i++)
        {
            // Started on the camera, so each enemy's reset runs for the length of the slide.
            StartCoroutine(enemiesInLevel[i].ResetMyPosition((float)lerpTime));
        }
    }

    public void ResetSpells()
    {
        if (playerMagic.spawnedBlock != null)
        {
            StartCoroutine(playerMagic.spawnedBlock.GetComponent<GenericBlockScript>().RemoveBlock(false));
        }
        if (playerMagic.spawnedBubble != null)
        {
            BubbleScript scriptOfBubble = playerMagic.spawnedBubble.GetComponent<BubbleScript>();
            // A bubble the player stands on is kept so it can be carried; any other bubble is
            // destroyed.
            if(!scriptOfBubble.playerAboveBool){
                StartCoroutine(playerMagic.spawnedBubble.GetComponent<BubbleScript>().DestroyBubble());
            }
        }
        if (playerMagic.spawnedBubbleProjectiles != null)
        {
            Destroy(playerMagic.spawnedBubbleProjectiles);
        }
        foreach (GameObject thunder in playerMagic.spawnedLightnings)
        {
            if (thunder != null)
            {
                thunder.GetComponent<LightningScript>().DestroyMe(false);
            }
        }
        // Lists are cleared after destroying, including entries that were already null.
        playerMagic.spawnedLightnings.Clear();

        foreach(GameObject orb in playerMagic.spawnedOrbs)
        {
            if(orb != null)
            {
                orb.GetComponent<EnergyOrbScript>().Die();
            }
        }
        playerMagic.spawnedOrbs.Clear();
    }

    void ResetObjects(){
        // Entries that are null or have no IResetObject are skipped.
        foreach(GameObject obj in worldObjects){
            if(obj != null){
                IResetObject conformsToInterface = obj.GetComponent<IResetObject>();
                if(conformsToInterface != null){
                    conformsToInterface.ResetObject();
                }
            }
        }
    }

    void TriggerSwipeEvents()
    {
        for(int i = 0; i < cameraSwipeEventsInLevel.Count; i++)
        {
            // Every event collected in FindCameraSwipeEvents is started again on each slide, with
            // the slide length.
            StartCoroutine(cameraSwipeEventsInLevel[i].AfterEveryCameraSwipe((float)lerpTime));
        }
    }

    /// <summary>
    /// Turns background visuals on or off. A parallax object with its own SpriteRenderer toggles
    /// only that renderer; otherwise every SpriteRenderer below it is toggled. The dungeon object
    /// only toggles a renderer on the object itself.
    /// </summary>
    public void ManageOnOffParallax(bool active) {
        if (active) {
            #region Normal Parallax Game Objects
            if (parallaxObject != null) {
                if (parallaxObject.GetComponent<SpriteRenderer>() != null) {
                    parallaxObject.GetComponent<SpriteRenderer>().enabled = true;
                } else {
                    SpriteRenderer[] srs2 = parallaxObject.GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer sr in srs2) sr.enabled = true;
                }
            }
            if (secondParallaxObject != null) {
                if (secondParallaxObject.GetComponent<SpriteRenderer>() != null) {
                    secondParallaxObject.GetComponent<SpriteRenderer>().enabled = true;
                } else {
                    SpriteRenderer[] srs2 = secondParallaxObject.GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer sr in srs2) sr.enabled = true;
                }
            }
            if (thirdParallaxObject != null) {
                if (thirdParallaxObject.GetComponent<SpriteRenderer>() != null) {
                    thirdParallaxObject.GetComponent<SpriteRenderer>().enabled = true;
                } else {
                    SpriteRenderer[] srs2 = thirdParallaxObject.GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer sr in srs2) sr.enabled = true;
                }
            }
            if (fourthParallaxObject != null) {
                if (fourthParallaxObject.GetComponent<SpriteRenderer>() != null) {
                    fourthParallaxObject.GetComponent<SpriteRenderer>().enabled = true;
                } else {
                    SpriteRenderer[] srs2 = fourthParallaxObject.GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer sr in srs2) sr.enabled = true;
                }
            }
            if (fiveParallaxObject != null) {
                if (fiveParallaxObject.GetComponent<SpriteRenderer>() != null) {
                    fiveParallaxObject.GetComponent<SpriteRenderer>().enabled = true;
                } else {
                    SpriteRenderer[] srs2 = fiveParallaxObject.GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer sr in srs2) sr.enabled = true;
                }
            }
            #endregion

            #region Dungeon 3 Background
            if (dungeonParallaxObject != null) {
                if (dungeonParallaxObject.GetComponent<SpriteRenderer>() != null) {
                    dungeonParallaxObject.GetComponent<SpriteRenderer>().enabled = true;
                }
            }
            #endregion
            #region Job Background Layers
            for (int i = 0; i < backgroundLayers.Count; i++) {
                backgroundLayers[i].SetActive(true);
            }
            #endregion

            // After turning visuals back on, these managers fix their own state.
            if (dungeonThreeManager != null) {
                dungeonThreeManager.FixVisuals();
            }
            if(latestCentralParallax != null){
                latestCentralParallax.FixParallax();
            }
        } else {
            #region Normal Parallax Game Objects
            if (parallaxObject != null) {
                if (parallaxObject.GetComponent<SpriteRenderer>() != null) {
                    parallaxObject.GetComponent<SpriteRenderer>().enabled = false;
                } else {
                    SpriteRenderer[] srs2 = parallaxObject.GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer sr in srs2) sr.enabled = false;
                }
            }
            if (secondParallaxObject != null) {
                if (secondParallaxObject.GetComponent<SpriteRenderer>() != null) {
                    secondParallaxObject.GetComponent<SpriteRenderer>().enabled = false;
                } else {
                    SpriteRenderer[] srs2 = secondParallaxObject.GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer sr in srs2) sr.enabled = false;
                }
            }
            if (thirdParallaxObject != null) {
                if (thirdParallaxObject.GetComponent<SpriteRenderer>() != null) {
                    thirdParallaxObject.GetComponent<SpriteRenderer>().enabled = false;
                } else {
                    SpriteRenderer[] srs2 = thirdParallaxObject.GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer sr in srs2) sr.enabled = false;
                }
            }
            if (fourthParallaxObject != null) {
                if (fourthParallaxObject.GetComponent<SpriteRenderer>() != null) {
                    fourthParallaxObject.GetComponent<SpriteRenderer>().enabled = false;
                } else {
                    SpriteRenderer[] srs2 = fourthParallaxObject.GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer sr in srs2) sr.enabled = false;
                }
            }
            if (fiveParallaxObject != null) {
                if (fiveParallaxObject.GetComponent<SpriteRenderer>() != null) {
                    fiveParallaxObject.GetComponent<SpriteRenderer>().enabled = false;
                } else {
                    SpriteRenderer[] srs2 = fiveParallaxObject.GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer sr in srs2) sr.enabled = false;
                }
            }
            #endregion

            #region Dungeon 3 Background
            if (dungeonParallaxObject != null) {
                if (dungeonParallaxObject.GetComponent<SpriteRenderer>() != null) {
                    dungeonParallaxObject.GetComponent<SpriteRenderer>().enabled = false;
                }
            }
            #endregion
            #region Job Background Layers
            // Layers may not be registered yet. The coroutine waits for them so they can still be
            // hidden.
            if (backgroundLayers.Count == 0) {
                StartCoroutine(WaitForBackgroundsToLoadThenTurnThemOff());
            } else {
                for (int i = 0; i < backgroundLayers.Count; i++) {
                    backgroundLayers[i].SetActive(false);
                }
            }
            
            #endregion
        }
    }

    /// <summary>
    /// Waits at most 10 seconds for a background layer to be added. It then hides every layer
    /// present, which is none if the wait ran out.
    /// </summary>
    IEnumerator WaitForBackgroundsToLoadThenTurnThemOff() {
        float delayBeforeStoppingThisCoroutine = 10;
        float timer = 0;
        while (backgroundLayers.Count == 0 && timer < delayBeforeStoppingThisCoroutine) {
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        for (int i = 0; i < backgroundLayers.Count; i++) {
            backgroundLayers[i].SetActive(false);
        }
    }

    /// <summary>
    /// Stores respawn data for the room being entered. plEnd is the player's destination, and
    /// nextCamPos and the parallax ends already hold the new room's values. Nothing is saved while
    /// the player's head is in water or in a room flagged antiAssistRoom.
    /// </summary>
    public void SaveAssistVariables(Vector2 plEnd){

        if (pl_Health.instance.headInWater) return;
        if (antiAssistRoom) return;

        if(pl_Movement.instance.climbing){
            SaveManager.instance.assistClimbing = true;
        } else {
            SaveManager.instance.assistClimbing = false;
        }
        //ASSIST SPAWN IN AIR
        if(latestCameraSlidingDirection == CameraScript.CameraSlidingDirection.down && pl_Movement.instance.grounded == false && pl_Movement.instance.climbing == false){
            SaveManager.instance.assistSpawnInAir = true;
        } else {
            SaveManager.instance.assistSpawnInAir = false;
        }
        //ASSIST BUBBLE UNDER PLAYER
        if(pl_Movement.instance.BubbleUnderPlayer()){
            SaveManager.instance.assistBubble = true;
            SaveManager.instance.assistBubblePosition = new Vector2(pl_AttackMagic.instance.spawnedBubble.transform.position.x, pl_AttackMagic.instance.spawnedBubble.transform.position.y);
        } else {
            SaveManager.instance.assistBubble = false;
        }
        if(pl_Movement.instance.BlockUnderPlayer() != null){
            GenericBlockScript block = pl_Movement.instance.BlockUnderPlayer();
            // A block only counts if it has waterUpgrade. Its saved x is then replaced by the
            // player's destination x, and its y is kept.
            SaveManager.instance.assistBlockWaterUpgrade = block.waterUpgrade;
            if(block.waterUpgrade){
                SaveManager.instance.assistBlock = true;
                SaveManager.instance.assistBlockPosition = new Vector2(block.transform.position.x, block.transform.position.y);
                SaveManager.instance.assistBlockPosition = new Vector2(plEnd.x, SaveManager.instance.assistBlockPosition.y);
                SaveManager.instance.latestPushDirection = block.latestPushDirection;
            } else {
                SaveManager.instance.assistBlock = false;
                SaveManager.instance.assistBlockWaterUpgrade = false;
                SaveManager.instance.latestPushDirection = 0;
            }
        } else {
            SaveManager.instance.assistBlockWaterUpgrade = false;
            SaveManager.instance.assistBlock = false;
            SaveManager.instance.latestPushDirection = 0;
        }
        //ASSIST AREA BEING CURRENT AREA
        Scene curScene = SceneManager.GetActiveScene();
        SaveManager.instance.assistArea = curScene.name;
        //NEXTCAMERAX AND CURRENTCAMERAY
        SaveManager.instance.assistCameraStartX = nextCamPos.x;
        SaveManager.instance.assistCameraStartY = nextCamPos.y;
        //PLAYER POSITIONS
        SaveManager.instance.assistPlayerStartX = plEnd.x;
        SaveManager.instance.assistPlayerStartY = plEnd.y;
        if (playerGO != null) {
            // The x scale is saved as an int, the value used to record which way the player faces.
            SaveManager.instance.assistDirection = (int)playerGO.transform.localScale.x;
        }

        if (pl_Movement.instance.upsideDown) {
            SaveManager.instance.assistGravity = 1;
        } else {
            SaveManager.instance.assistGravity = 0;
        }
        //PARALLAXES
        if (parallaxObject != null) {
            SaveManager.instance.assistParallaxX = parEnd.x;
            SaveManager.instance.assistParallaxY = parEnd.y;
        }
        if (secondParallaxObject != null) {
            SaveManager.instance.assistSecondParallaxX = secondParEnd.x;
            SaveManager.instance.assistSecondParallaxY = secondParEnd.y;
        }
        if (thirdParallaxObject != null) {
            SaveManager.instance.assistThirdParallaxX = thirdParEnd.x;
            SaveManager.instance.assistThirdParallaxY = thirdParEnd.y;
        }
        if (fourthParallaxObject != null) {
            SaveManager.instance.assistFourthParallaxX = fourthParEnd.x;
            SaveManager.instance.assistFourthParallaxY = fourthParEnd.y;
        }
        if (fiveParallaxObject != null) {
            SaveManager.instance.assistFifthParallaxX = fiveParEnd.x;
            SaveManager.instance.assistFifthParallaxY = fiveParEnd.y;
        }
    }

    /// <summary>
    /// Dead enemies are left alone. Every other enemy is set back to normal and then checks whether
    /// it is on screen.
    /// </summary>
    public void ResetEnemiesAfterCameraTurnedOn() {
        for (int i = 0; i < enemiesInLevel.Count; i++) {
            if (enemiesInLevel[i].enemyState != EnemyBaseManager.EnemyStates.dead) {
                enemiesInLevel[i].enemyState = EnemyBaseManager.EnemyStates.normal;
                enemiesInLevel[i].CheckIfInsideCamera();
            }
        }
    }

    /// <summary>
    /// Freezing stores each enemy's state and sets it to outsideCamera; unfreezing restores the
    /// stored state. Calls need to alternate, because freezing twice stores outsideCamera as the
    /// state to restore.
    /// </summary>
    public void FreezeAllEnemies(bool freeze) {
        for (int i = 0; i < enemiesInLevel.Count; i++) {
            if (freeze) {
                enemiesInLevel[i].lastActiveState = enemiesInLevel[i].enemyState;
                enemiesInLevel[i].enemyState = EnemyBaseManager.EnemyStates.outsideCamera;
            } else {
                enemiesInLevel[i].enemyState = enemiesInLevel[i].lastActiveState;
            }
        }
    }
}
