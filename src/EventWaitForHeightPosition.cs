/*
 * Compares myObject's y with heightPosition every frame and fires once it passes above or below,
 * depending on checkType. Trigger advances the chain and disables this component, which stops
 * Update, so it fires only once.
 */
using UnityEngine;

public class EventWaitForHeightPosition : EventBase 
{
    public Transform myObject;
    public Transform heightPosition;
    bool startChecking = true;
    public enum CheckTypes
    {
        isObjectBelowPosition,
        isObjectAbovePosition,
    }

    public CheckTypes checkType;

    private void Update()
    {
        // startChecking is on from the start, so Update compares from the first frame; unlike
        // EventWaitForHeightPositionAfterGettingTriggered, no call to Trigger is waited for.
        if (startChecking)
        {
            switch (checkType)
            {
                case CheckTypes.isObjectAbovePosition:
                    // The comparison is strict, so equal heights never count; for example, both at
                    // y 5 satisfies neither case.
                    if (myObject.transform.position.y > heightPosition.position.y)
                    {
                        Trigger();
                    }
                    break;
                case CheckTypes.isObjectBelowPosition:
                    if (myObject.transform.position.y < heightPosition.position.y)
                    {
                        Trigger();
                    }
                    break;
            }
        }


    }

    public override void Trigger()
    {
        NextInLine();
        enabled = false;
    }

}
