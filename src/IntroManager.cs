/*
 * Component with empty Start and Update; adding it changes nothing.
 */
using UnityEngine;

public class IntroManager : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
