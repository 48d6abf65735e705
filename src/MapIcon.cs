using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marker only: MapPiece toggles the Image on children carrying this.
/// </summary>
public class MapIcon : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
