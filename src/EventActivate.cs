using UnityEngine;
public class EventActivate : EventBase
{
	public GameObject myObject;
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
				// A missing object is skipped, and the chain still continues.
				if (myObject != null) 
				{ 
					myObject.SetActive(true); 
				} 
				break;

			case ActivationTypes.deactivate:
				if (myObject != null) 
				{ 
					myObject.SetActive(false); 
				} 
				break;
		}

		// Always called, so the next event runs whatever the switch did.
		NextInLine();
	}
}
