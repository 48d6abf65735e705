/*
 * Empty base class that BirdAnimalScript derives from; it adds no behaviour.
 */
using UnityEngine;


public class AnimalBaseScript : MonoBehaviour
{
}
