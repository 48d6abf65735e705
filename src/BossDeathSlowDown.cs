/*
 * Drops Unity's Time.timeScale to 0.1 for a slow-motion moment, then raises it by a fixed step
 * each frame until it reaches 1. The slowdown starts in Start when the serialized active flag is
 * set, or later through RestartSlowDown, and InteruptSlowdown ends it at once. Starting a slowdown
 * also runs pl_MagicCircle's CancelSlowdownDirectly coroutine on that object.
 */
using UnityEngine;

public class BossDeathSlowDown : MonoBehaviour
{

    bool activated;
    [SerializeField]
    bool active;

    public float speedUpStepIncrease = 0.01f;
    public bool destroy = true;

    // Start is called before the first frame update
    void Start()
    {
        if (active)
        {
            ActivateSlowdown();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            Debug.Log(Time.timeScale);
            if (Time.timeScale < 1)
            {
                // The step is per frame, not per second: at 0.01 from 0.1 it takes about 90 frames
                // to get back to 1.
                Time.timeScale += speedUpStepIncrease;
            } else
            {
                Time.timeScale = 1;
                active = false;
                if (activated && destroy)
                {
                    Destroy(this);
                }
            }
        }
    }

    void ActivateSlowdown()
    {
        Debug.Log("Activated slowdown");
        Time.timeScale = .1f;
        pl_MagicCircle.instance.StartCoroutine(pl_MagicCircle.instance.CancelSlowdownDirectly());
        activated = true;
    }

    public void RestartSlowDown()
    {
        Debug.Log("Activated slowdown");
        Time.timeScale = .1f;
        pl_MagicCircle.instance.StartCoroutine(pl_MagicCircle.instance.CancelSlowdownDirectly());
        active = true;
        activated = true;
    }

    public void InteruptSlowdown()
    {
        active = false;
        Time.timeScale = 1;
        if (destroy)
        {
            Destroy(this);
        }
    }
}
