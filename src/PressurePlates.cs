/*
 * Each frame, a line cast between two check points decides whether something is on the plate, and
 * the plate's color flags choose which hit objects count as a press. A press swaps the sprite,
 * plays the press sound and fires the optional event once, and a release restores the sprite and
 * plays the release sound. Except on green plates and while the player is on the segment, a press
 * can stay latched for pressDelay seconds through ButtonDelay. SlowDoors sets myDoor and reads
 * pressed. With a timeglass renderer, the plate also counts toward the door's open time, shows the
 * count as hourglass frames and restarts it through TriggerTimerButton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PressurePlates : MonoBehaviour {
    public bool pressed;
    public bool blueButton;
    public bool greenButton;
    public bool yellowButton;
    /// <summary>
    /// Seconds a press stays latched through ButtonDelay after whatever pressed the plate leaves
    /// it.
    /// </summary>
    public float pressDelay;
    bool internalPressed;
    bool greenInternalPressed;
    /// <summary>
    /// Only indexes 0 and 1 are read, as the two ends of the detection segment, so at least two
    /// entries are required.
    /// </summary>
    public Transform[] topChecks;
    public LayerMask layerCheck;
    public Sprite pressedSprite;
    Sprite originalSprite;
    SpriteRenderer sprRen;
    bool blueInternalBool;
    /// <summary>
    /// True while ButtonDelay is waiting; during that window pressed is forced to true.
    /// </summary>
    bool delayPressed;
    bool playedPressedSfx;
    /// <summary>
    /// Starts true so no release sound plays before the first press.
    /// </summary>
    bool buttonUpPlayedSfx = true;

    [Header("Audio Files")]
    public AudioFiles pressedAudio;
    public AudioFiles buttonUpAudio;
    [Header("BlockSlide Platforms")]
    public DirectionalPlatformsPlate[] blockslidePlatforms;

    [Header("Timer Button")]
    public SpriteRenderer timeglassSpriteRenderer;
    public SlowDoors myDoor;
    public Sprite[] timeglassSprites;
    /// <summary>
    /// When left at 0, it is copied from the door's doorOpenTimer the first time the timer branch
    /// runs.
    /// </summary>
    public float timerOnDoor;
    float timer;
    float perc;
    bool timerBool;

    [Header("Events")]
    public EventBase eventOnPress;

    void Start(){
        sprRen = GetComponent<SpriteRenderer>();
        originalSprite = sprRen.sprite;
    }

    void Update() {
        internalPressed = false;
        internalPressed |= Physics2D.Linecast(topChecks[0].position, topChecks[1].position, layerCheck.value);

        greenInternalPressed = false;
        greenInternalPressed |= Physics2D.Linecast(topChecks[0].position, topChecks[1].position, 1 << LayerMask.NameToLayer("Player"));

        // Same segment cast again to get the hit itself; with no collider the plate is unpressed
        // and the color branches below are skipped, so they can read myRay.collider directly.
        RaycastHit2D myRay = Physics2D.Linecast(topChecks[0].position, topChecks[1].position, layerCheck.value);
        if (myRay.collider == null) {
            pressed = false;
        }
        else if (blueButton) {
            BubbleScript myBubble = myRay.collider.gameObject.GetComponent<BubbleScript>();
            if (myBubble!=null && myBubble.inGreenBubbleState != true) {
                pressed = true;
            }
            else if (myRay.collider.gameObject.GetComponent<pl_Movement>() && pl_Movement.instance.blueActive) {
                pressed = true;
            }
            else {
                pressed = false;
            }
        }
        else if (greenButton) {
            BubbleScript myBubble = myRay.collider.gameObject.GetComponent<BubbleScript>();
            if (myRay.collider.GetComponent<GenericBlockScript>()) {
                pressed = true;
            }
            else if (myBubble != null && myBubble.inGreenBubbleState == true) {
                pressed = true;
            }
            else if (myRay.collider.gameObject.GetComponent<pl_Movement>() && pl_Movement.instance.greenActive) {
                pressed = true;
            }
            else if (Physics2D.Linecast(topChecks[1].position, topChecks[0].position, layerCheck.value).collider.GetComponent<GenericBlockScript>()) {
                pressed = true;
            }
            else {
                pressed = false;
            }
        }

        else if (yellowButton) {
            if (myRay.collider.GetComponent<LightningScript>() || myRay.collider.GetComponent<EnergyOrbScript>() || myRay.collider.GetComponent<Wunderling>()) {
                pressed = true;
            }
        }

        else {
            pressed = false;
            if (myRay.collider.GetComponent<pl_Movement>() && !pl_Movement.instance.blueActive && !pl_Movement.instance.greenActive) {
                pressed = true;
            }
            if (myRay.collider.GetComponent<DirectionalBlock>()) {
                pressed = true;
            }
        }

        // Latching applies only when the player is not on the segment and the plate is not green.
        // Example: a block presses a plate with pressDelay 2, so ButtonDelay starts and pressed
        // stays true for 2 seconds after the block slides off; a player leaving releases at once.
        if (!Physics2D.Linecast(topChecks[0].position, topChecks[1].position, 1 << LayerMask.NameToLayer("Player")) && !greenButton) {
            if (!delayPressed && pressed) {
                StartCoroutine(ButtonDelay());
            }
            if (delayPressed) {
                pressed = true;
            }
        }

        // playedPressedSfx makes the sound and eventOnPress fire once per press; they re-arm only
        // after a frame in which the plate is unpressed.
        if (pressed) {
            sprRen.sprite = pressedSprite;
            if (playedPressedSfx == false) {
                SoundEffectManager.instance.PlaySound(pressedAudio, SettingsManager.instance.soundEffectVolume);
                if (eventOnPress != null) {
                    eventOnPress.Trigger();
                }
                playedPressedSfx = true;
            }
            timerBool = true;
            buttonUpPlayedSfx = false;
        }
        else {
            playedPressedSfx = false;
            sprRen.sprite = originalSprite;
            // Plates without a timeglass play the release sound as soon as they are released.
            // Timer plates wait until perc reaches 0.95, near the end of the countdown.
            // buttonUpPlayedSfx keeps it to once per release.
            if ((!buttonUpPlayedSfx && timeglassSpriteRenderer == null) || (!buttonUpPlayedSfx && perc >= 0.95f)) {
                SoundEffectManager.instance.PlaySound(buttonUpAudio, SettingsManager.instance.soundEffectVolume);
                buttonUpPlayedSfx = true;
            }
        }

        // The timer advances scaled by the global slowdown factor and is clamped at timerOnDoor.
        // Example: timerOnDoor 2 and timer 1 give perc 0.5, which selects hourglass frame 5. While
        // perc is below 1 the pressed sprite stays on even after release, and TimeGlass reads the
        // previous frame's perc.
        if(timeglassSpriteRenderer!=null && myDoor != null) {
            if (timerOnDoor == 0) {
                timerOnDoor = myDoor.doorOpenTimer;
            }
            TimeGlass();
            timer += Time.deltaTime*pl_MagicCircle.instance.slowdownGlobalTimer;
            if (timer >= timerOnDoor) {
                timer = timerOnDoor;
            }
            if (perc < 1) {
                sprRen.sprite = pressedSprite;
            }
            perc = timer/timerOnDoor;
        }
    }

    /// <summary>
    /// Shows the pressed sprite for good, switches off every linked blockslide platform and
    /// disables this component so Update stops. The renderer is fetched here if Start has not run
    /// yet.
    /// </summary>
    public void TurnMeOff(){
        if (sprRen == null) {
            sprRen = GetComponent<SpriteRenderer>();
        }
        sprRen.sprite = pressedSprite;
        if (blockslidePlatforms.Length > 0) {
            for (int i = 0; i < blockslidePlatforms.Length; i++) {
                blockslidePlatforms[i].TurnMeOff();
            }
        }
        enabled = false;
    }

    /// <summary>
    /// Maps perc in tenths to frames 0 to 9, so timeglassSprites needs ten entries; at perc 1 or
    /// more the hourglass is hidden.
    /// </summary>
    void TimeGlass() {
        timeglassSpriteRenderer.enabled = true;
        if (perc<0.1f) {
            timeglassSpriteRenderer.sprite = timeglassSprites[0];
        }
        else if (perc < 0.2f) {
            timeglassSpriteRenderer.sprite = timeglassSprites[1];
        }
        else if (perc < 0.3f) {
            timeglassSpriteRenderer.sprite = timeglassSprites[2];
        }
        else if (perc < 0.4f) {
            timeglassSpriteRenderer.sprite = timeglassSprites[3];
        }
        else if (perc < 0.5f) {
            timeglassSpriteRenderer.sprite = timeglassSprites[4];
        }
        else if (perc < 0.6f) {
            timeglassSpriteRenderer.sprite = timeglassSprites[5];
        }
        else if (perc < 0.7f) {
            timeglassSpriteRenderer.sprite = timeglassSprites[6];
        }
        else if (perc < 0.8f) {
            timeglassSpriteRenderer.sprite = timeglassSprites[7];
        }
        else if (perc < 0.9f) {
            timeglassSpriteRenderer.sprite = timeglassSprites[8];
        }
        else if (perc < 1f) {
            timeglassSpriteRenderer.sprite = timeglassSprites[9];
        }
        else if (perc >= 1) {
            timeglassSpriteRenderer.enabled = false;
        }
    }

    /// <summary>
    /// Restarts the countdown only once it has finished; a countdown still running is left as is.
    /// </summary>
    public void TriggerTimerButton() {
        if (perc >= 1) {
            timer = 0;
        }
    }

    /// <summary>
    /// Sets the latch flag, waits pressDelay seconds and clears it; Update starts it again if the
    /// plate is still pressed.
    /// </summary>
    private IEnumerator ButtonDelay() {
        delayPressed = true;
        yield return new WaitForSeconds(pressDelay);
        delayPressed = false;
    }
}
