/*
 * Empty marker component; yellow pressure plates accept colliders that carry it.
 */
using UnityEngine;

public class Wunderling : MonoBehaviour {
}
