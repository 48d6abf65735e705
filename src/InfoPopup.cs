/*
 * Slides one popup panel in from the left, holds it, then slides it out, showing translated text
 * in a small, big or feat layout with a sound. ShowMessage, ShowMessageBig and ShowMessageFeats
 * start DisplayMessage at once when the panel is free, or add to three parallel queues when it is
 * busy. DisplayMessage pulls the next queued entry once its slide-out ends. ableToShowMessage is
 * the shared busy flag: the Set...AndFont methods clear it and MoveMessageOutOfScreen sets it
 * again. Tutorial messages use the same panel, and while one is up every normal message is dropped
 * rather than queued.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class InfoPopup : MonoBehaviour
{
	/// <summary>
	/// Set in Start, not Awake, so it is only assigned once this object's Start has run.
	/// </summary>
	public static InfoPopup instance;
	public GameObject parentNode;
	RectTransform rectTransform;
	public Text messageText;
	float curLerp;

	/// <summary>
	/// Local positions of the panel off screen and on screen; only x differs, by 386 units.
	/// </summary>
	Vector2 outsidePos = new Vector2(-640, -155);
	Vector2 insidePos = new Vector2(-254, -155);
	float lerpTime = 0.7f;

	/// <summary>
	/// Copy of lerpTime made in Start for other scripts to read; changing it does not affect the
	/// slide.
	/// </summary>
	public float publicLerpTime;

	/// <summary>
	/// Hold time for the message on screen. Queued messages do not store their own showTime, so
	/// each is held for whatever value this has when it reaches the screen.
	/// </summary>
	public float broadcastTimer = 2f;

	public AudioFiles popupSound;

	public AudioFiles positiveSfx;
	public AudioFiles negativeSfx;
	public AudioFiles noSfx;

	bool tutorialMessageOn;

	[Space]
	public GameObject bigNode;
	public GameObject smallNode;
	public Text textBig;
	public Text textSmall;

	public bool ableToShowMessage = true;

	/// <summary>
	/// Three queues kept in step: entry i of each list belongs to the same message, and
	/// TriggerNextMessage removes index 0 from all three together.
	/// </summary>
	public List<string> messageList = new List<string>();
	public List<AudioFiles> audioList = new List<AudioFiles>();
	public List<MessageType> messageTypeList = new List<MessageType>();

	/// <summary>
	/// Replaced by ChangeActiveCoroutine, which stops the old sequence first, so only one display
	/// sequence runs through it at a time.
	/// </summary>
	private IEnumerator activeCoroutine;

	void Start()
	{
		instance = this;
		rectTransform = parentNode.GetComponent<RectTransform>();
		publicLerpTime = lerpTime;
	}

	public void ChangeActiveCoroutine(IEnumerator newCoroutine)
	{
		// Stopping the previous sequence first keeps two coroutines from moving the panel at once.
		if (activeCoroutine != null)
		{
			StopCoroutine(activeCoroutine);
		}
		activeCoroutine = newCoroutine;
		StartCoroutine(activeCoroutine);
	}

	public void ShowMessage(string message, float showTime, int soundIndex)
	{
		if (!tutorialMessageOn)
		{
			if (ableToShowMessage)
			{
				// A soundIndex outside 0 to 2 sets the timer but shows nothing. In the busy
				// branch, such a message is neither shown nor queued.
				broadcastTimer = showTime;

				if (soundIndex == 0)
				{
					ChangeActiveCoroutine(DisplayMessage(message, positiveSfx, MessageType.small));
				}

				if (soundIndex == 1)
				{
					ChangeActiveCoroutine(DisplayMessage(message, negativeSfx, MessageType.small));
				}

				if (soundIndex == 2)
				{
					ChangeActiveCoroutine(DisplayMessage(message, noSfx, MessageType.small));
				}
			}
			else if (soundIndex >= 0 && soundIndex <= 2)
			{
				// While the panel is busy, the message waits in the queues with its type and
				// sound, and is shown after the current one slides out.
				messageList.Add(message);
				messageTypeList.Add(MessageType.small);

				if (soundIndex == 0)
				{
					audioList.Add(positiveSfx);
				}

				if (soundIndex == 1)
				{
					audioList.Add(negativeSfx);
				}

				if (soundIndex == 2)
				{
					audioList.Add(noSfx);
				}
			}
		}
	}

	/// <summary>
	/// Same flow as ShowMessage, but with the big layout.
	/// </summary>
	public void ShowMessageBig(string message, float showTime, int soundIndex)
	{
		if (!tutorialMessageOn)
		{
			if (ableToShowMessage)
			{
				broadcastTimer = showTime;

				if (soundIndex == 0)
				{
					ChangeActiveCoroutine(DisplayMessage(message, positiveSfx, MessageType.big));
				}

				if (soundIndex == 1)
				{
					ChangeActiveCoroutine(DisplayMessage(message, negativeSfx, MessageType.big));
				}

				if (soundIndex == 2)
				{
					ChangeActiveCoroutine(DisplayMessage(message, noSfx, MessageType.big));
				}
			}
			else if (soundIndex >= 0 && soundIndex <= 2)
			{
				messageList.Add(message);
				messageTypeList.Add(MessageType.big);

				if (soundIndex == 0)
				{
					audioList.Add(positiveSfx);
				}

				if (soundIndex == 1)
				{
					audioList.Add(negativeSfx);
				}

				if (soundIndex == 2)
				{
					audioList.Add(noSfx);
				}
			}
		}
	}

	/// <summary>
	/// Feat layout: SetFeatMessageAndFont toggles featNode and writes textFeatUnlocked.
	/// </summary>
	[SerializeField] GameObject featNode;
	[SerializeField] Text textFeatUnlocked;
	[SerializeField] Text textFeatUnlockedFeat;
	/// <summary>
	/// Same flow as ShowMessage, but with the feat layout.
	/// </summary>
	public void ShowMessageFeats(string message, float showTime, int soundIndex)
	{
		if (!tutorialMessageOn)
		{
			if (ableToShowMessage)
			{
				broadcastTimer = showTime;

				if (soundIndex == 0)
				{
					ChangeActiveCoroutine(DisplayMessage(message, positiveSfx, MessageType.feats));
				}

				if (soundIndex == 1)
				{
					ChangeActiveCoroutine(DisplayMessage(message, negativeSfx, MessageType.feats));
				}

				if (soundIndex == 2)
				{
					ChangeActiveCoroutine(DisplayMessage(message, noSfx, MessageType.feats));
				}
			}
			else if (soundIndex >= 0 && soundIndex <= 2)
			{
				messageList.Add(message);
				messageTypeList.Add(MessageType.feats);

				if (soundIndex == 0)
				{
					audioList.Add(positiveSfx);
				}

				if (soundIndex == 1)
				{
					audioList.Add(negativeSfx);
				}

				if (soundIndex == 2)
				{
					audioList.Add(noSfx);
				}
			}
		}
	}

	public enum MessageType
	{
		small,
		big,
		feats
	}

	public IEnumerator DisplayMessage(string message, AudioFiles soundEffect, MessageType messageType)
	{
		switch(messageType)
		{
			case MessageType.small:
				SetDisplaymessageAndFont(message, soundEffect, false);
				break;
			case MessageType.big:
				SetDisplaymessageAndFont(message, soundEffect, true);
				break;
			case MessageType.feats:
				SetFeatMessageAndFont(message, soundEffect);
				break;
		}

		// curLerp is reset before each slide because both move methods count it up from 0 to
		// lerpTime.
		curLerp = 0;
		while(MoveMessageIntoScreen())
		{
			yield return null;
		}

		// Uses scaled time, as the slides do through Time.deltaTime, so the popup stalls while
		// Time.timeScale is 0.
		yield return new WaitForSeconds(broadcastTimer);

		curLerp = 0;
		while (MoveMessageOutOfScreen())
		{
			yield return null;
		}
		// Starts the next queued message, if any; the slide-out has just set ableToShowMessage
		// back to true.
		TriggerNextMessage();
	}

	/// <summary>
	/// Picks the big or small layout, points messageText at its Text, fills it with the translation
	/// of message, plays the sound and marks the panel busy.
	/// </summary>
	void SetDisplaymessageAndFont(string message, AudioFiles soundEffect, bool setBig)
	{
		if(setBig)
		{
			bigNode.SetActive(true);
			smallNode.SetActive(false);
			textBig.font = PlatformScript.instance.currentFont;
			messageText = textBig;
		}
		else
		{
			bigNode.SetActive(false);
			smallNode.SetActive(true);
			textSmall.font = PlatformScript.instance.currentFont;
			messageText = textSmall;
		}
        featNode.SetActive(false);
        messageText.text = TranslationsManager.instance.FindOutput(message);
		SoundEffectManager.instance.PlaySound(soundEffect, SettingsManager.instance.soundEffectVolume);
		ableToShowMessage = false;
		parentNode.SetActive(true);
	}
    void SetFeatMessageAndFont(string message, AudioFiles soundEffect)
    {
        SoundEffectManager.instance.PlaySound(popupSound, SettingsManager.instance.soundEffectVolume);
        featNode.SetActive(true);
        bigNode.SetActive(false);
        smallNode.SetActive(false);
        textFeatUnlocked.font = PlatformScript.instance.currentFont;
        // The heading is the translated "GameExtra_FeatUnlocked" key, then a line break, then the
        // translated message. This layout plays popupSound.
        textFeatUnlocked.text = TranslationsManager.instance.FindOutput("GameExtra_FeatUnlocked") + "\n" + TranslationsManager.instance.FindOutput(message);
        ableToShowMessage = false;
        parentNode.SetActive(true);
    }

    bool MoveMessageIntoScreen()
	{
		// Example: with lerpTime 0.7, at curLerp 0.35 the fraction is 0.5 and x is -640 + 0.5 *
		// 386 = -447. Once curLerp reaches 0.7, the panel snaps to insidePos and the loop ends.
		curLerp += Time.deltaTime;
		if (curLerp >= lerpTime)
		{
			rectTransform.localPosition = insidePos;
			return false;
		}
		float lerp = curLerp / lerpTime;
		rectTransform.localPosition = Vector2.Lerp(outsidePos, insidePos, lerp);
		return true;
	}

	bool MoveMessageOutOfScreen()
	{
		curLerp += Time.deltaTime;
		if (curLerp >= lerpTime)
		{
			rectTransform.localPosition = outsidePos;
			// This is the only place the panel is marked free again, at the end of every
			// slide-out, normal or tutorial.
			ableToShowMessage = true;
			return false;
		}
		float lerp = curLerp / lerpTime;
		rectTransform.localPosition = Vector2.Lerp(insidePos, outsidePos, lerp);
		return true;
	}


	void TriggerNextMessage()
	{
		if (messageList.Count > 0)
		{
			// The arguments are read before RemoveAt, so removing the entries afterwards does not
			// affect the display just started.
			ChangeActiveCoroutine(DisplayMessage(messageList[0], audioList[0], messageTypeList[0]));
			messageList.RemoveAt(0);
			audioList.RemoveAt(0);
			messageTypeList.RemoveAt(0);
		}
	}

	void OnEnable()
	{
		// A disabled GameObject stops its coroutines, so if a message was mid-display, the same
		// iterator is restarted and carries on from where it stopped. On the first enable
		// ableToShowMessage is true, so nothing runs.
		if (!ableToShowMessage)
		{
			if(activeCoroutine != null)
			{
				ChangeActiveCoroutine(activeCoroutine);
			}
		}
	}


	/// <summary>
	/// Callers start this with StartCoroutine. If a tutorial message is already up, the slide-out
	/// runs first. The new text is then set between two one-frame waits before the panel is shown
	/// and slides in, and it stays until HideTutorialMessage or TurnOffTutorial runs.
	/// </summary>
	public IEnumerator TutorialMessage(string message)
	{
        if (tutorialMessageOn)
        {
            while (MoveMessageOutOfScreen())
            {
                yield return null;
            }
        }

        rectTransform.localPosition = outsidePos;

        yield return null;
        SetTutorialMessageAndFont(message);
        yield return null;

        parentNode.SetActive(true);

        curLerp = 0;
		while (MoveMessageIntoScreen())
		{
			yield return null;
		}
	}

    void SetTutorialMessageAndFont(string message)
    {
        // Set first so ShowMessage calls are ignored from this point on.
        tutorialMessageOn = true;
        SoundEffectManager.instance.PlaySound(popupSound, SettingsManager.instance.soundEffectVolume);
        bigNode.SetActive(true);
        smallNode.SetActive(false);
        featNode.SetActive(false);
        textBig.font = PlatformScript.instance.currentFont;
        messageText = textBig;
        messageText.text = TranslationsManager.instance.FindOutput(message);
        ableToShowMessage = false;
    }

	/// <summary>
	/// Slides the tutorial message out and clears tutorialMessageOn; it does nothing if none is
	/// shown. Queued normal messages are not started here.
	/// </summary>
	public IEnumerator HideTutorialMessage()
	{
		curLerp = 0;
		if(tutorialMessageOn)
		{
			while (MoveMessageOutOfScreen())
			{
				yield return null;
            }
            tutorialMessageOn = false;
		}
    }
	
	/// <summary>
	/// Same steps as HideTutorialMessage.
	/// </summary>
	public IEnumerator TurnOffTutorial()
	{
        curLerp = 0;
        if (tutorialMessageOn)
        {
            while (MoveMessageOutOfScreen())
            {
                yield return null;
            }
            tutorialMessageOn = false;
        }
    }
}
