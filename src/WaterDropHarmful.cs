using UnityEngine;

/// <summary>
/// Update reads this collider, so the attribute keeps it present.
/// </summary>
[RequireComponent(typeof(CircleCollider2D))]
public class WaterDropHarmful : WaterDrop
{
    CircleCollider2D circleCol;
    // Start is called before the first frame update
    void Start()
    {
        circleCol = GetComponent<CircleCollider2D>();
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
        if (isSplashing)
        {
            circleCol.enabled = false;
        }
        else
        {
            circleCol.enabled = true;
        }
    }
}
