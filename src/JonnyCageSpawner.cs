/*
 * Spawns one flying enemy once its object has been on screen for spawnDelay seconds. Update adds
 * time only while its position is strictly inside the screen. SpawnEnemy then steps through the
 * animation sprites 0.2 s apart and creates the enemy on the third frame, with a flight point 3
 * units above the spawner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JonnyCageSpawner : MonoBehaviour
{
    public float spawnDelay = 3;
    public Sprite[] spawnAnimSprites;
    private SpriteRenderer sprRen;
    private Sprite originalSprite;
    private float timer;

    public GameObject enemyToSpawn;

    private Vector2 myScreenPos;
    private bool spawning;

    private void Start()
    {
        sprRen = GetComponent<SpriteRenderer>();
        originalSprite = sprRen.sprite;
    }

    private void Update()
    {
        myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
        float maxRight = Screen.width;
        float maxTop = Screen.height;
        if (myScreenPos.x > 0 && myScreenPos.x < maxRight && myScreenPos.y > 0 && myScreenPos.y < maxTop)
        {
            timer += Time.deltaTime;
            // spawning is never reset, so this spawner fires only once.
            if (timer > spawnDelay && spawning == false)
            {
                StartCoroutine(SpawnEnemy());
            }
        }
    }

    IEnumerator SpawnEnemy()
    {
        spawning = true;
        for (int i = 0; i < spawnAnimSprites.Length; ++i)
        {
            sprRen.sprite = spawnAnimSprites[i];

            // With fewer than three sprites, no enemy is created.
            if (i == 2)
            {
                GameObject go = Instantiate(enemyToSpawn, transform.position, Quaternion.identity);
                Vector2 target = new Vector2(transform.position.x, transform.position.y + 3);
                go.GetComponent<JonnyCageEnemy>().startFlightPos = target;
            }
            yield return new WaitForSeconds(.2f);
        }
    }
}
