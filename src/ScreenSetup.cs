using UnityEngine;

public class ScreenSetup : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }
}
