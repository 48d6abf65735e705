/*
 * A door rises 4 units once every linked plate reports pressed at the same time. It stays up for
 * doorOpenTimer seconds, scaled by the global slowdown, then lowers back. Start gives each plate a
 * reference to this door, which timer plates use for their countdown. When a cycle starts,
 * ManageTimerButtons restarts the plates' timers once the door begins to move.
 */
using UnityEngine;

public class SlowDoors : MonoBehaviour {
    public enum DoorStates {
        down,
        up,
    }
    public PressurePlates[] pressurePlates;
    private Vector2 startPos;
    private Vector2 endPos;
    private int pressedDownPlates;
    private float upTimer;
    public float doorOpenTimer = 2;
    public DoorStates doorState = DoorStates.down;
    private bool triggered;
    /// <summary>
    /// Seconds, before slowdown scaling, for each rise or descent.
    /// </summary>
    private float lerpRate = 0.5f;
    public float perc;
    private float lerpTimer;
    public bool pressed;

    private float shakeFixTimer;
    private bool timerButtonBool;

	// Use this for initialization
	void Start () {
        startPos = transform.position;
        endPos = new Vector2(startPos.x, startPos.y + 4);
        for (int i = 0; i < pressurePlates.Length; i++) {
            pressurePlates[i].myDoor = this;
        }
    }
	
	// Update is called once per frame
	void Update () {
        pressedDownPlates = 0;
        for (int i = 0; i < pressurePlates.Length; i++) {
            if (pressurePlates[i].pressed) {
                pressedDownPlates++;
            }
        }
        // A cycle starts only when all plates are pressed, at least one plate exists and no cycle
        // is running; pressing again mid-cycle does not restart it.
        if (pressedDownPlates == pressurePlates.Length && pressurePlates.Length>0 && pressed == false) {
            upTimer = 0;
            lerpTimer = 0;
            doorState = DoorStates.up;
            pressed = true;
            shakeFixTimer = 0;
            timerButtonBool = true;
        }
        shakeFixTimer += Time.deltaTime;
        // Movement begins 0.1 seconds after the trigger.
        if (pressed && shakeFixTimer > 0.1f) {

            //TimeGlass Stuff
            if (timerButtonBool) {
                ManageTimerButtons();
                timerButtonBool = false;
            }

            // upTimer also counts the rise. Example: doorOpenTimer 2 means the door is fully up at
            // 0.5, starts down at 2 and is closed at 2.5.
            upTimer += Time.deltaTime*pl_MagicCircle.instance.slowdownGlobalTimer;
            lerpTimer += Time.deltaTime*pl_MagicCircle.instance.slowdownGlobalTimer;
            if (lerpTimer >= lerpRate) {
                lerpTimer = lerpRate;
            }
            perc = lerpTimer / lerpRate;
            switch (doorState) {
                case DoorStates.up:
                    transform.position = Vector2.Lerp(startPos, endPos, perc);
                    if (upTimer >= doorOpenTimer) {
                        doorState = DoorStates.down;
                        lerpTimer = 0;
                    }
                    break;
                case DoorStates.down:
                    transform.position = Vector2.Lerp(endPos, startPos, perc);
                    // The cycle ends only when the door is fully down, after which a new
                    // all-pressed check can start another.
                    if (perc >= 1) {
                        pressed = false;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Only the first plate's renderer decides whether the plates are timer plates; a cycle can
    /// start only with at least one plate.
    /// </summary>
    void ManageTimerButtons() {
        if(pressurePlates[0].timeglassSpriteRenderer != null) {
            for (int i = 0; i < pressurePlates.Length; i++) {
                pressurePlates[i].TriggerTimerButton();
            }
        }
    }
}
