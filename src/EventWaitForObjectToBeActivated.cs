/*
 * Advances the chain once the assigned object's activeSelf equals waitToBeToggle, checking each
 * frame; true waits for activation and false waits for deactivation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventWaitForObjectToBeActivated : EventBase 
{
    [SerializeField] private GameObject gameObject;
    [SerializeField] private bool waitToBeToggle = true;

    public override void Trigger()
    {
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        while (gameObject.activeSelf != waitToBeToggle)
        {
            yield return new WaitForEndOfFrame();
        }

        NextInLine();
        
    }

}
