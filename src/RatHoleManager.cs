/*
 * Spawns rats that run between rat holes each time the world is reset. It registers itself in the
 * camera's world object list. On reset it waits for the camera transition to finish, refreshes
 * every hole, picks two different active holes at random and, after a random delay of up to 1.5
 * seconds, spawns a rat that travels from one to the other.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class RatHoleManager : MonoBehaviour, IResetObject
{
    public static RatHoleManager instance;

    public List<RatHole> ratHoles = new List<RatHole>();
    public GameObject ratPrefab, snakePrefab;
    void Awake()
    {
        // Each Awake overwrites the static reference, so the last manager to wake is the one that
        // stays reachable.
        instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        AddSelfToList(transform.position);
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void AddSelfToList(Vector3 startPos)
    {
        CameraScript.instance.worldObjects.Add(gameObject);
    }

    public void ResetObject()
    {
        StartCoroutine(HandleRats());
    }

    public IEnumerator HandleRats()
    {
        // Polls once per frame until the camera's lerp progress reaches its full lerp time.
        while (CameraScript.instance.curLerp != CameraScript.instance.lerpTime)
        {
            yield return null;
        }
        //turn of current rat holes
        foreach (RatHole rh in ratHoles)
        {
            rh.UpdateHole();
        }

        List<RatHole> currentHoles = HolesAvailable();

        // A start hole and a different end hole are both required, so nothing spawns with zero or
        // one active hole.
        if (currentHoles.Count > 1)
        {
            // The integer overload excludes the upper bound, so three holes yield index 0, 1 or 2.
            int randomIndex = Random.Range(0, currentHoles.Count);

            RatHole startHole = currentHoles[randomIndex];
            // Removing the start hole before the second draw guarantees the end hole differs; with
            // two holes the end is whichever remains.
            currentHoles.Remove(startHole);

            randomIndex = Random.Range(0, currentHoles.Count);
            RatHole endHole = currentHoles[randomIndex];
            currentHoles.Remove(endHole);

            yield return new WaitForSeconds(Random.Range(0f, 1.5f));

            SpawnRat(startHole, endHole);
        }
    }

    List<RatHole> HolesAvailable()
    {
        // A new list is returned, so removals in HandleRats leave ratHoles unchanged.
        List<RatHole> availableHoles = new List<RatHole>();

        foreach (RatHole rh in ratHoles)
        {
            if (rh.active)
            {
                availableHoles.Add(rh);
            }
        }
        return availableHoles;
    }

    void SpawnRat(RatHole startHole, RatHole endHole)
    {
        RatScript rs = Instantiate(ratPrefab, startHole.transform.position, startHole.transform.rotation).GetComponent<RatScript>();
        // The rat is placed at the start hole and then given the start and end positions for its
        // route.
        rs.Instantiate(startHole.transform.position, endHole.transform.position);
    }

    void SpawnSnake(RatHole startHole, RatHole endHole)
    {
        SnakeEnemy se = Instantiate(snakePrefab, startHole.transform.position, startHole.transform.rotation).GetComponent<SnakeEnemy>();
        se.Instantiate(startHole.transform.position, endHole.transform.position);
    }



}
