/*
 * Spawns drops from a single-object pool at this spot. Each frame it skips spawning when a Water
 * collider overlaps the spawner or pl_Health reports waterIsMoving. Otherwise it refreshes the
 * pool, spawns an available drop and sets its direction.
 */
using UnityEngine;

public class WaterDropSpawner : MonoBehaviour
{
    public GameObject waterDrop;
    public bool startDirection;
    ObjectPool objectPool;
    // Start is called before the first frame update
    void Awake()
    {
        objectPool = new ObjectPool(waterDrop, 1);
    }

    // Update is called once per frame
    void Update()
    {
        bool alreadySpawned = false;
        // A zero-length linecast checks for a Water-layer collider at the spawner's own position.
        alreadySpawned |= Physics2D.Linecast(transform.position, transform.position, UnityEngine.LayerMask.GetMask("Water"));
        
        if (!alreadySpawned && !pl_Health.instance.waterIsMoving)
        {
            objectPool.UpdatePool();
                if (objectPool.inactiveObjects.Count > 0)
                {
                GameObject spawnedObject = objectPool.SpawnObject(transform.position);
                

                // A y scale of 1 makes the drop fall. A y scale of -1 makes WaterDrop's movement
                // carry it upward instead.
                if (startDirection)
                {
                    spawnedObject.transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    spawnedObject.transform.localScale = new Vector3(1, -1, 1);
                }
            }
            
        }  
    }
}
