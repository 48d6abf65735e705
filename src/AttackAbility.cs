/*
 * Spins a ring of child orbs around the player and shows one to five of them, depending on the
 * inventory's total orb count. Start reads that count once and activates the first N children.
 * Each frame the ring snaps to the player's position and rotates clockwise at rotationSpeed. Each
 * child counter-rotates at the same rate so its sprite stays upright, and rotationSpeed eases down
 * toward targetSpeed.
 */
using UnityEngine;

public class AttackAbility : MonoBehaviour
{
    public float rotationSpeed;

    float targetSpeed;
    void Start()
    {
        targetSpeed = rotationSpeed;

        int abilityLevel = GetAbilityLevel();
        SetOrbAmount(abilityLevel);
    }

    /// <summary>
    /// Maps the orb count to a level, e.g. 60 orbs gives 3 and 99 or more gives 5.
    /// </summary>
    int GetAbilityLevel()
    {
        int orbs = InventoryManager.instance.totalOrbCount;

        if(orbs < 25)
        {
            return 1;
        }
        else if(orbs < 50)
        {
            return 2;
        }
        else if(orbs < 75)
        {
            return 3;
        }
        else if(orbs < 99)
        {
            return 4;
        }
        else
        {
            return 5;
        }
    }

    public void SetOrbAmount(int amount)
    {
        foreach(Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }

        // Needs at least `amount` children, each carrying an AttackAbilityOrb.
        for(int i = 0; i < amount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
            transform.GetChild(i).GetComponent<AttackAbilityOrb>().activated = true;
        }
    }

    void Update()
    {
        FollowPlayer();

        RotateAllOrbs();
        RotateSpritesUpright();

        // Drops 120 per second until below targetSpeed, so it can end up to one frame's step under
        // it.
        if(rotationSpeed >= targetSpeed)
        {
            rotationSpeed -= 120 * Time.deltaTime;
        }
    }

    void FollowPlayer()
    {
        this.transform.position = pl_Movement.instance.transform.position;
    }

    void RotateAllOrbs()
    {
        this.transform.Rotate(Vector3.back * Time.deltaTime * rotationSpeed);
    }

    void RotateSpritesUpright()
    {
        foreach (Transform child in transform)
        {
            child.transform.Rotate(Vector3.forward * Time.deltaTime * rotationSpeed);
        }
    }

    public void SetLowerSpeed(float newSpeed)
    {
        targetSpeed = newSpeed;
    }
}
