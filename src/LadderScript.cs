using UnityEngine;

/// <summary>
/// Ladder that links to a nearby top piece, so the top's layer can be changed during climbing.
/// </summary>
public class LadderScript : MonoBehaviour
{
    public GameObject ladderTop;
    private float distance;
    // Start is called before the first frame update
    void Start()
    {
        // Layer 2 is Unity's built-in Ignore Raycast layer.
        gameObject.layer = 2; //ignoreRaycast... preventing our character from using this incorrectly
        GameObject[] ladderTopGO = GameObject.FindGameObjectsWithTag("LadderTop");
        foreach (GameObject obj in ladderTopGO)
        {

            distance = Vector3.Distance(transform.position, obj.transform.position);

            // If several tops are within 1 unit, the last one found wins; if none are, ladderTop
            // stays unset.
            if (distance <= 1f)
            {
                ladderTop = obj;
            }
        }
    }

    public void ChangeLayerOnTop()
    {
        ladderTop.layer = 9; //do not walk
    }

    private void ChangeBackLayer()
    {

    }
}
