/*
 * Drives the dragon body while a hand is alive: a timer starts laser patterns, and the head, torso
 * and shoulders bob on sine waves. Once both hands report dead, handsAreDead is set, and attacking
 * and bobbing stop for good.
 */
using UnityEngine;

public class VicarDragon : MonoBehaviour
{
    public bool handsAreDead;
    public VicarDragonLaser dragonLaser;
    [HideInInspector] public float timer;
    public Animator anim;
    public AudioFiles headFallSound;
    public AudioFiles headGhostSound;

    private float bodyTimer;
    public GameObject head;
    public GameObject torso;
    public GameObject lShoulder;
    public GameObject rShoulder;
    public float wobbleAmount;
    public float wobbleSpeed;
    public float headOffset;
    public float torsoOffset;
    public float shoulderOffset;

    public VicarDragonHand[] hands = new VicarDragonHand[2];

    #region MonoBehavior methods
    private void Awake()
    {
        anim = GetComponent<Animator>();
        // Starting at -4 means the timer must gain 7 units before it passes 3 and the first laser
        // pattern fires.
        timer = -4;
    }

    private void Update()
    {
        if (!handsAreDead)
        {
            // The check runs before Attack, so the frame that finds both hands dead still runs one
            // more Attack and one more bob.
            if (hands[0].dead && hands[1].dead)
            {
                handsAreDead = true;
            }
            Attack();
            MoveBodyParts();
        }
    }
    #endregion

    private void Attack()
    {
        // Scaled by a global slowdown factor. A factor of 0.5 halves how fast the next attack
        // comes.
        timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        if (timer > 3)
        {
            dragonLaser.StartRandomPattern();
            // Held back at -10 while the pattern runs. VicarDragonLaser sets the timer to 0 when
            // the pattern ends, and the next attack follows once it passes 3.
            timer = -10;
        }
    }

    private void MoveBodyParts()
    {
        bodyTimer += Time.deltaTime * wobbleSpeed;
        // Each part bobs around a fixed base height. The offsets shift the sine phase so the parts
        // move out of step, while both shoulders share one phase.
        head.transform.localPosition = new Vector3(head.transform.localPosition.x, 4.85f + wobbleAmount * Mathf.Sin(bodyTimer + headOffset));
        torso.transform.localPosition = new Vector3(torso.transform.localPosition.x, -1f + wobbleAmount * Mathf.Sin(bodyTimer + torsoOffset));
        lShoulder.transform.localPosition = new Vector3(lShoulder.transform.localPosition.x, 2.5f + wobbleAmount * Mathf.Sin(bodyTimer + shoulderOffset));
        rShoulder.transform.localPosition = new Vector3(rShoulder.transform.localPosition.x, 2.5f + wobbleAmount * Mathf.Sin(bodyTimer + shoulderOffset));
    }
}
