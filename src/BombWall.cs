/*
 * Builds a child collider for a breakable wall and, when broken, starts the delayed explosion on
 * each part in wallParts and on this object.
 */
using System.Collections.Generic;
using UnityEngine;


public class BombWall : MonoBehaviour, IAttackable {

    public GameObject wallCollider;
    public BoxCollider2D boxCol;
    public List<GameObject> wallParts = new List<GameObject>();

    public void CreateCollider()
    {
        // The new child sits at this object's position, carries a default-size BoxCollider2D on
        // layer 8, and is stored in wallCollider.
        GameObject newCollider = new GameObject();
        newCollider.transform.parent = transform;
        newCollider.transform.position = transform.position;
        newCollider.AddComponent<BoxCollider2D>();
        newCollider.name = "WallCollider";
        newCollider.layer = 8;
        wallCollider = newCollider;
    }

    public void BreakWall()
    {
        // This object is added so it explodes along with its parts. Every entry needs a
        // BombWallSetup, and all the coroutines run on this component.
        wallParts.Add(gameObject);

        foreach (GameObject Part in wallParts)
        {
            var setup = Part.GetComponent<BombWallSetup>();
            StartCoroutine(setup.ExplosionDelay());
        }
    }

    public void Attacked()
    {

    }

}
