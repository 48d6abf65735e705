/*
 * Scrolls the end credits, then leaves to the stats screen or the main menu. Start loads the
 * "Credits" text resource, turns each line into a coloured rich-text line and appends them all to
 * one Text whose height grows to fit. A coroutine fades out the thanks text, shows each portrait
 * in turn and only then sets a scroll speed, so the credits stay still until the portraits are
 * done. Update moves the text and a bottom marker upward; when the marker passes the top marker,
 * or accept is held for one second, a single fade-to-black coroutine starts. That coroutine loads
 * the stats screen if a StatsScreenEnabler instance exists, and otherwise triggers the main-menu
 * event.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Rewired;
using UnityEngine.UI;

public class CreditsManager : MonoBehaviour
{
	public GameObject thanksForPlayingText;

	public Text creditsText;
	public Text holdSkipText;
	private GameObject credObject;
	private float movementSpeed;
	public Transform bottomOfCreditsPosition, topOfScreenPosition;
	private TextAsset myTextFile;

	private InputManager inputMng;
	private Player rewiredPlayer;
	private int acceptInt;

	[Header("Portraits")]
	public Image[] portraitsImages;
	public Text[] namesTexts, titlesTexts;
	private float timer, perc;

	private float skipTimer;
	public Image skipImage;
	private Coroutine loadLevelCoroutine;

	[SerializeField] private Image blackOverlay;
	[SerializeField] private EventBase GoToMainMenuEvent;

	public List<string> fullIds = new List<string>();
	public List<string> stringOutputs = new List<string>();
	private Color myColor = Color.white;

	void Start () 
	{
		myTextFile = (TextAsset)Resources.Load ("Credits");
		credObject = creditsText.gameObject;
		SplitLines();
		SpawnTexts();

		UpdateHoldSkipText ();

		StartCoroutine (PortraitsImages ());

		inputMng = InputManager.instance;
		rewiredPlayer = inputMng.rewiredPlayer;
		acceptInt = inputMng.aButton;

		for (int i=0; i<portraitsImages.Length; i++) {
			portraitsImages[i].color = Color.clear;
			namesTexts[i].color = Color.clear;
			titlesTexts[i].color = Color.clear;
		}
	}

	void SplitLines() 
	{
		fullIds.Clear();
		stringOutputs.Clear();

		// Lines are split on '\n' only, so a '\r' from CRLF line endings stays at the end of each
		// line.
		string[] lines = myTextFile.text.Split("\n"[0]);

		foreach (string line in lines) 
		{
			// Limiting the split to 2 keeps every comma of the literal text; a line with no comma,
			// such as a blank one, shows as an empty entry.
			string[] linesSplit2 = line.Split(new string[]{","}, 2, System.StringSplitOptions.None);
			fullIds.Add(linesSplit2[0]);

			// An empty first field means the text after the comma is shown as written, for example
			// ",Music" becomes " <color=#f0efe3>Music</color>". Otherwise the first field is a
			// translation ID, and anything after its comma is ignored.
			if (linesSplit2[0] == "") {
				string addID = " " + "<color=#f0efe3>" + (linesSplit2.Length > 1 ? linesSplit2[1] : "") + "</color>";
				stringOutputs.Add (addID);
			}
			else
			{
				string output = TranslationsManager.instance.FindOutput(linesSplit2[0]);
				string addID = " " + "<color=#e2d4ac>" + output + "</color>";
				stringOutputs.Add (addID);
			}
		}
	}
		
	private void SpawnTexts()
	{
		// Each line adds 18 to the text height, starting from 30, and moves the bottom marker down
		// 18 so it stays under the last line. For example, 10 lines give a height of 210 and move
		// the marker 180 lower.
		float myLinesAmount = 30;
		for (int i = 0; i < stringOutputs.Count; i++) 
		{
			creditsText.rectTransform.sizeDelta = new Vector2 (850, myLinesAmount += 18);
			bottomOfCreditsPosition.transform.localPosition = new Vector2 (0, bottomOfCreditsPosition.transform.localPosition.y - 18);
			creditsText.text += "\n";
			creditsText.text += stringOutputs [i];
		}
	}

	void UpdateHoldSkipText() {
		holdSkipText.font = PlatformScript.instance.currentFont;
		holdSkipText.text = TranslationsManager.instance.FindOutput(holdSkipText.text);

		if (PlatformScript.instance.currentFont == PlatformScript.instance.keyboardFont) {
			string skipText = holdSkipText.text;
			string newText = string.Empty;

			for (int i = 0; i < holdSkipText.text.Length; i++) {
				if (skipText[i] == '\u24BF')
					newText += '∩';
				else
					newText += skipText[i];
			}

			holdSkipText.text = TranslationsManager.instance.FindOutput(newText);
		}
	}

	/// <summary>
	/// movementSpeed is zero until this runs at the end of PortraitsImages, which holds the credits
	/// in place until then.
	/// </summary>
	private void SetSpeed() {
		movementSpeed = 35f;
	}

	void Update () 
	{
		bool accept = rewiredPlayer.GetButton (acceptInt);

		// The text and the bottom marker move together along this object's up direction, speed
		// times frame time.
		credObject.transform.localPosition += transform.up * movementSpeed * Time.deltaTime;
		bottomOfCreditsPosition.localPosition += transform.up * movementSpeed * Time.deltaTime;

		// Once a load coroutine exists this block is skipped, so only one fade and scene change
		// can start.
		if (loadLevelCoroutine == null) {
			if (accept) {
				skipTimer += Time.deltaTime;
			} else {
				skipTimer = 0;
			}

			// The fill shows seconds held, for example half full after 0.5 s. Releasing the button
			// resets it to empty.
			if (skipTimer < 1)
				skipImage.fillAmount = skipTimer;

			if (bottomOfCreditsPosition.transform.localPosition.y > topOfScreenPosition.localPosition.y || skipTimer >= 1) {
				if (StatsScreenEnabler.instance != null)
				{
					loadLevelCoroutine = StartCoroutine(LoadStatsScreen());
				} else 
				{
					loadLevelCoroutine = StartCoroutine(LoadMainMenu());
				}
			}
		}
	}

	/// <summary>
	/// Alpha rises by 0.01 each frame from a local 0, so the fade takes about 100 frames. It then
	/// keeps the music object across the load of "StatsScreen".
	/// </summary>
	IEnumerator LoadStatsScreen() {
		float blackOverlayAlpha = 0;
		while (blackOverlay.color.a < 1) {

			skipImage.fillAmount = 1;

			blackOverlayAlpha += 0.01f;
			blackOverlay.color = new Color(blackOverlay.color.r, blackOverlay.color.g, blackOverlay.color.b, blackOverlayAlpha);
			yield return new WaitForEndOfFrame();
		}

		DontDestroyOnLoad(MusicManager.instance);
		SceneManager.LoadScene("StatsScreen");
		
		yield return null;
	}

	/// <summary>
	/// Uses the same per-frame fade as LoadStatsScreen, then hands the move to the main menu to
	/// GoToMainMenuEvent.
	/// </summary>
	IEnumerator LoadMainMenu() {
		float blackOverlayAlpha = 0;
		while (blackOverlay.color.a < 1) {

			skipImage.fillAmount = 1;

			blackOverlayAlpha += 0.01f;
			blackOverlay.color = new Color(blackOverlay.color.r, blackOverlay.color.g, blackOverlay.color.b, blackOverlayAlpha);
			yield return new WaitForEndOfFrame();
		}

		GoToMainMenuEvent.Trigger();
		yield return null;

	}

	/// <summary>
	/// After a 3 s wait, the thanks text fades out over one second. Each portrait then starts 4.1 s
	/// after the previous one, slightly longer than FadePortraits' roughly 4 s, and scrolling
	/// begins 4.1 s after the last portrait starts.
	/// </summary>
	IEnumerator PortraitsImages() {
		yield return new WaitForSeconds (3);

		while (true) 
		{
			timer += Time.deltaTime;
			if (timer >= 1) 
			{
				timer = 1;
				break;
			}

			// Dividing by 1 gives the fraction of a one-second fade.
			perc = timer / 1;
			thanksForPlayingText.GetComponent<Text>().color = Color.Lerp (Color.white, Color.clear, perc);
			yield return null;
		}

		for (int i=0; i<portraitsImages.Length; i++) {
			StartCoroutine (FadePortraits (i));
			yield return new WaitForSeconds (4.1f);
		}

		SetSpeed ();
	}

	/// <summary>
	/// Fades one portrait, name and title in over one second, holds them for 2 s, then fades them
	/// out over one second. The title goes to a tinted colour instead of white. The timer and perc
	/// fields are shared with PortraitsImages and are reset at the start.
	/// </summary>
	IEnumerator FadePortraits(int index) {
		timer = 0;
		perc = 0;
		
		while (true) 
		{
			timer += Time.deltaTime;
			if (timer >= 1) 
			{
				timer = 1;
				break;
			}

			perc = timer / 1;
			portraitsImages[index].color = Color.Lerp (Color.clear, Color.white, perc);
			namesTexts[index].color = Color.Lerp (Color.clear, Color.white, perc);
			titlesTexts[index].color = Color.Lerp (Color.clear, new Color(0.904f, 0.848f, 0.688f), perc);
			yield return null;
		}

		timer = 0;
		perc = 0;

		yield return new WaitForSeconds (2);

		while (true) 
		{
			timer += Time.deltaTime;
			if (timer >= 1) 
			{
				timer = 1;
				break;
			}

			perc = timer / 1;
			portraitsImages[index].color = Color.Lerp (Color.white, Color.clear, perc);
			namesTexts[index].color = Color.Lerp (Color.white, Color.clear, perc);
			titlesTexts[index].color = Color.Lerp (new Color(0.904f, 0.848f, 0.688f), Color.clear, perc);
			yield return null;
		}
	}
}
