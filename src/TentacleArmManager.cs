using UnityEngine;

public class TentacleArmManager : MonoBehaviour
{
    public TentacleArm[] arms;
    public float maxReach;

    private float timer;
    private TentacleBoss boss;

    private void Awake() {
        boss = GetComponentInParent<TentacleBoss>();
    }


    // Start is called before the first frame update
    // sets up the tentacle arms
    void Start()
    {
        foreach(TentacleArm arm in arms) {
            arm.slithering = true;
            arm.raised = false;
            // A random start time keeps the arms from swaying in step.
            arm.timer = Random.Range(0, 10);
            arm.maxReach = maxReach;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Once the boss is dead the arms thrash at high speed; this is set every frame and is
        // never undone here.
        if(boss.bossState == BossBaseManager.BossStates.dead) {
            foreach(TentacleArm arm in arms) {
                arm.slitherSpeed = 20;
            }
        }
    
        timer += Time.deltaTime;
    }

    public void UpdateAllSpikeStates(TentacleSpike.SpikeStates state)
    {
        foreach (TentacleArm arm in arms) {

            arm.spike.spikeState = state;
        }
    }

    public void ResetAllSpikePositions()
    {
        foreach (TentacleArm arm in arms) {

            arm.spike.ResetArmPosition();
        }
    }

    // Finds the closest spike to the player and stabs the spike
    public void StabWithNearestSpike()
    {
        // Starts from the first arm, so the arms array must not be empty.
        TentacleSpike closestArm = arms[0].spike;

        //Loop through every spike to find the closest to the player
        foreach (TentacleArm arm in arms) {
            float currentDist = Vector2.Distance(closestArm.transform.position, pl_Movement.instance.transform.position);
            float newDist = Vector2.Distance(arm.spike.transform.position, pl_Movement.instance.transform.position);

            if (newDist < currentDist) {
                closestArm = arm.spike;
            }
        }

        // The spike must be in normal state for its stab flag to be read.
        closestArm.spikeState = TentacleSpike.SpikeStates.normal;
        closestArm.stab = true;
    }
}
