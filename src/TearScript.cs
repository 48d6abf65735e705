/*
 * A floating tear pickup that works like the orb pickup. It bobs on a curve in a two-second loop
 * around its starting height and hides in Start if its id is saved. Touching it from layer 11
 * hides it, adds one to the collected and spendable tear counts, mirrors them into SaveManager and
 * records the id.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class TearScript : MonoBehaviour
{
    private BoxCollider2D boxCol;
    public GameObject sparkAnimObject;
    public Glow glow;
    public AnimationCurve wobbleCurve;
    private float timer;
    private float startPosY;
    [Space]
    public int tearId;
    [Header("Audio Files")]
    public AudioFiles pickedUpAudio;

    void Start()
    {
        glow = GetComponentInChildren<Glow>();
        boxCol = GetComponent<BoxCollider2D>();
        boxCol.isTrigger = true;

        // SetActive(false) is called from inside Start, so the remaining lines of Start still run
        // before the object stops updating.
        if (SaveManager.instance.collectedTears.Contains(tearId))
        {
            gameObject.SetActive(false);
        }

        startPosY = transform.position.y;
    }

  
    void Update()
    {
        timer += 0.5f * Time.deltaTime;
        if (timer >= 1)
        {
            timer = 0;
        }

        // The height is rebuilt from startPosY every frame, so moving the tear requires
        // SetNewVerticalPosition.
        transform.position = new Vector2(transform.position.x, startPosY + wobbleCurve.Evaluate(timer));
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 11)
        {
            if(glow!=null)
            {
                glow.ToggleGlow(false);
            }
            SoundEffectManager.instance.PlaySound(pickedUpAudio, SettingsManager.instance.soundEffectVolume);
            Instantiate(sparkAnimObject, transform.position, Quaternion.identity);
            GetComponent<SpriteRenderer>().enabled = false;
            // Disabling the collider stops a second pickup, since the object itself stays active
            // after collection.
            boxCol.enabled = false;
            InfoPopup.instance.ShowMessage("InfoPopup_Tear", 2f, 2);
            InventoryManager.instance.totalTearCount++;
            SaveManager.instance.totalTearCount = InventoryManager.instance.totalTearCount;
            InventoryManager.instance.availableTearsToSpend++;
            SaveManager.instance.availableTearsToSpend = InventoryManager.instance.availableTearsToSpend;
            SaveManager.instance.collectedTears.Add(tearId);
            // The id is recorded in both the tear list and the shared collected-items list.
            SaveManager.instance.collectedItems.Add(tearId);

            PauseManager.instance.CollectibleAchievementCheck();
        }
    }

    public void SetNewVerticalPosition()
    {
        startPosY = transform.position.y;
    }
}
