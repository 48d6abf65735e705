/*
 * Holds one letter string per node; it has no behaviour of its own.
 */
using UnityEngine;

public class LydianNode : MonoBehaviour
{
    public string myLetter;
}
