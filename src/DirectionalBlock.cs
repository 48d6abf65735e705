/*
 * A sliding block that, once given a Direction, moves every LateUpdate at a fixed speed until a
 * linecast just ahead of its leading edge hits something on collisionMask. It then snaps flush
 * against the hit point and clears its Direction. Direction is written from outside, for example
 * by DirectionalPlatformsPlate. A looping slide sound plays while the block moves, and a stop
 * sound plays on arrival. Overlapping any object that carries a DamageTrigger calls KillBlock. The
 * Explosion coroutine then waits out the explosion animation plus respawnTime and chains into
 * Respawn, which puts the block back at its start. The dead flag halts movement for that whole
 * sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DirectionalBlock : MonoBehaviour
{
    public Directions Direction;

    /// <summary>
    /// World units per second. At 50 fps (deltaTime 0.02) the block advances 0.3 units per frame.
    /// </summary>
    private float movementSpeed = 15f;

    private BoxCollider2D boxCol;
    public AudioFiles stopAudio;
    public AudioFiles slideAudio;
    [SerializeField] private AudioFiles blockExplode;
    [SerializeField] private AudioFiles blockRespawn;
    public LayerMask collisionMask;
    private AudioSource slidingLoopSound;
    private bool imActive;
    private float timer;
    private Sprite inactiveFrame;
    private int frameIndex;
    private SpriteRenderer sprRen;
    private Animator plAnim;
    /// <summary>
    /// Makes the player's animation trigger fire once per slide instead of every frame; it is
    /// cleared when the block stops.
    /// </summary>
    private bool animTrigger;
    /// <summary>
    /// Limits the stop sound and the resting damage check to the first frame of contact. The flag
    /// is reset on every frame the block actually moves.
    /// </summary>
    private bool playedSfx;

    private Vector2 startPosition;
    [SerializeField] private Animator anim;
    /// <summary>
    /// While true, LateUpdate skips movement. It is set by Explosion and cleared only at the end of
    /// Respawn.
    /// </summary>
    private bool dead;

    /// <summary>
    /// Extra seconds added after the explosion clip's length before Respawn starts.
    /// </summary>
    [SerializeField] private float respawnTime = 0.1f;
    private float respawnTimer;

    [SerializeField] private GameObject lightObject;

    /// <summary>
    /// none means the block is standing still; any other value makes LateUpdate slide it that way
    /// each frame.
    /// </summary>
    public enum Directions
    {
        none,
        right,
        down,
        left,
        up
    }

    // Start is called before the first frame update
    void Start()
    {
        boxCol = GetComponent<BoxCollider2D>();
        sprRen = GetComponent<SpriteRenderer>();
        inactiveFrame = sprRen.sprite;
        // Needs pl_States.instance to exist before this Start runs.
        plAnim = pl_States.instance.GetComponent<Animator>();

        // Respawn returns the block to this point.
        startPosition = transform.position;

    }

    // Update is called once per frame
    void Update()
    {
       
    }


    /// <summary>
    /// Runs after every Update, so a Direction set in Update takes effect in the same frame. The
    /// int passed along only selects the player animation trigger in MoveBlock.
    /// </summary>
    void LateUpdate()
    {
        if (!dead)
        {
            switch (Direction)
            {
                case Directions.up:
                    MoveBlock(transform.up, 0);
                    break;
                case Directions.right:
                    MoveBlock(transform.right, 1);
                    break;
                case Directions.down:
                    MoveBlock(-transform.up, 2);
                    break;
                case Directions.left:
                    MoveBlock(-transform.right, 3);
                    break;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
      
    }

    /// <summary>
    /// Half the collider's x size is used as the reach in every direction. Example: size.x 1, speed
    /// 15, deltaTime 0.02 gives a probe from 0.5 to 0.8 units ahead of the centre. A hit at 0.7
    /// places the centre at 0.2 from where it was, with its edge on the hit point.
    /// </summary>
    private void MoveBlock(Vector3 direction, int dir)
    {
        Vector3 startLine = transform.position + boxCol.size.x /2 * direction;

        Vector3 endLine = transform.position + boxCol.size.x / 2 * direction + direction * movementSpeed * Time.deltaTime;

        // Only this frame's step is probed, so a hit means the step would reach or pass the
        // obstacle.
        RaycastHit2D hit = Physics2D.Linecast(startLine, endLine, collisionMask);

        if (hit)
        {
            transform.position = (hit.point - (Vector2)direction * (boxCol.size.x / 2));
            Direction = Directions.none;
            animTrigger = false;

            // If the block is sent straight into an obstacle it already rests against, playedSfx
            // is still true, so no sound plays and no damage check runs.
            if (!playedSfx)
            {
                SoundEffectManager.instance.PlaySound(stopAudio, SettingsManager.instance.soundEffectVolume);
                playedSfx = true;


                //Destroy block if standing ontop of damage trigger
                RaycastHit2D[] r = Physics2D.BoxCastAll(transform.position, boxCol.size, 0, Vector2.zero);

                foreach (RaycastHit2D re in r)
                {
                    if (re.collider.GetComponent<DamageTrigger>() != null || re.collider.GetComponentInChildren<DamageTrigger>() != null)
                    {

                        KillBlock();
                        break;
                    }
                }
            }

            if(slidingLoopSound != null)
            {
                slidingLoopSound.Stop();

                slidingLoopSound = null;
            }
        }
        else
        {

            //Set Animation
            if (!animTrigger)
            {
                // Up and right (0, 1) fire StaffInGroundMoveLeft, and down and left (2, 3) fire
                // StaffInGroundMove.
                if (dir == 0 || dir == 1)
                {
                    plAnim.SetTrigger("StaffInGroundMoveLeft");
                }
                else if (dir == 2 || dir == 3)
                {
                    plAnim.SetTrigger("StaffInGroundMove");
                }

                animTrigger = true;
            }

            if (slidingLoopSound == null)
            {
                slidingLoopSound = SoundEffectManager.instance.PlaySound(slideAudio, SettingsManager.instance.soundEffectVolume);
            }

            // Re-arms the stop sound for the next arrival.
            playedSfx = false;

            transform.position += direction * movementSpeed * Time.deltaTime;

            // Overlap test at the new position, with the box shrunk to 90% so objects merely
            // touching the block's edges are not caught.
            RaycastHit2D[] r = Physics2D.BoxCastAll(transform.position, boxCol.size * 0.9f, 0, Vector2.zero);

            foreach (RaycastHit2D re in r)
            {
                if (re.collider.GetComponent<DamageTrigger>() != null || re.collider.GetComponentInChildren<DamageTrigger>() != null)
                {

                    KillBlock();
                    break;
                }
            }


        }
    }

    /// <summary>
    /// Rounds to the nearest whole coordinates and sets z to 0. Mathf.Round sends halves to even,
    /// so (2.5, 3.6) becomes (2, 4).
    /// </summary>
    void RoundUpMyPosition()
    {
        float x = transform.position.x;
        float y = transform.position.y;

        double nx = Mathf.Round(x);
        double ny = Mathf.Round(y);

        int inx = (int)nx;
        int iny = (int)ny;

        transform.position = new Vector2(inx, iny);
    }

    /// <summary>
    /// Only drives the Animator's active bool; movement does not depend on it.
    /// </summary>
    public void ActivateDeactivateMe(bool active)
    {
        anim.SetBool("active", active);
    }


    public void KillBlock()
    {
        StartCoroutine(Explosion());
    }

    /// <summary>
    /// Polls at end of frame until the Animator has entered the explosion state. It then sets the
    /// countdown to the clip length plus respawnTime, for example 0.6 + 0.1 = 0.7 s, before
    /// starting Respawn.
    /// </summary>
    IEnumerator Explosion()
    {
        slidingLoopSound.Stop();
        dead = true;
        anim.SetTrigger("Destroy");

        while (!anim.GetCurrentAnimatorStateInfo(0).IsName("BlockSlideCube_Explosion"))
        {
            yield return new WaitForEndOfFrame();
        }

        if(anim.GetCurrentAnimatorStateInfo(0).IsName("BlockSlideCube_Explosion"))
        {
            SoundEffectManager.instance.PlaySound(blockExplode, SettingsManager.instance.soundEffectVolume);
            respawnTimer = anim.GetCurrentAnimatorStateInfo(0).length + respawnTime;
        }
        else
        {
            Debug.LogWarning("Blockslidecube respawntime not set correctly!");
        }

        while(respawnTimer > 0)
        {
            respawnTimer -= Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        StartCoroutine(Respawn());

        yield return null;
    }

    /// <summary>
    /// Position and Direction are reset before the Respawn trigger so the block cannot resume
    /// sliding. The one-frame wait lets the trigger take effect before the state checks. dead is
    /// cleared only after the respawn state ends, so the block stays frozen until then.
    /// </summary>
    IEnumerator Respawn()
    {
        transform.position = startPosition;
        Direction = Directions.none;
        anim.SetTrigger("Respawn");

        yield return new WaitForEndOfFrame();

        while(anim.GetCurrentAnimatorStateInfo(0).IsName("BlockSlideCube_Explosion"))
        {
            yield return new WaitForEndOfFrame();
        }

        SoundEffectManager.instance.PlaySound(blockRespawn, SettingsManager.instance.soundEffectVolume);

        while (anim.GetCurrentAnimatorStateInfo(0).IsName("BlockSlideCube_Respawn"))
        {
            yield return new WaitForEndOfFrame();
        }


        dead = false;
        yield return null;
    }

    void ToggleLight(bool toggle)
    {
        lightObject.SetActive(toggle);
    }

    IEnumerator ShutDown()
    {
        yield return null;
    }
}
