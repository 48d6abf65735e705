/*
 * Starts an area transition. Trigger passes nextArea and nextAreaIndex to SaveManager, stops the
 * camera script, may fade to black, and advances the chain at once. It also sets startMoving. From
 * then on, LateUpdate moves the player each frame in the chosen direction at half movementSpeed
 * with input blocked. With none, the player is left where it is.
 */
using UnityEngine;

public class EventTransition : EventBase 
{
    public enum ZoeWalkDirection
    {
        none,
        right,
        left
    }

    private bool startMoving;
    public ZoeWalkDirection zoewalkDirection;
    public string nextArea;
    public int nextAreaIndex;
    [SerializeField] private bool fadeToBlack = true;


    public override void Trigger()
    {
        CameraScript.instance.enabled = false;
        SaveManager.instance.nextArea = nextArea;
        SaveManager.instance.nextAreaIndex = nextAreaIndex;
       
        startMoving = true;
        if (fadeToBlack)
            StartCoroutine(FadeManager.instance.FadeToBlack());

        NextInLine();
    }

    private void LateUpdate()
    {
        if (startMoving)
        {
            if (zoewalkDirection != ZoeWalkDirection.none)
            {
                pl_States.instance.disableInput = true;
                pl_Movement.instance.enabled = false;
            }

            if (zoewalkDirection == ZoeWalkDirection.right)
            {
                pl_States.instance.disableInput = true;
                // A localScale x of 1 or -1 faces the player sprite right or left.
                pl_States.instance.gameObject.transform.localScale = new Vector2(1, 1);
                // Example: with movementSpeed 8 the player moves 4 units per second along this
                // object's right axis.
                pl_States.instance.gameObject.transform.position += (transform.right * (pl_Movement.instance.movementSpeed/2) * Time.deltaTime);
            }
            if (zoewalkDirection == ZoeWalkDirection.left)
            {
                pl_States.instance.disableInput = true;
                pl_States.instance.gameObject.transform.localScale = new Vector2(-1, 1);
                pl_States.instance.gameObject.transform.position -= (transform.right * (pl_Movement.instance.movementSpeed / 2) * Time.deltaTime);
            }
        }
    }
}
