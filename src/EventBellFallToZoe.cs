/*
 * Plays the bell's hit animation plus a zone-specific follow-up when triggered, records where the
 * bell object sits at that moment, then continues the event chain.
 */
using UnityEngine;

public class EventBellFallToZoe : EventBase
{
    enum BellZone { valley, mountains, central }
    public GameObject bellObject;
    [SerializeField] Animator anim;
    public AnimationCurve yCurve;
    public AnimationCurve xCurve;
    bool triggered;
    Vector2 targetPos;
    Vector2 startPos;
    float timer;
    float perc;
    /// <summary>
    /// Picks which animator parameter Trigger sets after Hit: central sets a bool that stays set,
    /// while mountains and valley fire one-shot triggers.
    /// </summary>
    [SerializeField] BellZone activeBellZone;
    public override void Trigger()
    {
        anim.SetTrigger("Hit");
        switch (activeBellZone)
        {
            case BellZone.central:
                anim.SetBool("central", true);
                break;
            case BellZone.mountains:
                anim.SetTrigger("Mountains");
                break;
            case BellZone.valley:
                anim.SetTrigger("Valley");
                break;
        }

        startPos = bellObject.transform.position;
        triggered = true;
        NextInLine();
    }

    private void Update()
    {
    }
    private void LateUpdate()
    {
    }
}
