/*
 * Keeps a registered list of DisBlock objects in step with the visible time period: it checks
 * whether the past object is active and passes "Past" or "Present" to every block in the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisBlockManager : MonoBehaviour
{
    public static DisBlockManager instance;

    public List<DisBlock> disBlocks = new List<DisBlock>();

    public GameObject present, past;
    public string currentTime = "Present";

    private void Awake()
    {
        instance = this;
        
    }

    private void Start()
    {
        StartCoroutine(UpdateBlocksAfterStart());
    }

    private IEnumerator UpdateBlocksAfterStart()
    {
        // Waiting one frame means every object's Start in the scene has run before the blocks are
        // given the time.
        yield return null;
        UpdateBlocks();
    }

    public void GetCurrentTime()
    {
        if (past.activeSelf)
        {
            currentTime = "Past";
        }
        else
        {
            currentTime = "Present";
        }
    }

    public void UpdateBlocks()
    {
        GetCurrentTime();

        foreach (DisBlock d in disBlocks)
        {
            d.UpdateTime(currentTime);
        }
    }

    
}
