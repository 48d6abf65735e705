/*
 * Remembers the first bridge collider registered and rewards the BridgeSneak achievement when a
 * different collider registers while noticedByKloki is false; registering the first box again
 * gives nothing.
 */
using UnityEngine;

public class EventBridgeManager : MonoBehaviour
{
    public static EventBridgeManager instance;
    public BoxCollider2D firstBox;
    public bool noticedByKloki;    

    private void Awake()
    {
        instance = this;
    }

    public void RegisterBox(BoxCollider2D boxCol)
    {
        if(firstBox == null)
        {
            firstBox = boxCol;
        }

        if (boxCol != firstBox && !noticedByKloki)
        {
            PlatformScript.instance.RewardAchievement("BridgeSneak");
        }
    }
}
