/*
 * Deals one damage to the linked vine, then continues the chain.
 */
using UnityEngine;


public class EventSetFireToVine : EventBase
{
    public BurnableVine vineToBurn;

    public override void Trigger()
    {

        vineToBurn.ReceiveDamage(1,1);

        NextInLine();
    }
}
