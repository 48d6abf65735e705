/*
 * Enables or disables one Collider2D, depending on activationType, when the event is triggered,
 * then calls the inherited NextInLine.
 */
using UnityEngine;
public class EventActivateCollider : EventBase
{
    public Collider2D collider;
    public ActivationTypes activationType;

    public enum ActivationTypes
    {
        activate,
        deactivate
    }

    public override void Trigger() // this method will be excecuted when the main script (EventManager) calls it 
    {
        switch (activationType)
		{
			case ActivationTypes.activate:
				// A null collider is skipped without error, and the chain still proceeds to
				// NextInLine.
				if(collider != null)
				{
					collider.enabled = true;
				}
				break;

			case ActivationTypes.deactivate:
                if (collider != null)
                {
                   collider.enabled = false;
                }
				break;
		}

        NextInLine();
    }
}
