/*
 * Groups Tiled secret-wall tiles in the editor. Reset gives every "SecretWall" map object this
 * component and sorts all of them top-left first, and the last wall in that order runs
 * FindAligningWalls on each. A wall joins the group of the first neighbour found, diagonals
 * included, and a wall with none becomes a parent holding a trigger BoxCollider2D and a
 * SecretWall. Each member grows that collider. Reset also adds EventMusicBoxRoom to overlapping
 * ScrollCamRoom objects.
 */
using System.Collections.Generic;
using UnityEngine;
using SuperTiled2Unity;
using System.Linq;

public class SecretWallSetup : MonoBehaviour
{
    public SecretWallSetup myParent;
    public bool isParent;
    private SpriteRenderer sprRen;
    public SecretWallSetup[] walls;
    BoxCollider2D boxCol;
    List<GameObject> wallChildren = new List<GameObject>();
    float minX, maxX, minY, maxY;


    void Reset()
    {
        GetSpriteRenderer();
        GetAllTiledWalls();
        walls = FindAllSecretWalls();
        walls = SortFromTopLeft(walls);
        StartFinding();

        // A zero-length RaycastAll limited to the Ignore Raycast layer returns only colliders
        // overlapping this point, which is how ScrollCamRoom objects are found here.
        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, Vector2.right, 0f, 1 << LayerMask.NameToLayer("Ignore Raycast"));

        foreach(RaycastHit2D hit in hits)
        {
            // The null check keeps a room from getting a second EventMusicBoxRoom when several
            // walls share it.
            if(hit.transform.GetComponent<ScrollCamRoom>() && hit.transform.GetComponent<EventMusicBoxRoom>() == null)
            {
                hit.transform.gameObject.AddComponent<EventMusicBoxRoom>();
            }
        }

       
    }

    void GetAllTiledWalls()
    {
        SuperMap map = FindObjectOfType<SuperMap>();

        Transform items = map.transform.GetChild(0).Find("Items");

        foreach(Transform object_ in items)
        {
            if(object_.GetComponent<SuperObject>().m_TiledName == "SecretWall" && object_.gameObject.GetComponent<SecretWallSetup>() == null)
            {
                object_.gameObject.AddComponent<SecretWallSetup>();
            }
        }
    }

    void GetSpriteRenderer ()
    {
        sprRen = GetComponentInChildren<SpriteRenderer>();
    }

    SecretWallSetup[] FindAllSecretWalls ()
    {
        return FindObjectsOfType<SecretWallSetup>();
    }

    SecretWallSetup[] SortFromTopLeft(SecretWallSetup[] wallArray)
    {
        // Rows run top to bottom and each row left to right, so (0,1), (1,1), (0,0) sorts in that
        // order.
        SecretWallSetup[] sorted = wallArray.
                ToList().
                OrderByDescending(wall => wall.transform.position.y).
                ThenBy(wall => wall.transform.position.x).
                ToArray();
        return sorted;
    }

    void StartFinding ()
    {
        // Only the last wall in sorted order starts the pass. Walls are then processed top-left
        // first, so any neighbour above or to the left already has a parent when a wall looks for
        // one.
        if(walls[walls.Length - 1].transform == transform)
        {
            foreach(SecretWallSetup wall in walls)
            {
                wall.FindAligningWalls();
            }
        }
    }

    public void FindAligningWalls ()
    {
        if (walls == null)
        {
            walls = FindAllSecretWalls();
            walls = SortFromTopLeft(walls);
        }
        
        foreach(SecretWallSetup wall in walls)
        {
            bool xAligns = false;
            bool yAligns = false;

            // Exact float equality with offsets of -1, 0 or +1, so a neighbour is found only when
            // its position differs by exactly 0 or 1 unit on each axis.
            if(wall.transform.position.x == transform.position.x || wall.transform.position.x == transform.position.x + 1 || wall.transform.position.x == transform.position.x - 1)
            {
                xAligns = true;
            }
            if (wall.transform.position.y == transform.position.y || wall.transform.position.y == transform.position.y + 1 || wall.transform.position.y == transform.position.y - 1)
            {
                yAligns = true;
            }

            // Each wall aligns with itself and earlier entries are checked first. The match is
            // therefore either an already grouped neighbour or this wall, which then becomes a new
            // parent.
            if(xAligns && yAligns)
            {
                if (wall.myParent != null)
                {
                    myParent = wall.myParent;
                }
                else
                {
                    myParent = wall;
                    wall.isParent = true;
                    wall.CreateTrigger();
                }

                myParent.UpdateCollider(transform.localPosition);
                myParent.GetComponent<SecretWall>().wallSprites.Add(sprRen);
                myParent.wallChildren.Add(gameObject);
                break;
            }
        }
    }

    public void CreateTrigger()
    {
        boxCol = gameObject.AddComponent<BoxCollider2D>();
        boxCol.isTrigger = true;

        gameObject.layer = 0;

        minX = transform.localPosition.x;
        maxX = transform.localPosition.x + 1;
        minY = transform.localPosition.y;
        maxY = transform.localPosition.y + 1;

        SecretWall sw = gameObject.AddComponent<SecretWall>();
        sw.boxCol = boxCol;
        sw.wallSprites.Add(sprRen);
    }

    public void UpdateCollider (Vector2 position)
    {
        if(position.x < minX)
        {
            minX = position.x;
        }
        else if (position.x + 1 > maxX)
        {
            maxX = position.x + 1;
        }

        if (position.y < minY)
        {
            minY = position.y;
        }
        else if (position.y + 1 > maxY)
        {
            maxY = position.y + 1;
        }
        
        // Example with the parent at local (0,0) and a member at (1,0): the bounds become x 0..2
        // and y 0..1, so width is 2 and height is -1, giving offset (1, 0.5) and size (2, 1).
        // Height is min minus max, which is why Abs is applied and 1 is added to the y offset.
        float width = maxX - minX;
        float height = minY - maxY;
        float offsetX = (minX - transform.localPosition.x) + (width) / 2;
        float yOffset = (height) / 2;
        
        boxCol.offset = new Vector2(offsetX, yOffset + 1);
        boxCol.size = new Vector2(Mathf.Abs(width), Mathf.Abs(height));

    }

    Vector2 GetCentroid ()
    {
        Vector2 centroid;
        centroid = new Vector2();

        int wallCount = wallChildren.Count;

       foreach(var wall in wallChildren)
        {
            centroid += (Vector2)wall.transform.position;
        }

        centroid = centroid / wallCount;

        return centroid;
    }
}
