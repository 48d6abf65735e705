/*
 * Launches the ConstantMovement children one at a time in random order, one about every half
 * second, each at most once per activation. Start collects the children, resets them and hides the
 * object; each later OnEnable refills the pool, puts the children back on their row and moves the
 * group above the player. After the last launch the object deactivates itself once two seconds
 * have passed since that launch.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuardianProjectile : MonoBehaviour
{
    private List<ConstantMovement> projectiles = new List<ConstantMovement>();
    private List<ConstantMovement> availableProjectiles = new List<ConstantMovement>();
    private float timer;

    void Start()
    {
        foreach (Transform child in transform)
        {
            projectiles.Add(child.GetComponent<ConstantMovement>());
        }
        // The first OnEnable runs before Start, while projectiles is still empty, so the pool is
        // filled here before the object hides itself.
        FillAvailableProjectiles();
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // Deactivating once the pool is empty lets the next OnEnable refill it.
        if (availableProjectiles.Count <= 0)
        {
            if (timer > 2f)
            {
                gameObject.SetActive(false);
            }
            return;
        }
        else
        {
            if (timer > 0.5f)  
            {
                timer = 0;
                // The int overload of Random.Range excludes the upper bound, so the index is
                // always valid.
                ConstantMovement proj = availableProjectiles[Random.Range(0, availableProjectiles.Count)];
                proj.gameObject.SetActive(true);
                proj.enabled = true;

                availableProjectiles.Remove(proj);
            }
        }


    }


    private void OnEnable()
    {
        FillAvailableProjectiles();
        SetPosition();
    }


    private void FillAvailableProjectiles()
    {
        availableProjectiles = new List<ConstantMovement>(projectiles);
        foreach (ConstantMovement proj in availableProjectiles)
        {
            proj.enabled = false;
            Transform trans = proj.transform;
            // Multiplying by Vector2.right keeps x and zeroes y, and z is dropped by the cast,
            // e.g. (3, -7, 1) becomes (3, 0, 0).
            trans.localPosition = (Vector2)trans.localPosition * Vector2.right;
            proj.gameObject.SetActive(false);
        }
    }

    private void SetPosition()
    {
        // Without a player instance the group keeps its previous position.
        if (pl_Movement.instance == null)
        {
            return;
        }
        Vector2 pos = new Vector2();
        pos.x = pl_Movement.instance.transform.position.x;
        pos.y = CameraScript.instance.transform.position.y + 15f;
        transform.position = pos;

    }
}
