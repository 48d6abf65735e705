using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Barrel or box on the Punchable layer. Collectibles placed on it at start are hidden in
/// containedObjects (see AddCollectibleToBoxOrBarrelOnCollision); one hit from the staff (type 0)
/// or a spell (type 1) breaks it and releases them where they lie.
/// </summary>
public class Destroyable : MonoBehaviour
{
    public List<GameObject> containedObjects = new List<GameObject>();

    public void ReceiveDamage(int damage, int type)
    {
        for (int i = 0; i < containedObjects.Count; i++)
        {
            containedObjects[i].SetActive(true);
        }

        Destroy(gameObject);
    }
}
