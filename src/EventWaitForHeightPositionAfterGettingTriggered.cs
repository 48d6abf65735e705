/*
 * Checking starts only when Trigger is called. From then on, Update compares myObject's y with
 * heightPosition each frame, advances the chain once the chosen side is reached, and disables
 * itself.
 */
using UnityEngine;

public class EventWaitForHeightPositionAfterGettingTriggered : EventBase 
{
    public Transform myObject;
    public Transform heightPosition;
    bool startChecking;
    public enum CheckTypes
    {
        isObjectBelowPosition,
        isObjectAbovePosition,
    }

    public CheckTypes checkType;

    private void Update()
    {
        if (startChecking)
        {
            switch (checkType)
            {
                case CheckTypes.isObjectAbovePosition:
                    if (myObject.transform.position.y > heightPosition.position.y)
                    {
                        NextInLine();
                        // Disabling the component stops Update, so NextInLine runs only once.
                        enabled = false;
                    }
                    break;
                case CheckTypes.isObjectBelowPosition:
                    if (myObject.transform.position.y < heightPosition.position.y)
                    {
                        NextInLine();
                        enabled = false;
                    }
                    break;
            }
        }


    }

    public override void Trigger()
    {
        startChecking = true;

    }

}
