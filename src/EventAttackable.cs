/*
 * Lets an attack fire this event: Attacked forwards to Trigger. Both pass only when onlyByStaff is
 * off or hitByStaff is set, and then they run NextInLine and optionally turn off the collider.
 */
using UnityEngine;
[RequireComponent(typeof(BoxCollider2D))]
public class EventAttackable : EventBase, IAttackable
{
    [SerializeField] bool disableAfterAttacked;
    public bool onlyByStaff;
    [HideInInspector] public bool hitByStaff;
    public void Attacked()
    {
        if(onlyByStaff && hitByStaff || !onlyByStaff)
        {
            Trigger();
        }
    }
    public override void Trigger()
    {
        // Read as (onlyByStaff && hitByStaff) || !onlyByStaff, because && binds tighter than ||.
        // Repeating the check here means a direct call to Trigger obeys the same rule.
        if (onlyByStaff && hitByStaff || !onlyByStaff)
        {
            NextInLine();
            if (disableAfterAttacked)
            {
                GetComponent<Collider2D>().enabled = false;
            }
        }
    }

}
