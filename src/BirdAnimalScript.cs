/*
 * A bird idles with randomly timed animations until the player or a lightning bolt comes within a
 * 5-unit circle. It then plays a sound, flies upward while drifting sideways and deactivates
 * itself six seconds later. Update runs the idle timer and detection only while flyAway is false,
 * so detection fires once. LateUpdate moves the bird only after flyAway is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BirdAnimalScript : AnimalBaseScript
{
    private Animator anim;
    private float flyMaxSpeed = 15f;
    private float flyCurrentSpeed = 4f;
    private bool flyAway;
    private int idleAnim;
    private float idleFloat;
    private float idleRate;
    private float plDistance;
    private float horizAngle;
    private GameObject playerGO;
    private pl_Movement plMove;

    [Header("Audio Files")]
    public AudioFiles birdFlyAway;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        idleRate = Random.Range(1f, 1.9f);
        // Integer Random.Range excludes its maximum, so horizAngle is -5 to 4 and idleAnim is 0 or
        // 1. horizAngle later becomes the sideways speed in units per second; at 0 the bird flies
        // straight up.
        horizAngle = Random.Range(-5, 5);
        idleAnim = Random.Range(0, 2);

        plMove = pl_Movement.instance;
        playerGO = plMove.gameObject;

    }

    // Update is called once per frame
    void Update()
    {
        //Timer to trigger idle events
        if (!flyAway)
        {
            idleFloat += Time.deltaTime;
            if (idleFloat > idleRate)
            {
                anim.SetInteger("IdleAnimation", idleAnim);
                anim.SetTrigger("IdleAnimTrigger");

                // A new random delay and animation index are drawn after each idle animation, so
                // idles never repeat on a fixed beat.
                idleFloat = 0;
                idleRate = Random.Range(1f, 1.9f);
                idleAnim = Random.Range(0, 2);
            }

            //Getting obj by CircleCast
            RaycastHit2D hit = Physics2D.CircleCast(transform.position, 5.0f, Vector2.right, 0f, (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("LightningBolt")));

            if (hit.collider != null)
            {
                Debug.Log(hit.collider);
                SoundEffectManager.instance.PlaySound(birdFlyAway, SettingsManager.instance.soundEffectVolume);
                flyAway = true;
                anim.SetBool("FlyAway", true);

                //Animal will fly to left or the right
                if (horizAngle < 0)
                {
                    // A negative drift mirrors the sprite horizontally.
                    transform.localScale = new Vector2(-1, 1);
                }

                StartCoroutine("TurnOff", 6);
            }
        }
    }

    void LateUpdate()
    {
        //When the bird flys away
        if (flyAway)
        {
            // Speed starts at 4 and rises by 13 per second, reaching the 15 cap after about 0.85
            // s. It can overshoot the cap by one frame's increment.
            if (flyCurrentSpeed < flyMaxSpeed)
            {
                flyCurrentSpeed += 13 * Time.deltaTime;
            }

            transform.position += transform.up * flyCurrentSpeed * Time.deltaTime;

            transform.position += transform.right * horizAngle * Time.deltaTime;
        }
    }

    IEnumerator TurnOff(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        this.gameObject.SetActive(false);
    }
}
