/*
 * Manages a wall light that the player can ignite, whose lit state persists by id in
 * SaveManager.catacombsLights. Start restores the flame from that list, forces id 0 and alwaysLit
 * lights on, spawns an optional interaction prompt, and picks an animation set from the active
 * scene name. Update lights the flame when the player holds the lantern and is within
 * distanceToShowPrompt, either after pressing interact at the prompt or, if there is no prompt,
 * simply by coming close. LitByEvent and LitByEventDontSave light it from other code, the second
 * without saving.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CatacombsLight : MonoBehaviour {

    public int lightId;

    public GameObject flameObject;
    public SpriteRenderer lightSprite;
    public bool alwaysLit, currentlyLit;

    public GameObject interactionPrompt;
    GameObject myInteractionPrompt;

    bool triggeredLightSound;

    Animator anim;

    float distance;
    [SerializeField] float distanceToShowPrompt = 2.0f;
    Transform playerPos;

    [Header("Audio Files")]
    public AudioFiles burningFlame;

	void Start () {
        anim = GetComponent<Animator>();
        // The sprite always comes from the first grandchild and replaces any inspector value, so
        // the prefab must keep that hierarchy.
        lightSprite = transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>();

        anim.SetFloat("Time", Random.Range(0.0f, 1.0f));

        if (SaveManager.instance.catacombsLights.Contains(lightId)) {
            flameObject.SetActive(true);
            anim.SetTrigger("Lit");
            currentlyLit = true;
        } else {
            flameObject.SetActive(false);
        }

        // Id 0 is treated as always lit regardless of the inspector setting.
        if (lightId == 0) {
            alwaysLit = true;
            currentlyLit = true;
        }
        if (alwaysLit) {
            flameObject.SetActive(true);
            anim.SetTrigger("Lit");
            // Marking the sound as played means lights that start lit never play the burning sound
            // later.
            triggeredLightSound = true;
            currentlyLit = true;
        }

        if (interactionPrompt != null) {
            // The prompt sits 1.3 units above the light and is parented to it so it follows.
            Vector2 temp = new Vector2(transform.position.x, transform.position.y + 1.3f);
            myInteractionPrompt = Instantiate(interactionPrompt, temp, Quaternion.identity);
            myInteractionPrompt.transform.parent = this.transform;
        }

        if (pl_Health.instance != null) {
            playerPos = pl_Health.instance.gameObject.transform;
        }

        SetSprite();
    }

    void SetSprite() {
        // Scene names map onto animator triggers, and several scenes share a set: Lydian, Vortex4
        // and IntroSequence use Tower, Valley uses Town, Mire uses Dungeon3, and any unlisted
        // scene falls back to Catacombs.
        switch (SceneManager.GetActiveScene().name) {
            case "Catacombs":
                anim.SetTrigger("Catacombs");
                break;
            case "Dungeon1":
                anim.SetTrigger("Dungeon1");
                break;
            case "Dungeon3":
                anim.SetTrigger("Dungeon3");
                break;
            case "Dungeon4":
                anim.SetTrigger("Dungeon4");
                break;
            case "Tower":
                anim.SetTrigger("Tower");
                break;
            case "Lydian":
                anim.SetTrigger("Tower");
                break;
            case "Vortex4":
                anim.SetTrigger("Tower");
                break;
            case "Central":
                anim.SetTrigger("Central");
                break;
            case "Mountains":
                anim.SetTrigger("Mountains");
                break;
            case "Fortress":
                anim.SetTrigger("Fortress");
                break;
            case "IntroSequence":
                anim.SetTrigger("Tower");
                break;
            case "Valley":
                anim.SetTrigger("Town");
                break;
            case "Mire":
                anim.SetTrigger("Dungeon3");
                break;
            case "Town":
                anim.SetTrigger("Town");
                break;
            default:
                anim.SetTrigger("Catacombs");
                break;
        }
    }

	void Update () {

        // The player may not exist yet at Start, so its transform is looked up again here until
        // found.
        if (playerPos == null) {
            if (pl_Health.instance != null) {
                playerPos = pl_Health.instance.gameObject.transform;
            }
        }

        if (pl_Health.instance != null) {
            distance = Vector2.Distance(transform.position, playerPos.position);
            // An active flame fails this condition, so a lit light no longer shows the prompt or
            // relights.
            if (distance < distanceToShowPrompt && InventoryManager.instance.lantern == 1 && !flameObject.activeSelf) {
                if (myInteractionPrompt != null) {
                    myInteractionPrompt.SetActive(true);

                    // Returning while the prompt waits for an interact press skips the lighting
                    // and also the glow color update at the end of Update for that frame.
                    if (InputManager.instance.TryToInteract()) {
                        myInteractionPrompt.SetActive(false);
                    } else {
                        return;
                    }
                }

                flameObject.SetActive(true);
                anim.SetTrigger("Lit");
                currentlyLit = true;

                // The id is added only once, keeping the saved list free of duplicates.
                if (!SaveManager.instance.catacombsLights.Contains(lightId)) {
                    SaveManager.instance.catacombsLights.Add(lightId);
                }

                if (burningFlame != null && !triggeredLightSound) {
                    SoundEffectManager.instance.PlaySound(burningFlame, SettingsManager.instance.soundEffectVolume);
                    triggeredLightSound = true;
                }
            } else if (myInteractionPrompt != null) {
                myInteractionPrompt.SetActive(false);
            }
        }

        if (LightSystem.instance != null) {
            // When a LightSystem exists, the glow color follows its light source color every
            // frame.
            lightSprite.color = LightSystem.instance.lightSourceColor;
        }
    }

    public void LitByEvent() {
        flameObject.SetActive(true);
        anim.SetTrigger("Lit");
        currentlyLit = true;

        if (!SaveManager.instance.catacombsLights.Contains(lightId)) {
            SaveManager.instance.catacombsLights.Add(lightId);
        }

        if (burningFlame != null && !triggeredLightSound) {
            SoundEffectManager.instance.PlaySound(burningFlame, SettingsManager.instance.soundEffectVolume);
            triggeredLightSound = true;
        }
    }

    /// <summary>
    /// Same as LitByEvent except the id is not saved, so on the next Start the light comes up unlit
    /// unless it is alwaysLit or has id 0.
    /// </summary>
    public void LitByEventDontSave() {
        flameObject.SetActive(true);
        anim.SetTrigger("Lit");
        currentlyLit = true;

        if (burningFlame != null && !triggeredLightSound) {
            SoundEffectManager.instance.PlaySound(burningFlame, SettingsManager.instance.soundEffectVolume);
            triggeredLightSound = true;
        }
    }
}
