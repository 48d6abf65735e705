using UnityEngine;

public class MenuMistScroll : MonoBehaviour
{
    public float speed;
    Vector2 startPos;

    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += Vector3.left*Time.deltaTime*speed;

        // Shifts back 40 units once 40 left of start, looping within that span.
        if(transform.position.x < startPos.x - 40)
        {
            transform.position += Vector3.right*40;
        }
    }
}
