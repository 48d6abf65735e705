using UnityEngine;

public class PathInWallScript : MonoBehaviour
{
    public Transform[] pathPoints;
    public GameObject movingObject;
    public AudioFiles directionChangeSound;
    public bool active = true; 

    public float speed;
    public int index;
    float distance;

    public bool turnOffAtEnd;

    SplicerEnemy splicer;

    void Start()
    {
        // If the object on the path is a splicer, save the reference to it...
        if (movingObject.GetComponent<SplicerEnemy>() != null)
        {
            splicer = movingObject.GetComponent<SplicerEnemy>();
            splicer.transform.position = pathPoints[0].position;
        }
    }

    void Update()
    {
        // Check the distance between the moving object and its next point...
        distance = Vector2.Distance(movingObject.transform.position, pathPoints[index].transform.position);

        // If it is close enough, increase the index...
        if (distance < 0.03f)
        {
            index++;
            if (index >= pathPoints.Length)
            {
                index = 0;
                // A finished lap leaves the object at the last point; the index is already back at
                // 0, but movement stops.
                if (turnOffAtEnd == true)
                {
                    active = false; 
                }
            }
            // If this is a splicer, play the sound effect for changing direction...
            if (splicer != null)
            {
                PlaySplicerSound();
            }
        }
    }

    void PlaySplicerSound()
    {
        // No turn sound plays while the splicer is outside the camera.
        if(splicer.enemyState != EnemyBaseManager.EnemyStates.outsideCamera)
        {
            SoundEffectManager.instance.PlaySound(directionChangeSound, SettingsManager.instance.soundEffectVolume);
        }
    }

    /// <summary>
    /// This runs after Update, so it moves toward the point that Update picked in the same frame.
    /// </summary>
    private void LateUpdate()
    {
        if(active)
        {
            MoveObject();
        }
        
    }

    void MoveObject()
    {
        // ... And finally, move the object towards it...
        movingObject.transform.position = Vector2.MoveTowards(movingObject.transform.position, pathPoints[index].transform.position, speed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer);
    }

    public void ResetMe()
    {
        index = 0;
        // Assigning a Vector2 sets z to 0.
        movingObject.transform.position = new Vector2(pathPoints[index].transform.position.x, pathPoints[index].transform.position.y);
        active = true; 
    }
}
