/*
 * A ladder whose steps pop out one by one. Children that have a OneClipSpriteAnimationScript are
 * the steps. All other children are collider objects, which are switched off until the ladder is
 * extended. If the puzzle id is saved, the ladder appears already extended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupLadder : MonoBehaviour
{
    public int puzzleId;
    public BoxCollider2D ladderBodyCol;
    public AudioFiles popupSound;
    private List<OneClipSpriteAnimationScript> steps = new List<OneClipSpriteAnimationScript>();
    private List<GameObject> ladderObjects = new List<GameObject>();
    private void Awake()
    {
        foreach (Transform child in transform)
        {
            // A step starts with its sprite cleared and its animation disabled. Enabling the
            // animation later is what makes the step appear.
            OneClipSpriteAnimationScript notStep = child.GetComponent<OneClipSpriteAnimationScript>();

            if (notStep == null)
            {
                ladderObjects.Add(child.gameObject);
                continue;
            }

            child.GetComponent<SpriteRenderer>().sprite = null;
            steps.Add(notStep);
            notStep.enabled = false;
        }
    }
    void Start()
    {
        ResizeLadderBody();
        // A puzzleId of 0 or less is never restored from the save, even though ExtendSteps saves
        // it.
        if(SaveManager.instance.savedEventVariables.Contains(puzzleId) && puzzleId > 0)
        {
            SetLadderActive();
        }
        else
        {
            StartCoroutine(DelayedStart());
        }
    }

    private void ResizeLadderBody()
    {
        // The height uses integer division of the step count, so 7 steps give a body 3 units tall.
        // The offset then puts the collider's top 0.1 above the pivot, so the body hangs downward.
        ladderBodyCol.size = new Vector2(ladderBodyCol.size.x, steps.Count / 2);
        ladderBodyCol.offset = new Vector2(ladderBodyCol.offset.x, ladderBodyCol.size.y/2 * -1f + 0.1f);
    }
    
    
    private IEnumerator DelayedStart()
    {
        // The collider objects are switched off one frame after Start rather than during Start
        // itself.
        yield return null;
        DisableColliders();
    }
    public void ExtendLadder()
    {
        StartCoroutine(ExtendSteps());
    }

    public void SetLadderActive()
    {
       
        foreach (var item in steps)
        {
            item.enabled = true;

        }
        EnableColliders();
    }

    /// <summary>
    /// Saves the id and enables the colliders at once. It then reveals one step every 0.1 seconds,
    /// so 10 steps take about one second. The pop sound plays only for steps that are on screen.
    /// </summary>
    private IEnumerator ExtendSteps()
    {
        SaveManager.instance.savedEventVariables.Add(puzzleId);
        EnableColliders();
        foreach (var item in steps)
        {
            item.enabled = true;
            if(InsideScreen.IsInsideScreen(item.transform.position))
            {
                SoundEffectManager.instance.PlaySound(popupSound, SettingsManager.instance.soundEffectVolume);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
    
    private void EnableColliders()
    {
        foreach(var v in ladderObjects)
        {
            v.SetActive(true);
        }
    }
    private void DisableColliders()
    {
        foreach (var v in ladderObjects)
        {
            v.SetActive(false);
        }
    }

}
