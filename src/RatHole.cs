/*
 * Each hole registers itself with the camera's world object list and with RatHoleManager at Start,
 * and picks its sprite from the active scene name. UpdateHole sets active from whether the stored
 * start position falls inside the current camera region. ResetObject does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RatHole : MonoBehaviour, IResetObject {

    public bool active;
    public Vector3 startPos;
    public Sprite catacombs;
    public Sprite indoors;

    // Use this for initialization
    void Start () {
        AddSelfToList(transform.position);

        SetSprite();
        

	}

    /// <summary>
    /// Town, Central and Mountains use the indoors sprite; any other scene uses catacombs.
    /// </summary>
    private void SetSprite() {
        string sceneName = SceneManager.GetActiveScene().name;
        SpriteRenderer mySprite = GetComponent<SpriteRenderer>();
        switch (sceneName) {
            case "Town":
                mySprite.sprite = indoors;
                break;
            case "Central":
                mySprite.sprite = indoors;
                break;
            case "Mountains":
                mySprite.sprite = indoors;
                break;
            default:
                mySprite.sprite = catacombs;
                break;
        }
    }


    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Needs the CameraScript and RatHoleManager instances to exist when Start runs.
    /// </summary>
    public void AddSelfToList(Vector3 startPosition) {
        startPos = startPosition;
        CameraScript.instance.worldObjects.Add(this.gameObject);
        RatHoleManager.instance.ratHoles.Add(this);
    }

    public void ResetObject() {
    }

    

    public void UpdateHole() {
        if (CheckIfInsideCamera()) {
            active = true;
        } else {
            active = false;
        }
    }

    /// <summary>
    /// For a static camera, startPos is projected to screen pixels and checked against the screen
    /// size. Horizontal and vertical camera states replace one axis with the world coordinate and
    /// compare it with the camera limits, widened by 20 on x or 11 on y. Points exactly on an edge
    /// count as inside. Virtual, so a derived type can replace the test.
    /// </summary>
    public virtual bool CheckIfInsideCamera() {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(startPos);
        float width = Screen.width;
        float height = Screen.height;
        float offsetX = 0;
        float offsetY = 0;
        switch (CameraScript.instance.cameraState) {
            case CameraScript.cameraStates.camStatic:
                screenPos = Camera.main.WorldToScreenPoint(startPos);
                width = Screen.width;
                height = Screen.height;
                break;
            case CameraScript.cameraStates.camHorizontal:
                screenPos.x = startPos.x;
                offsetX = CameraScript.instance.minX - 20;
                width = CameraScript.instance.maxX + 20;
                break;
            case CameraScript.cameraStates.camVertical:
                screenPos.y = startPos.y;
                offsetY = CameraScript.instance.minY - 11;
                height = CameraScript.instance.maxY + 11;
                break;
            default:
                width = Screen.width;
                height = Screen.height;
                break;
        }

        if (screenPos.x < offsetX || screenPos.x > width || screenPos.y < offsetY || screenPos.y > height) {
            return false;
        }
        return true;
    }
}
