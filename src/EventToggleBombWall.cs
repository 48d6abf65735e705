/*
 * Hides every Punchable-layer object inside this box when the event fires, then passes control on.
 * Awake collects the walls once from the box bounds and then turns the collider off, so Trigger
 * only works from that cached list.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class EventToggleBombWall : EventBase 
{
    private BoxCollider2D boxCol;
    private List<GameObject> bombWalls = new List<GameObject>();

    void Reset()
    {
        boxCol = GetComponent<BoxCollider2D>();
        boxCol.isTrigger = true;
    }

    private void Awake()
    {
        boxCol = GetComponent<BoxCollider2D>();
        bombWalls = GetBombWalls();
        boxCol.enabled = false;
    }

    public List<GameObject> GetBombWalls()
    {
        // Shifting 1 by the layer index builds a mask with just that layer's bit set, so the
        // overlap only returns Punchable colliders.
        Collider2D[] col = Physics2D.OverlapAreaAll(boxCol.bounds.min, boxCol.bounds.max, (1 << LayerMask.NameToLayer("Punchable")));
        List<GameObject> walls = new List<GameObject>();
        for (int i = 0; i < col.Length; i++)
        {
            walls.Add(col[i].gameObject);
        }
        return walls;
    }

    public override void Trigger()
    {
        for (int i = 0; i < bombWalls.Count; i++)
        {
            bombWalls[i].SetActive(false);
        }
        NextInLine();
    }
}
