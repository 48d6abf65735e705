/*
 * Has empty Start and Update bodies, so the component does nothing at runtime.
 */
using UnityEngine;


public class EventShowInfoPopupMessage : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        
    }
}
