/*
 * Caches the InputManager instance in Start. Update is empty, so the component does nothing else.
 */
using UnityEngine;

public class PetThePig : MonoBehaviour
{
    private InputManager inputManager;
    private float distance;
    private float inputDelay = 0f;

    
    void Start()
    {
        inputManager = InputManager.instance;
    }

    void Update()
    {
       
    }

}
