/*
 * Shows a modal item-pickup panel that pauses the game until the accept button is pressed.
 * ShowPopUp, run as a coroutine, fills the panel through SetUp, lowers the music, freezes the
 * player's animator and state, and holds Time.timeScale at 0. On accept it restores all of these
 * and hides the panel through ResetMe. SetUpWithAlreadyTranslatedString fills the same fields with
 * text that needs no lookup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class ItemPickupGui : MonoBehaviour
{

    public static ItemPickupGui instance;

    public GameObject parentNode;

    public Image itemImage;
    public Text itemNameText;
    public Text itemDescriptionText;
    public Text itemSecondDescriptionText;

    public GameObject inputArrow;

    public bool inventoryWindow;


    float timer;

    Player rewiredPlayer;
    InputManager inputMng;
    int aButtonInt;

    TextAsset myTextFile;
    string[] lines, fullId, strings;
    Coroutine musicFadeCoroutine;
    void Awake()
    {
        // Copies flagged as inventoryWindow do not take the singleton, so only a non-inventory
        // copy is stored in instance.
        if (inventoryWindow == false)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;

        aButtonInt = inputMng.aButton;

        parentNode.SetActive(false);
    }

    public IEnumerator ShowPopUp(Sprite mySprite, string itemName, string itemDescription, string itemSecondDescription)
	{
        // Remembered so that a dash in progress can be cancelled when the popup closes.
        pl_States.ZoeStates stateBeforePopup = pl_States.instance.state;
        itemImage.sprite = mySprite;
        SetUp(itemName, itemDescription, itemSecondDescription);

        parentNode.SetActive(true);
        timer = 0f;

        //Fading music
        float baseMusicValue = SettingsManager.instance.musicVolume;
        Debug.Log("BaseMusicValue is: " + baseMusicValue);
        // The music drops to 30% of the setting, so 0.8 becomes 0.24, and fades back up to the
        // saved base value on close.
        float valueToFadeTo = baseMusicValue * 0.3f;
        
        musicFadeCoroutine = StartCoroutine(MusicManager.instance.FadeDownSong(valueToFadeTo));

        pl_Movement.instance.GetComponent<Animator>().speed = 0;
        pl_States.instance.ChangeState(pl_States.ZoeStates.eventState);
        while (true)
        {
            if(Time.timeScale != 0)
			{
                Time.timeScale = 0;
            }

            // Counted per frame rather than in time, because scaled time is frozen. Accept is
            // ignored until the timer passes 0.2, about 20 frames after the popup opens.
            timer += 0.01f;

            bool aBtnDwn = rewiredPlayer.GetButtonDown(aButtonInt);

            if (aBtnDwn && timer > 0.2f)
            {
                if(stateBeforePopup == pl_States.ZoeStates.dash)
				{
                    pl_Movement.instance.CancelDashWithoutStateChange();
				}
                pl_States.instance.ChangeState(pl_States.ZoeStates.navigating);
                pl_Movement.instance.GetComponent<Animator>().speed = 1;
                // Time.timeScale goes back to 1, not to whatever value it had before the popup.
                Time.timeScale = 1;
                Debug.Log("Started Fadeup in ItemPickup");
                // The fade-down is stopped first so it cannot keep lowering the volume during the
                // fade-up.
                StopCoroutine(musicFadeCoroutine);
                musicFadeCoroutine = StartCoroutine(MusicManager.instance.FadeUpSong(baseMusicValue));

                ResetMe();
                break;
            }

            yield return null;
        }
    }

    void ResetMe()
    {
        pl_States.instance.ChangeState(pl_States.ZoeStates.navigating);
        parentNode.SetActive(false);
    }

    public void SetUp(string myNameId, string myDescId, string mySecondDescId)
    {
        itemNameText.font = PlatformScript.instance.currentFont;
        itemDescriptionText.font = PlatformScript.instance.currentFont;
        itemSecondDescriptionText.font = PlatformScript.instance.currentFont;

        itemNameText.text = TranslationsManager.instance.FindOutput(myNameId);
        itemDescriptionText.text = TranslationsManager.instance.FindOutput(myDescId);
        itemSecondDescriptionText.text = TranslationsManager.instance.FindOutput(mySecondDescId);

        if(itemImage.sprite != null)
        {
            // Sizes the Image to the sprite's pixel rect. ShowPopUp assigns the sprite before
            // calling SetUp, so the new sprite's size is the one used.
            itemImage.rectTransform.sizeDelta = new Vector2(itemImage.sprite.rect.width, itemImage.sprite.rect.height);
        }
    }
    public void SetUpWithAlreadyTranslatedString(string myName, string myDesc, string mySecondDesc)
    {
        itemNameText.font = PlatformScript.instance.currentFont;
        itemDescriptionText.font = PlatformScript.instance.currentFont;
        itemSecondDescriptionText.font = PlatformScript.instance.currentFont;

        itemNameText.text = myName;
        itemDescriptionText.text = myDesc;
        itemSecondDescriptionText.text = mySecondDesc;

        if (itemImage.sprite != null)
        {
            itemImage.rectTransform.sizeDelta = new Vector2(itemImage.sprite.rect.width, itemImage.sprite.rect.height);
        }
    }
}
