/*
 * Mirrors an animated skeleton rig onto the boss every frame by copying the base's position, local
 * rotation and scale, and each arm's position unless dontAnimateArms is set. StopAnimation ends
 * the sequence by resetting the boss's animator triggers, state, movement, rotation and spikes,
 * then deactivating this object, which halts the per-frame copying.
 */
using UnityEngine;

public class TentacleSkeleton : MonoBehaviour
{
    [Header("Skeleton")]
    public GameObject skeletonBase;
    public GameObject[] skeletonArms;

    [Header("Boss")]
    public TentacleBoss boss;
    public GameObject bossBase;
    public GameObject[] bossArms;

    [Header("Animation")]
    public Animator anim;
    public bool dontAnimateArms;

    void Reset() //Reset in Editor
    {
        boss = FindObjectOfType<TentacleBoss>();
    }

    void Awake() //Grab references
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        bossBase.transform.position = skeletonBase.transform.position;
        bossBase.transform.localRotation = skeletonBase.transform.localRotation;
        bossBase.transform.localScale = skeletonBase.transform.localScale;

        if (dontAnimateArms)
        {
            return;
        }

        // Arms pair by index and the bound comes from bossArms, so skeletonArms needs at least as
        // many entries; only positions are copied.
        for (int limb = 0; limb < bossArms.Length; limb++)
        {
            bossArms[limb].transform.position = skeletonArms[limb].transform.position;
        }
    }

    public void StopAnimation()
    {
        boss.anim.ResetTrigger("Chomp");
        boss.anim.SetTrigger("Blink");

        boss.bossState = BossBaseManager.BossStates.normal;
        boss.movement.ReturnFromAnimation();

        boss.transform.localRotation = Quaternion.Euler(Vector3.zero);

        boss.armManager.UpdateAllSpikeStates(TentacleSpike.SpikeStates.normal);
        boss.armManager.ResetAllSpikePositions();

        boss.movement.targetPosition.position = boss.transform.position;

        // Cleared before deactivating so the arms follow the skeleton again the next time this
        // object is enabled.
        dontAnimateArms = false;
        gameObject.SetActive(false);
    }
}
