/*
 * Holds a serializable array of UI Image references that can be set in the Unity inspector.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class InventoryNavigation
{
    public Image[] horizontalDots;
}
