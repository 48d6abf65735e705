/*
 * Controls a segmented serpent boss: the head moves by handing targets to a SmoothFollow
 * component, the bodyParts are placed and animated along with it, and death fires eventOnDeath
 * once.
 */
using System.Collections.Generic;
using UnityEngine;

public class SerpentBoss : BossBaseManager
{
    [HideInInspector]
    public SmoothFollow smoothFollow;
    [HideInInspector]
    public float maxHealth;
    public EventBase eventOnDeath;

    private bool triggeredDeath;

    public List<GameObject> bodyParts = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponentInChildren<Animator>();
        smoothFollow = GetComponent<SmoothFollow>();
        maxHealth = healthValue;

        // Starts each body part's animation at a staggered normalized time, 0.1 for the first, 0.2
        // for the next and so on, so the segments move out of step.
        float i = 1;
        foreach(GameObject bodyPart in bodyParts)
        {
            bodyPart.GetComponentInChildren<Animator>().Play(0, -1, i / 10);
            i++;
        }
    }

    void Update()
    {
        switch (bossState)
        {
            case (BossStates.normal):
                {
                    
                    break;
                }
            case (BossStates.takeDamage):
                {
                    
                    break;
                }
            case (BossStates.dead):
                {
                    // Latched so the event fires once; with no event assigned, nothing happens and
                    // the flag stays false.
                    if(!triggeredDeath && eventOnDeath != null)
                    {
                        eventOnDeath.Trigger();
                        triggeredDeath = true;
                    }
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Only retargets SmoothFollow; the motion itself happens there.
    /// </summary>
    public void MoveToPoint(Transform point)
    {
        smoothFollow.target = point;
    }

    /// <summary>
    /// Teleports the head and every body part onto the same point.
    /// </summary>
    public void SetPosition(Vector2 point)
    {
        transform.position = point;
        foreach (GameObject bodyPart in bodyParts)
        {
            bodyPart.transform.position = point;
        }
    }

    public void SetDirection(int direction)
    {
        // Sets the parent's x scale to the given value, so the head and everything else under that
        // parent flip together.
        transform.parent.transform.localScale = new Vector3(direction, 1, 1);
    }

    public void StandUp()
    {

    }
}
