/*
 * Sets off the child explosion objects one at a time, about every 0.2 seconds, moving each to a
 * random point within 4 units of where it was placed.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossExplosions : MonoBehaviour
{
    float timer;
    public List<GameObject> explosions = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        foreach (Transform child in transform)
        {
            explosions.Add(child.gameObject);
        }

        // Starting above 0.2 makes the first explosion fire on the first frame.
        timer = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (timer > .2f && explosions.Count > 0)
        {
            Vector2 pos = explosions[0].transform.position;
            explosions[0].transform.position = pos + Random.insideUnitCircle * 4;
            explosions[0].SetActive(true);
            explosions.Remove(explosions[0]);
            timer = 0;
        }
        timer += Time.deltaTime;
    }
}
