/*
 * Runs a spider boss as a state machine: nothing happens until Return is pressed, then a per-frame
 * idle countdown starts three timed attacks in turn. Update dispatches on spiderState and calls
 * IdleState only in the idle state. IdleState picks the next attack and starts its coroutine. Each
 * coroutine sets its own state while it runs, which stops further IdleState calls, then sets a
 * random idle delay and returns the spider to idle. The attacks repeat in the order net balls,
 * following venom, venom spree.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiderManager : MonoBehaviour
{
    public enum SpiderState { notStarted, idle, venomFollowAttack, venomSpree, NetBallSpawn, dead }
    public SpiderState spiderState;
    public enum SpiderMovePattern { standStill, walkLeft, walkRight }
    public SpiderMovePattern moveState;

    public GameObject spiderParentNode;
    [Header("ObjectToAnimate")]
    public SpriteRenderer faceObject;
    public SpriteRenderer backLegLeft;
    public SpriteRenderer backLegRight;
    public SpriteRenderer frontLeftArm;
    public SpriteRenderer frontRightArm;
    public SpriteRenderer butt;
    [Space]
    public Sprite[] faceSprites;
    public Sprite[] backLegSprites;
    public Sprite[] frontArmSprites;
    [Header("Projectiles")]
    public GameObject nettBall;
    public GameObject venomFollow;
    public GameObject venomSpree;
    public Transform netBallSpawn;
    public Transform venomSpawn;

    private int netballsToSpawn;


    #region stateMachine


    float idleDelay;
    int stateIndex;
    /// <summary>
    /// Starts at 10 and is only read in NetBallSpawn. Above 5 it gives three net balls; at 5 or
    /// lower it gives five.
    /// </summary>
    int bossHealth = 10;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            if (spiderState == SpiderState.notStarted)
            {
                spiderState = SpiderState.idle;
                // The first attack starts one second after the fight begins.
                idleDelay = 1;
            }
        }
        switch (spiderState)
        {
            case SpiderState.notStarted:
                break;
            case SpiderState.idle:
                IdleState();
                break;
            case SpiderState.dead:
                // Shows face sprite index 1 on every frame while dead, so faceSprites needs at
                // least two entries.
                faceObject.sprite = faceSprites[1];
                break;
        }
    }


    void IdleState()
    {
        idleDelay -= Time.deltaTime;
        if (idleDelay < 0)
        {
            // stateIndex starts at 0, so the first attack is index 1. After 3 it wraps back to 1,
            // giving the loop 1, 2, 3, 1, and so on.
            stateIndex++;
            //Cycle through Attacks in Sequence
            if (stateIndex >= 4)
            {
                stateIndex = 1;
            }
            if (stateIndex == 1)
            {
                StartCoroutine(NetBallSpawn());
            }
            else if (stateIndex == 2)
            {
                StartCoroutine(VenomFollow());
            }
            else if (stateIndex == 3)
            {
                StartCoroutine(VenomSpree());
            }
        }
    }

    IEnumerator NetBallSpawn()
    {
        // The state is set before the first yield, so the spider leaves idle in this same frame
        // and IdleState cannot start a second attack next frame.
        spiderState = SpiderState.NetBallSpawn;
        if (bossHealth > 5) { netballsToSpawn = 3; }
        else { netballsToSpawn = 5; }

        // Lowers the butt sprite by 3 units for the whole volley. The matching +3 after the loop
        // puts it back.
        butt.gameObject.transform.position = new Vector2(butt.gameObject.transform.position.x, butt.gameObject.transform.position.y - 3);
        for (int i = 0; i < netballsToSpawn; i++)
        {
            // Each net ball takes 1.5 s: a 1 s wait before it spawns and 0.5 s after. Three balls
            // take 4.5 s and five take 7.5 s.
            yield return new WaitForSeconds(1f);
            // The int overload returns a whole number from -30 to 29. Added to -90, this aims each
            // ball between -120 and -61 degrees about z.
            float ranRot = Random.Range(-30, 30);
            GameObject go = Instantiate(nettBall, netBallSpawn.position, Quaternion.Euler(0, 0, (-90 + ranRot)));
            yield return new WaitForSeconds(0.5f);

        }
        butt.gameObject.transform.position = new Vector2(butt.gameObject.transform.position.x, butt.gameObject.transform.position.y + 3);

        // The int overload gives an idle pause of 2, 3 or 4 seconds before the next attack.
        idleDelay = Random.Range(2, 5);
        spiderState = SpiderState.idle;
        yield break;
    }

    IEnumerator VenomFollow()
    {
        spiderState = SpiderState.venomFollowAttack;

        // Fires three venom shots, 1.5 s apart.
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(1f);

            GameObject go = Instantiate(venomFollow, venomSpawn.position, Quaternion.identity);

            yield return new WaitForSeconds(0.5f);
        }

        idleDelay = Random.Range(2, 5);
        spiderState = SpiderState.idle;
        yield break;
    }

    IEnumerator VenomSpree()
    {
        spiderState = SpiderState.venomSpree;

        // A faster burst: 0.5 s per shot, so three shots take 1.5 s.
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.3f);

            GameObject go = Instantiate(venomSpree, venomSpawn.position, Quaternion.identity);

            yield return new WaitForSeconds(0.2f);
        }

        idleDelay = Random.Range(2, 5);
        spiderState = SpiderState.idle;
        yield break;
    }
    #endregion

}
