/*
 * Runs a pressure-plate puzzle whose reward is delivered by a character that travels between two
 * portals. While the puzzle is untriggered and the saved event list lacks 1119, Update counts
 * pressed plates; when all are down it starts HopOut once, which opens both portals, jumps the
 * character out of the start portal and sets it walking. LateUpdate moves the walking character,
 * which turns at walls; within 0.2 units of endPosition, HopIn hides it at the end portal, closes
 * that portal and triggers the chest spawn. Both coroutines share the timer and perc fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CentralMoment : MonoBehaviour {

    public enum WunderStates { none, jumping, walking }

    public GameObject wunderObject;
    SpriteRenderer wunderSprRrn;
    Animator wunderAnim;
    Rigidbody2D wunderRigid;

    public Transform[] wallChecks;
    bool wallCheck, walkingRight, groundCheck;
    public Transform[] groundChecks;
    float turnDelay;

    bool hasBeenTriggered;

    public WunderStates wunderState;

    [Header("Positions")]
    public Transform startPosition, outsideStartPosition;
    public Transform endPosition, outsideEndPosition;
    float distance;
    public AnimationCurve jumpCurve, hopOutCurve;
    /// <summary>
    /// perc is timer divided by rate; with rate 1 it equals elapsed seconds, so HopOut's jump curve
    /// runs from 0 to about 0.5 over roughly half a second.
    /// </summary>
    float timer, perc, rate = 1.0f;

    [Header("Puzzle")]
    public PressurePlates[] pressurePlates;
    int pressedDownPlates;
    public bool triggered;

    public PressurePlates[] allPressurePlates;
    int allPressedDownPlates;

    public GameObject chestReward;
    public Transform chestPosition;

    [Header("Portals")]
    public GameObject portalStartAnimation;
    public GameObject portalEndAnimation;
    public GameObject portalStart;
    public GameObject portalEnd;

    [Header("Audio Files")]
    public AudioFiles openPortal;
    public AudioFiles closePortal;

    [SerializeField]
    EventBase ZoeFreezeEvent;

    void Start () {
        wunderSprRrn = wunderObject.GetComponent<SpriteRenderer>();
        wunderAnim = wunderObject.GetComponent<Animator>();
        wunderRigid = wunderObject.GetComponent<Rigidbody2D>();

        // The character starts kinematic so physics leaves it alone until HopOut turns physics on
        // at the start position.
        wunderRigid.isKinematic = true;

        portalStart.SetActive(false);
        portalEnd.SetActive(false);
    }
	
	void Update () {

        if (!triggered && !SaveManager.instance.savedEventVariables.Contains(1119)) {
            pressedDownPlates = 0;
            for(int i = 0; i < pressurePlates.Length; i++) {
                if(pressurePlates[i].pressed) {
                    pressedDownPlates++;
                }
            }
            // An empty pressurePlates array never completes the puzzle. hasBeenTriggered is never
            // cleared, so HopIn resetting triggered does not restart HopOut.
            if(pressedDownPlates == pressurePlates.Length && pressurePlates.Length > 0 && !hasBeenTriggered) {
                triggered = true;
                hasBeenTriggered = true;
                StartCoroutine(HopOut());
            }
        }

        allPressedDownPlates = 0;
        for (int i = 0; i < allPressurePlates.Length; i++) {
            if (allPressurePlates[i].pressed) {
                allPressedDownPlates++;
            }
        }

        wallCheck = false;
        wallCheck |= Physics2D.Linecast(wallChecks[0].transform.position, wallChecks[1].transform.position, 1 << LayerMask.NameToLayer("Ground"));

        turnDelay -= Time.deltaTime;
        // The 0.2 s delay after a turn keeps one wall contact that lasts several frames from
        // flipping the direction back and forth.
        if (wallCheck && turnDelay < 0.0f) {
            walkingRight = !walkingRight;
            turnDelay = 0.2f;
        }
        groundCheck = false;
        groundCheck |= Physics2D.Linecast(groundChecks[0].position, groundChecks[1].position, 1 << LayerMask.NameToLayer("Ground"));

        if(wunderState == WunderStates.walking) {
            wunderAnim.SetBool("Grounded", groundCheck);
        }

        distance = Vector2.Distance(wunderObject.transform.position, endPosition.position);
        // turnDelay also gates arrival, and HopIn immediately leaves the walking state, so it is
        // not started again on the next frames.
        if(distance < 0.2f && turnDelay < 0.0f && wunderState == WunderStates.walking) {
            StartCoroutine(HopIn());
            turnDelay = 0.5f;
        }
    }

    void LateUpdate() {
        switch (wunderState) {
            case WunderStates.walking:
                if (walkingRight) {
                    wunderObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    // Walks at 5 units per second along this object's right axis, mirroring the
                    // sprite through its x scale.
                    wunderObject.transform.position += transform.right * 5.0f * Time.deltaTime;
                } else {
                    wunderObject.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
                    wunderObject.transform.position -= transform.right * 5.0f * Time.deltaTime;
                }
                break;
        }
    }

    IEnumerator HopOut() {
        ZoeFreezeEvent.Trigger();
        timer = 0.0f;
        perc = 0.0f;
        wunderState = WunderStates.jumping;
        // VisibleInsideMask hides the character outside the portal mask while it emerges; the mask
        // is dropped once perc passes 0.25.
        wunderSprRrn.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
        wunderObject.transform.position = outsideStartPosition.position;
        Instantiate(portalStartAnimation, portalStart.transform.position, Quaternion.identity);
        Instantiate(portalStartAnimation, portalEnd.transform.position, Quaternion.identity);

        SoundEffectManager.instance.PlaySound(openPortal, SettingsManager.instance.soundEffectVolume);

        // The portal objects are enabled only after a 0.6 s wait that follows spawning their
        // opening animations.
        yield return new WaitForSeconds(0.6f);

        portalStart.SetActive(true);
        portalEnd.SetActive(true);

        while (perc <= 0.5f) {
            timer += Time.deltaTime;
            perc = timer / rate;
            if (perc > 0.25f) {
                wunderSprRrn.maskInteraction = SpriteMaskInteraction.None;
            }
            // Only y follows the curve, offset from outsideStartPosition; x stays where the
            // character was placed.
            wunderObject.transform.position = new Vector2(wunderObject.transform.position.x, outsideStartPosition.position.y + jumpCurve.Evaluate(perc));
            yield return null;
        }

        // The character snaps to startPosition and physics takes over; the start portal closes
        // while the end portal stays open for HopIn.
        wunderObject.transform.position = startPosition.position;
        wunderState = WunderStates.walking;
        wunderRigid.isKinematic = false;

        portalStart.SetActive(false);
        Instantiate(portalEndAnimation, portalStart.transform.position, Quaternion.identity);
    }

    IEnumerator HopIn() {
        timer = 0.0f;
        perc = 0.0f;

        wunderRigid.isKinematic = true;
        wunderAnim.SetBool("Grounded", false);
        // Leaving the walking state stops the LateUpdate movement and the arrival check in Update.
        wunderState = WunderStates.none;
        wunderSprRrn.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
        wunderObject.transform.position = outsideEndPosition.position;
        Instantiate(portalEndAnimation, portalEnd.transform.position, Quaternion.identity);

        // The end portal is deactivated one frame after its closing animation is spawned.
        yield return null;

        portalEnd.SetActive(false);

        SoundEffectManager.instance.PlaySound(closePortal, SettingsManager.instance.soundEffectVolume);

        yield return new WaitForSeconds(0.6f);
        chestReward.GetComponent<Animator>().SetTrigger("SpawnChest");
        // Clearing triggered lets Update count the plates again, but hasBeenTriggered still blocks
        // a second HopOut.
        triggered = false;
    }
}
