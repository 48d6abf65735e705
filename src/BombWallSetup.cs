/*
 * Runs a chain-reaction explosion for walls that are one unit square. When a wall's ExplosionDelay
 * coroutine runs, it waits a scaled delay, then casts one-unit rays in four directions and starts
 * the same coroutine on each neighbouring wall it hits, then spawns an effect and hides its
 * sprites. The sound state lives in static fields shared by every instance. Every wall's Update
 * calls ExplosionSound, so one start, loop and end sound covers a whole chain. CreateCollider and
 * UpdateCollider grow a trigger box on a parent wall so it encloses added tiles, and copy that box
 * onto the attached BombWall's collider.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
public class BombWallSetup : MonoBehaviour, IAttackable
{
    //Skar bort alla IAttackable saker som inte används för att spara tid
    public static float timer;
    /// <summary>
    /// Holds Time.time of the latest explosion, from which ExplosionSound fades the loop volume.
    /// </summary>
    public static float loopVolume;
    /// <summary>
    /// True between the start and end sounds of a chain, so each of those sounds plays once rather
    /// than once per wall.
    /// </summary>
    public static bool exploding;

    /// <summary>
    /// Loop sound shared by all walls; it is cleared once its fade reaches zero.
    /// </summary>
    public static AudioSource loopSound;
    public GameObject explosionEffect;
    public BombWallSetup myParent;
    public bool isParent = false;
    BombWallSetup[] walls;
    private BoxCollider2D boxCol;
    private float minX;
    private float maxX;
    private float minY;
    private float maxY;
    public float explosionDelay = 0f;
    public bool triggered = false;
    public AudioFiles bombWallExplosion;
    public AudioFiles bombWallStart;
    public AudioFiles bombWallLoop;
    public AudioFiles bombWallEnd;
    public bool isEventWall = false;
    public Coroutine explosionRoutine;
    private List<GameObject> wallChildren = new List<GameObject>();


    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, so the sorting order
    /// and layer are set at edit time.
    /// </summary>
    private void Reset()
    {
        SetSortingOrder();
        gameObject.layer = 12;
        walls = FindAllBombWalls();
    }
    private void Start()
    {
        gameObject.layer = 12;

        // Sets the shared end time to a past value so no start sound plays before an explosion;
        // every wall's Start writes it again.
        timer = -1f;
    }

    private void Update()
    {
        // Each wall drives the shared sound state every frame, so the loop keeps fading even after
        // the walls that exploded are hidden.
        ExplosionSound();
    }
    private void SetSortingOrder()
    {
        GetComponentInChildren<SpriteRenderer>().sortingOrder = -6;
    }
    private BombWallSetup[] FindAllBombWalls()
    {
        return FindObjectsOfType<BombWallSetup>();
    }

    public void Attacked()
    {
    }

    /// <summary>
    /// Passes the explosion on to adjacent walls: each of the four rays goes one unit from this
    /// tile's centre and reacts only to Punchable colliders that carry a BombWallSetup.
    /// </summary>
    private void FindAndBreakNearbyTiles()
    {
        // Turning off this wall's own collider before casting keeps rays that start inside it from
        // reporting this wall; it stays off afterwards, so later rays from neighbours pass over
        // this wall.
        GetComponent<BoxCollider2D>().enabled = false;
        // CreateCollider treats the position as the lower-left corner of a one-unit tile, so
        // adding half a unit gives the centre, and a one-unit ray from there reaches the centre of
        // the next tile.
        Vector2 vector = new Vector2(transform.position.x + 0.5f, transform.position.y + 0.5f);
        RaycastHit2D raycastHit2D = Physics2D.Raycast(vector, Vector2.up, 1f, 1 << LayerMask.NameToLayer("Punchable"));
        RaycastHit2D raycastHit2D2 = Physics2D.Raycast(vector, Vector2.right, 1f, 1 << LayerMask.NameToLayer("Punchable"));
        RaycastHit2D raycastHit2D3 = Physics2D.Raycast(vector, -Vector2.up, 1f, 1 << LayerMask.NameToLayer("Punchable"));
        RaycastHit2D raycastHit2D4 = Physics2D.Raycast(vector, -Vector2.right, 1f, 1 << LayerMask.NameToLayer("Punchable"));
        if (raycastHit2D.collider != null && raycastHit2D.collider.gameObject != gameObject && raycastHit2D.collider.gameObject.GetComponent<BombWallSetup>() != null)
        {
            // The neighbour's coroutine runs on this component; the neighbour's triggered flag
            // makes any later start from other walls exit at once.
            StartCoroutine(raycastHit2D.collider.gameObject.GetComponent<BombWallSetup>().ExplosionDelay());
        }
        if (raycastHit2D2.collider != null && raycastHit2D2.collider.gameObject != gameObject && raycastHit2D2.collider.gameObject.GetComponent<BombWallSetup>() != null)
        {
            StartCoroutine(raycastHit2D2.collider.gameObject.GetComponent<BombWallSetup>().ExplosionDelay());
        }
        if (raycastHit2D3.collider != null && raycastHit2D3.collider.gameObject != gameObject && raycastHit2D3.collider.gameObject.GetComponent<BombWallSetup>() != null)
        {
            StartCoroutine(raycastHit2D3.collider.gameObject.GetComponent<BombWallSetup>().ExplosionDelay());
        }
        if (raycastHit2D4.collider != null && raycastHit2D4.collider.gameObject != gameObject && raycastHit2D4.collider.gameObject.GetComponent<BombWallSetup>() != null)
        {
            StartCoroutine(raycastHit2D4.collider.gameObject.GetComponent<BombWallSetup>().ExplosionDelay());
        }
    }

    private void FindAligningWalls()
    {
        foreach (BombWallSetup bombWallSetup in walls)
        {
            if (bombWallSetup.gameObject == this.gameObject)
            {
                continue;
            }

            bool hor = false;
            bool vert = false;


            if (bombWallSetup.transform.position.x == this.transform.position.x ||
                bombWallSetup.transform.position.x == this.transform.position.x + 1 ||
                 bombWallSetup.transform.position.x == this.transform.position.x - 1)
            {
                hor = true;
            }

            if (bombWallSetup.transform.position.y == this.transform.position.y ||
                bombWallSetup.transform.position.y == this.transform.position.y + 1 ||
                 bombWallSetup.transform.position.y == this.transform.position.y - 1)
            {
                vert = true;
            }

            if (hor && vert)
            {
                if (bombWallSetup.myParent != null)
                {
                    myParent = bombWallSetup.myParent;
                }
                else
                {
                    myParent = bombWallSetup;
                    bombWallSetup.isParent = true;
                    bombWallSetup.CreateCollider();
                }

                myParent.UpdateCollider(this.transform.localPosition);
                myParent.GetComponent<BombWall>().wallParts.Add(gameObject);
                myParent.wallChildren.Add(gameObject);
                return;
            }
            
        }
    }

    /// <summary>
    /// Turns this wall into a group parent: adds a trigger box, starts the tracked bounds as this
    /// one-unit tile, adds a BombWall and copies the box's offset and size onto that BombWall's
    /// wallCollider.
    /// </summary>
    public void CreateCollider()
    {
        boxCol = gameObject.AddComponent<BoxCollider2D>();
        boxCol.isTrigger = true;
        gameObject.layer = 12;
        
        // Bounds are kept in local coordinates: a local position of (2, 3) starts them at x 2..3
        // and y 3..4.
        minX = transform.localPosition.x;
        maxX = transform.localPosition.x + 1;
        minY = transform.localPosition.y;
        maxY = transform.localPosition.y + 1;

        BombWall bombWall = gameObject.AddComponent<BombWall>();
        bombWall.CreateCollider();
        bombWall.boxCol = boxCol;

        BoxCollider2D wallBox = bombWall.wallCollider.GetComponent<BoxCollider2D>();
        wallBox.offset = boxCol.offset;
        wallBox.size = boxCol.size;
    }
    /// <summary>
    /// Widens the tracked bounds to include a one-unit tile at position, then rebuilds the box
    /// relative to this wall. CreateCollider must have run first, since boxCol and the BombWall
    /// come from it.
    /// </summary>
    public void UpdateCollider(Vector2 position)
    {
        if (position.x < minX)
        {
            minX = position.x;
        }
        else if (position.x + 1 > maxX)
        {
            maxX = position.x + 1;
        }

        if (position.y < minY)
        {
            minY = position.y;
        }
        else if (position.y + 1 > maxY)
        {
            maxY = position.y + 1;
        }

        float width = maxX - minX;
        // Comes out negative (min minus max); the size takes Abs.
        float height = minY - maxY;

        // The offset is the centre of the bounds relative to this wall. Bounds of x 0..4 on a
        // parent at local x 0 give centerX 2 and width 4. Adding a tile at y -1 to y 0..1 gives y
        // -1..1, centerY 0 and height -2, whose Abs is 2.
        float centerX = (minX + maxX) / 2 - transform.localPosition.x;
        float centerY = (minY + maxY) / 2 - transform.localPosition.y;

        boxCol.offset = new Vector2(centerX, centerY);
        boxCol.size = new Vector2(Mathf.Abs(width), Mathf.Abs(height));

        // Keeps the BombWall's collider the same shape as the trigger box.
        BombWall bombWall = gameObject.GetComponent<BombWall>();
        BoxCollider2D wallBox = bombWall.wallCollider.GetComponent<BoxCollider2D>();
        wallBox.offset = boxCol.offset;
        wallBox.size = boxCol.size;
    }
    Vector2 GetCentroid()
    {
        Vector2 centroid = new Vector2();
        var count = wallChildren.Count;

        foreach (GameObject child in wallChildren)
        {
            centroid += (Vector2)child.transform.position;
        }

        centroid /= count;

        return centroid;
    }

    /// <summary>
    /// Explodes this wall once. The triggered flag makes any further start end at once, which also
    /// keeps a chain from looping back between neighbours.
    /// </summary>
    public IEnumerator ExplosionDelay()
    {
        if (triggered)
        {
            yield break;
        }
        triggered = true;

        bombWallExplosion = LevelDataHolder.instance.bombwallExplosion;

        // explosionDelay is in tenths of a second: a value of 3 waits 0.3 seconds before this wall
        // breaks and spreads.
        float myRealExplosionDelay = explosionDelay / 10;
        yield return new WaitForSeconds(myRealExplosionDelay);

        // Spreading only after the wait makes the chain move outward by one delay per ring of
        // tiles.
        FindAndBreakNearbyTiles();
        Vector2 explosionPos = transform.position;
        explosionPos += Vector2.one / 2f;
        Instantiate(explosionEffect, explosionPos, Quaternion.identity);

        // Sets the shared end time 0.05 seconds past this wall's delay. With explosionDelay 3 it
        // lies 0.35 seconds ahead, so further explosions in a chain keep setting it and hold off
        // the end sound.
        timer = Time.time + explosionDelay / 10 + 0.05f;
        Debug.Log("First: " + explosionDelay / 10);
        // Resetting the fade reference here puts the loop back at full volume after each
        // explosion.
        loopVolume = Time.time;
        // Called directly so the start sound begins this frame without waiting for Update.
        ExplosionSound();
        // After a short pause the wall stops blocking and disappears. The object itself stays
        // active, so its Update keeps running ExplosionSound.
        yield return new WaitForSeconds(0.1f);
        // Only a group parent has a BombWall; both its trigger box and its wallCollider are
        // switched off.
        if (gameObject.GetComponent<BombWall>() != null)
        {
            BombWall bombWall = gameObject.GetComponent<BombWall>();
            BoxCollider2D wallBox = bombWall.wallCollider.GetComponent<BoxCollider2D>();
            wallBox.enabled = false;
            bombWall.boxCol.enabled = false;
        }
        SpriteRenderer[] sprRens = GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0; i < sprRens.Length; i++)
        {
            sprRens[i].enabled = false;
        }
    }

    /// <summary>
    /// Advances the shared sound state. When several walls call it in one frame, each sound still
    /// plays once, since exploding flips on the first call.
    /// </summary>
    public void ExplosionSound()
    {
        if (loopSound != null && loopSound.isPlaying)
        {
            // Volume drops one unit per second since the last explosion. With a setting of 0.8 it
            // is 0.5 after 0.3 seconds, and at 0.8 seconds it reaches zero and the loop stops.
            loopSound.volume = SettingsManager.instance.soundEffectVolume - (Time.time - loopVolume);
            if (loopSound.volume <= 0)
            {
                loopSound.Stop();
                loopSound = null;
            }
        }

        // The start sound plays while the shared end time lies ahead, and the end sound once it
        // has passed.
        if (!exploding && timer > Time.time)
        {
            Debug.Log("Second: " + explosionDelay / 10);
            SoundEffectManager.instance.PlaySound(bombWallStart, SettingsManager.instance.soundEffectVolume);
            ExplosionLoopSound();
            exploding = true;
            Debug.Log("Started");
        }
        else if (exploding && timer < Time.time)
        {
            SoundEffectManager.instance.PlaySound(bombWallEnd, SettingsManager.instance.soundEffectVolume);
            exploding = false;
            Debug.Log("Ended");
        }

    }

    /// <summary>
    /// Keeps the returned source in the static field so later frames can fade and stop it.
    /// </summary>
    private void ExplosionLoopSound()
    {
        loopSound = SoundEffectManager.instance.PlaySound(bombWallLoop, SettingsManager.instance.soundEffectVolume);
    }
}
