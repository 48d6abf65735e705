using UnityEngine;

/// <summary>
/// Vine that lightning, energy orbs or EventSetFireToVine burn away. Its id is saved in
/// burnedVines, so a burned vine stays gone on later loads.
/// </summary>
public class BurnableVine : MonoBehaviour
{
    public int vineId;

    void Start()
    {
        if (SaveManager.instance.burnedVines.Contains(vineId))
        {
            gameObject.SetActive(false);
        }
    }

    public void ReceiveDamage(int damage, int type)
    {
        SaveManager.instance.burnedVines.Add(vineId);
        gameObject.SetActive(false);
    }
}
