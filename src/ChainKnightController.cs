/*
 * Drives the Chain Knight boss through timed sequences of states, choosing the sequence from
 * boss.phaseState. Update adds frame time to one shared timer. The cycle method for the current
 * phase reads eventIndex and calls CycleCounter, which assigns that step's state to boss.myState
 * once and moves to the next step when the timer passes the step's duration. After the last step,
 * EndCycle restarts the sequence at step 0 and calls boss.UpdatePhase. On the first frame of a new
 * phase, ResetValues restarts the timer and the sequence so the phase begins at its first step.
 */
using UnityEngine;

public class ChainKnightController : MonoBehaviour
{
    public ChainKnightBoss boss;
    /// <summary>
    /// Seconds spent in the current step; reset to 0 whenever the step changes.
    /// </summary>
    float timer;
    int eventIndex;
    bool takenDamage;

    /// <summary>
    /// Last phase this controller set up. Values 1 to 3 follow the boss phases, and 4 marks that
    /// the music has been stopped after death.
    /// </summary>
    int currentPhase = 1;
    /// <summary>
    /// Marks that the current step's state has not been sent to the boss yet. It starts false, so
    /// the very first step of phase one does not assign land, and the boss keeps its prior state
    /// for that first second.
    /// </summary>
    bool newIndex;

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        switch (boss.phaseState)
        {
            case ChainKnightBoss.ChainKnightPhaseState.first:
                {
                    CycleOne();
                }
                break;

            case ChainKnightBoss.ChainKnightPhaseState.second:
                {
                    if (currentPhase == 1)
                    {
                        ResetValues();
                        currentPhase = 2;
                    }
                    CycleTwo();
                }
                break;

            case ChainKnightBoss.ChainKnightPhaseState.third:
                {
                    if (currentPhase == 2)
                    {
                        ResetValues();
                        currentPhase = 3;
                    }
                    // The currentPhase guard makes StopMusic run only once. CycleThree keeps
                    // running after death.
                    if (boss.bossState == BossBaseManager.BossStates.dead && currentPhase == 3)
                    {
                        MusicManager.instance.StopMusic();
                        currentPhase = 4;
                    }
                    CycleThree();
                }
                break;
            default:
                break;
        }
    }

    void ResetValues()
    {
        timer = 0;
        eventIndex = 0;
        newIndex = true;
    }

    void CycleCounter(ChainKnightBoss.ChainKnightState state, float cycleTime)
    {
        if (newIndex)
        {
            // Assigned once per step rather than every frame, so boss.myState is written only when
            // a step begins.
            boss.myState = state;
            newIndex = false;
        }

        // The test is strictly greater and the timer resets on each advance, so a 4 second step
        // lasts just over 4 seconds of frame time.
        if (timer > cycleTime)
        {
            NextIndex();
        }
    }

    void NextIndex()
    {
        eventIndex++;
        newIndex = true;
        timer = 0;
    }

    void EndCycle()
    {
        // EndCycle leaves newIndex as NextIndex set it, so the state for step 0 is assigned on the
        // next frame.
        timer = 0;
        boss.UpdatePhase();
        takenDamage = false;
        eventIndex = 0;
    }

    #region Cycles
    /// <summary>
    /// Phase one: seven steps lasting 1+4+1+4+2+4+1 = 17 seconds, plus one frame in the default
    /// case before the sequence restarts.
    /// </summary>
    void CycleOne()
    {
        switch (eventIndex)
        {
            case 0:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.land, 1f);
                }
                break;
            case 1:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.energyCharge, 4f);
                }
                break;
            case 2:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.fly, 1f);
                }
                break;
            case 3:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.flyAttack, 4f);
                }
                break;
            case 4:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.fly, 2f);
                }
                break;
            case 5:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.smash, 4f);
                }
                break;
            case 6:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.land, 1f);
                }
                break;
            default:
                {
                    EndCycle();
                }
                break;
        }
    }

    /// <summary>
    /// Phase two: eight steps totalling 25 seconds. The charge and smash steps are longer, and a
    /// shooting setup and fire pair takes the place of flyAttack.
    /// </summary>
    void CycleTwo()
    {
        switch (eventIndex)
        {
            case 0:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.land, 1f);
                }
                break;
            case 1:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.energyCharge, 6f);
                }
                break;
            case 2:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.fly, 1f);
                }
                break;
            case 3:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.shootFlySetup, 3f);
                }
                break;
            case 4:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.shootFlyFire, 5f);
                }
                break;
            case 5:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.fly, 2f);
                }
                break;
            case 6:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.smash, 6f);
                }
                break;
            case 7:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.land, 1f);
                }
                break;
            default:
                {
                    EndCycle();
                }
                break;
        }
    }

    /// <summary>
    /// Phase three: nine steps totalling 37 seconds, using both flyAttack and the shooting pair.
    /// </summary>
    void CycleThree()
    {
        switch (eventIndex)
        {
            case 0:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.land, 1f);
                }
                break;
            case 1:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.energyCharge, 7f);
                }
                break;
            case 2:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.fly, 1f);
                }
                break;
            case 3:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.flyAttack, 4f);
                }
                break;
            case 4:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.shootFlySetup, 5f);
                }
                break;
            case 5:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.shootFlyFire, 7f);
                }
                break;
            case 6:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.fly, 3f);
                }
                break;
            case 7:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.smash, 8f);
                }
                break;
            case 8:
                {
                    CycleCounter(ChainKnightBoss.ChainKnightState.land, 1f);
                }
                break;
            default:
                {
                    EndCycle();
                }
                break;
        }
    }
    #endregion
}
