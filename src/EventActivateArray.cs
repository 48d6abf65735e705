/*
 * Turns every GameObject in the myObject array on or off, depending on activationType, whenever
 * the event is triggered. It then calls the inherited NextInLine.
 */
using UnityEngine;
public class EventActivateArray : EventBase
{
    public GameObject[] myObject;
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
				for (int i = 0; i < myObject.Length; i++)
				{
				 myObject[i].SetActive(true); 
				}
				break;

			case ActivationTypes.deactivate:
                for (int i = 0; i < myObject.Length; i++)
                {
                   myObject[i].SetActive(false);
                }
				break;
		}

        // NextInLine runs after the switch whichever type is set, so the chain goes on in both
        // cases.
        NextInLine();
    }
}
