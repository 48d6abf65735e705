/*
 * Represents one room cell on the pause map, kept hidden until ManageVisibility reveals it. Awake
 * caches the starting sprite, hides the room and hides its child MapIcon images. Start hides the
 * checkpoint and item overlays, then swaps in the winged checkpoint sprite when SaveManager lists
 * checkpointId as warpable. A revealed room can register its transform in a PauseManager list
 * chosen by areaIndex, and rooms outside area 0 then pass through CheckIfRoomIsScroll.
 * PauseManager.instance and SaveManager.instance must exist before Start and ManageVisibility run.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapPiece : MonoBehaviour
{
    public int roomId;
    public int areaIndex;
    /// <summary>
    /// Image on this same object, fetched in Awake; every method here reads it without a null
    /// check, so the component must be present.
    /// </summary>
    Image sprRen;
    /// <summary>
    /// Sprite the Image had at Awake; ManageVisibility puts it back on every call, undoing any
    /// sprite change made in between.
    /// </summary>
    Sprite mySprite;
    bool imVisible;

    [Header("Checkpoint variables")]
    public Image checkpointImage;
    /// <summary>
    /// Compared against SaveManager.warpableCheckpoints in Start to decide whether the winged
    /// sprite is shown.
    /// </summary>
    public int checkpointId;
    public Sprite wingedImage;

    [Header("Item Variables")]
    public Image itemImage;
    public Image assistModeItemImage;
    public int itemId;

    void Awake()
    {
        // The sprite is cached before the Image is disabled, so ManageVisibility can restore it
        // later; the room stays hidden until revealed.
        sprRen = GetComponent<Image>();
        mySprite = sprRen.sprite;
        sprRen.enabled = false;

        // Child MapIcon images start hidden along with the room.
        LookForElevator(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Each overlay is optional and is hidden only if assigned.
        if (checkpointImage != null)
        {
            checkpointImage.enabled = false;
        }

        if (itemImage != null)
        {
            itemImage.enabled = false;
        }

        if (assistModeItemImage != null)
        {
            assistModeItemImage.enabled = false;
        }

        // Count is checked before Contains. A match shows the winged sprite, which re-enables
        // checkpointImage right after it was hidden above.
        if (SaveManager.instance.warpableCheckpoints.Count > 0 && SaveManager.instance.warpableCheckpoints.Contains(checkpointId))
        {
            ChangeToWingedIcon();
        }
    }

    /// <summary>
    /// visible toggles the room image and its MapIcon children; addMap registers the room with
    /// PauseManager, but only when visible is also true.
    /// </summary>
    public void ManageVisibility(bool visible, bool addMap)
    {
        sprRen.enabled = visible;
        sprRen.sprite = mySprite;
        imVisible = visible;

        // The checkpoint overlay is enabled on every call, whatever visible is.
        if (checkpointImage != null)
        {
            checkpointImage.enabled = true;
        }

        if (visible && addMap)
        {
            // Area 0 is guarded by Contains and skips the scroll check. Areas 1 to 15 add the
            // transform on every call with addMap, so repeated calls can list it again. An
            // areaIndex outside 0 to 15 registers nothing.
            if (areaIndex == 0 && !PauseManager.instance.townMapPositions.Contains(transform))
            {
                PauseManager.instance.townMapPositions.Add(transform);
            }
            if (areaIndex == 1)
            {
                PauseManager.instance.GardenMapPositions.Add(transform);
                CheckIfRoomIsScroll();
            }
            if (areaIndex == 2)
            {
                PauseManager.instance.DungeonOneMapPositions.Add(transform);
                CheckIfRoomIsScroll();
            }
            if (areaIndex == 3)
            {
                PauseManager.instance.BridgeMapPositions.Add(transform);
                CheckIfRoomIsScroll();
            }
            if (areaIndex == 4)
            {
                PauseManager.instance.TowerMapPositions.Add(transform);
                CheckIfRoomIsScroll();
            }
            if (areaIndex == 5)
            {
                PauseManager.instance.CentralMapPositions.Add(transform);
                CheckIfRoomIsScroll();
            }
            if (areaIndex == 6)
            {
                PauseManager.instance.FarmMapPositions.Add(transform);
                CheckIfRoomIsScroll();
            }
            if (areaIndex == 7)
            {
                PauseManager.instance.DungeonTwoMapPositions.Add(transform);
                CheckIfRoomIsScroll();
            }
            if (areaIndex == 8)
            {
                PauseManager.instance.DungeonThreeMapPositions.Add(transform);
                CheckIfRoomIsScroll();
            }
            if (areaIndex == 9)
            {
                PauseManager.instance.ValleyMapPositions.Add(transform);
                CheckIfRoomIsScroll();
            }
            if (areaIndex == 10)
            {
                PauseManager.instance.CatacombsMapPositions.Add(transform);
                CheckIfRoomIsScroll();
            }
            if (areaIndex == 11)
            {
                PauseManager.instance.DungeonFourMapPositions.Add(transform);
                CheckIfRoomIsScroll();
            }
            if (areaIndex == 12)
            {
                PauseManager.instance.MireMapPositions.Add(transform);
                CheckIfRoomIsScroll();
            }
            if (areaIndex == 13)
            {
                PauseManager.instance.fortressMapPositions.Add(transform);
                CheckIfRoomIsScroll();
            }
            if (areaIndex == 14)
            {
                PauseManager.instance.villageMapPositions.Add(transform);
                CheckIfRoomIsScroll();
            }
            if (areaIndex == 15)
            {
                PauseManager.instance.mountainMapPositions.Add(transform);
                CheckIfRoomIsScroll();
            }
        }

        // Children follow the room: for example, ManageVisibility(false, true) hides both the room
        // and its MapIcon images.
        LookForElevator(visible);
    }

    void LookForElevator(bool visible)
    {
        // Only direct children are visited. Each child carrying a MapIcon must also carry an
        // Image, since imageOfIcon is used without a check.
        foreach (Transform child in transform)
        {
            MapIcon im = child.GetComponent<MapIcon>();
            if (im)
            {
                Image imageOfIcon = im.GetComponent<Image>();
                imageOfIcon.enabled = visible;
            }
        }
    }

    void CheckIfRoomIsScroll()
    {
        // Reads the current sprite, which ManageVisibility has just reset to mySprite. A room
        // whose sprite rect width is not 12 goes to AddScrollRoom, and the Contains check on
        // scrollImages keeps a repeated reveal from adding the same Image twice.
        if (sprRen.sprite.rect.width != 12 && !PauseManager.instance.scrollImages.Contains(sprRen))
        {
            PauseManager.instance.AddScrollRoom(transform, sprRen);
        }
    }

    /// <summary>
    /// Does nothing when no checkpointImage is assigned.
    /// </summary>
    public void ChangeToWingedIcon()
    {
        if (checkpointImage != null)
        {
            checkpointImage.sprite = wingedImage;
            checkpointImage.enabled = true;
        }
    }
}
