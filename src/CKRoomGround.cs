/*
 * Gathers the GroundBlock children of this object, skipping the children at indices 0 and 11, into
 * a random order. RemoveRandomBlock then hands them out for destruction in that order.
 */
using System.Collections.Generic;
using UnityEngine;

public class CKRoomGround : MonoBehaviour
{
    public List<GroundBlock> blocks = new List<GroundBlock>();
    public bool startWave;
    int blockIndex;

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (i == 0 || i == 11)
            {
                continue;
            }
            
            blocks.Add(transform.GetChild(i).GetComponent<GroundBlock>());
        }

        // Fisher-Yates shuffle: each slot swaps with a random slot at or after it, since
        // Random.Range with ints excludes its upper bound.
        for (int i = 0; i < blocks.Count; i++) 
        {
            GroundBlock temp = blocks[i];
            int randomIndex = Random.Range(i, blocks.Count);
            blocks[i] = blocks[randomIndex];
            blocks[randomIndex] = temp;
        }
    }

    public void RemoveRandomBlock(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            if (blockIndex >= blocks.Count)
            {
                return;
            }
            blocks[blockIndex].DestroySelf();
            blockIndex++;
        }
    }
}
