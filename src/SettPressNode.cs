/*
 * Base settings node with empty virtual hooks for subclasses to override.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettPressNode : MonoBehaviour
{
    public virtual void OnPress() { }
    public virtual void Increase() { }
    public virtual void Decrease() { }
    public virtual void UpdateValues() { }
}
