/*
 * A block that crumbles when the player touches its top or bottom check line, or when a generic
 * block rests on top, and then comes back. Update polls the lines every frame. The first contact
 * starts HideDelay, which plays a sound and shakes the block. After disappearDelay, HideDelay
 * disables the collider and tells the flying-block destroyer. The block reappears once
 * reappearRate seconds have passed since HideDelay began. In Dungeon3 blocks register with
 * DisBlockManager, whose UpdateTime calls swap the animation set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class DisBlock : MonoBehaviour
{
    public Transform[] topChecks;
    public Transform[] botChecks;

    private bool topBool;
    private bool botBool;

    private float reappearTimer;
    /// <summary>
    /// Counted from the start of HideDelay and including the 0.8 s disappearDelay. For example, the
    /// collider is off at 0.8 s and back on just after 3 s, so the block is gone for about 2.2 s.
    /// </summary>
    private float reappearRate = 3.0f;

    public AudioFiles breakSound;
    private float disappearDelay = 0.8f;

    private SpriteRenderer sprRen;
    private BoxCollider2D boxCol;
    private Animator anim;
    [SerializeField]
    private FlyingBlockDestroyer flyingBlockDestroyer;

    private bool disappeared;
    private static Dictionary<string, int> lp = null;

    private void Start()
    {
        sprRen = GetComponentInChildren<SpriteRenderer>();
        boxCol = GetComponent<BoxCollider2D>();
        anim = GetComponentInChildren<Animator>();

        AddToManagerList();
        SetGraphics();
    }

    private void SetGraphics()
    {
        string sceneName = SceneManager.GetActiveScene().name;

        // Each listed scene fires a trigger named after itself. Dungeon3 fires nothing here,
        // because its look comes from UpdateTime. Unlisted scenes use "Default".
        switch (sceneName)
        {
            case "Central":
                anim.SetTrigger(sceneName);
                break;
            case "Dungeon1":
                anim.SetTrigger(sceneName);
                break;
            case "Dungeon2":
                anim.SetTrigger(sceneName);
                break;
            case "Dungeon3":
                break;
            case "Dungeon4":
                anim.SetTrigger(sceneName);
                break;
            case "Catacombs":
                anim.SetTrigger(sceneName);
                break;
            case "Mountains":
                anim.SetTrigger(sceneName);
                break;
            case "Valley":
                anim.SetTrigger(sceneName);
                break;
            case "Tower":
                anim.SetTrigger(sceneName);
                break;
            default:
                anim.SetTrigger("Default");
                break;
        }
    }

    private void AddToManagerList()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        // Only Dungeon3 blocks register, and registering needs DisBlockManager.instance to exist
        // in that scene.
        if (sceneName == "Dungeon3")
        {
            DisBlockManager.instance.disBlocks.Add(this);
        }
    }

    public void UpdateTime(string currentTime)
    {
        ResetGraphics();
        // The trigger name is "Dungeon3" joined with the given string, so the animator needs a
        // trigger for every string passed in.
        anim.SetTrigger("Dungeon3" + currentTime);
    }

    private void ResetGraphics()
    {
        anim.SetTrigger("ResetGraphics");
        // In Dungeon3, SetGraphics fires nothing, so UpdateTime ends up firing only the reset
        // trigger and then the time trigger.
        SetGraphics();
    }

    private void Update()
    {
        topBool = false;
        // Both flags are cleared first, so they reflect only this frame's hits.
        topBool |= Physics2D.Linecast(topChecks[0].position, topChecks[1].position, 1 << LayerMask.NameToLayer("Player"));
        botBool = false;
        botBool |= Physics2D.Linecast(botChecks[0].position, botChecks[1].position, 1 << LayerMask.NameToLayer("Player"));

        if (topBool == false)
        {
            RaycastHit2D genericBlockHit = Physics2D.Linecast(topChecks[0].position, topChecks[1].position, 1 << LayerMask.NameToLayer("Punchable"));
            // A generic block lying on the top line counts like the player. This is checked only
            // when the player was not already found there.
            if (genericBlockHit && genericBlockHit.collider.GetComponent<GenericBlockScript>())
            {
                topBool = true;
            }
        }

        if (disappeared == false)
        {
            if (topBool || botBool)
            {
                StartCoroutine("HideDelay", disappearDelay);
                // Set in the same frame the coroutine starts, so contact on later frames does not
                // restart it.
                disappeared = true;
            }
        }

        // The timer always runs, but it matters only after HideDelay resets it. Before the first
        // break it passes 3, yet disappeared is still false.
        reappearTimer += Time.deltaTime;

        if (reappearTimer > reappearRate && disappeared)
        {
            anim.SetTrigger("Reset");
            boxCol.enabled = true;
            // If the player is still on the block when it returns, the next Update breaks it
            // again.
            disappeared = false;
        }
    }

    private IEnumerator HideDelay(float waitTime)
    {
        // This runs immediately inside StartCoroutine, before the first yield, so the reset
        // happens in the same frame as the contact.
        reappearTimer = 0f;
        SoundEffectManager.instance.PlaySound(breakSound, SettingsManager.instance.soundEffectVolume);
        StartCoroutine(ShakeBlock());
        yield return new WaitForSeconds(waitTime);
        anim.SetTrigger("Destroy");
        boxCol.enabled = false;
        // The serialized flyingBlockDestroyer must be assigned.
        flyingBlockDestroyer.DestroyBlock();
    }

    private IEnumerator ShakeBlock()
    {
        // Shake offsets are added to the local position and written back as localPosition.
        Vector3 startPos = transform.localPosition;
        // Three passes of four 0.05 s steps take 0.6 s, within the 0.8 s delay. Each step offsets
        // the block 1/16 unit toward one diagonal. The block is then put back at its start
        // position.
        for (int i = 0; i < 3; i++)
        {
            transform.localPosition = new Vector3(0.0625f, 0.0625f, 0f) + startPos;
            yield return new WaitForSeconds(0.05f);
            transform.localPosition = new Vector3(-0.0625f, 0.0625f, 0f) + startPos;
            yield return new WaitForSeconds(0.05f);
            transform.localPosition = new Vector3(0.0625f, -0.0625f, 0f) + startPos;
            yield return new WaitForSeconds(0.05f);
            transform.localPosition = new Vector3(-0.0625f, -0.0625f, 0f) + startPos;
            yield return new WaitForSeconds(0.05f);
        }
        transform.localPosition = startPos;
    }
}
