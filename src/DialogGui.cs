/*
 * Shows dialog lines one at a time, with a portrait, a speaker name and a beep for each revealed
 * character. WriteText is called for each line with the dialog file, index and NPC. It opens the
 * panel, translates the line's ID into newMessage and starts PortraitManagement. That coroutine
 * places or animates the portrait, then types the text with WriteMessage, or, if a previous
 * message is still being typed (inDialog), stops it and shows the full text with FillText. At the
 * last line of a file that ends with a question, the yes/no node is shown instead of the continue
 * arrow. EndDialog clears everything after a short delay unless the player is back in the dialog
 * state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class DialogGui : MonoBehaviour 
{
	public static DialogGui instance;

	public GameObject parentNode;
	public GameObject arrowDot;
	public GameObject questionNode, questionArrow, nameNode;
	public Image portrait;
	public Text dialogText, speakerName;
	public Text[] yesNoTexts;

	private string message;
	private string newMessage;

	public bool inDialog;
	public bool scaling;
	public bool playerToTheRight;
	[Space]
	public GameObject objectInDialog;

	[Header("Audio Files")]
	public AudioFiles dialogDot;
	public AudioFiles zoeDialogDot;
	private AudioFiles dialogDotAudio;

	[Header("Alt Portrait")]
	public Image altPortrait;
	public Sprite emptySprite;



	int myDialogIndex;
	NpcScript myCurrentNpc;

	List<int> spacesIndex = new List<int>();
	List<int> newRowIndex = new List<int>();
	int charactersPerRow = 47;
	/// <summary>
	/// Sign of the portrait's x scale: -1 mirrors it for the right side, 1 leaves it unmirrored on
	/// the left.
	/// </summary>
	int flip = 1;

	Vector2 textLeftSide = new Vector2 (-87, 76);
	Vector2 portraitLeftSide = new Vector2 (-141, 53);
	Vector2 textRightSide = new Vector2 (-169, 76);
	Vector2 portraitRightSide = new Vector2 (141, 53);

	Vector2 nameFrameLeftSide = new Vector2 (-107, 109);
	Vector2 nameFrameRightSide = new Vector2 (107,109);
		
	Vector2 nameTextLeftSide = new Vector2 (-110, 109);
	Vector2 nameTextRightSide = new Vector2 (110, 109);

	/// <summary>
	/// The text still to be revealed is wrapped in noColor, whose alpha byte is zero, so it is
	/// invisible but already laid out.
	/// </summary>
	string whiteColor = "<color=#ffffffff>";
	string noColor = "<color=#00ffff00>";
	string redColor = "<color=#ff0000ff>";
	string endColor = "</color>"; 

	void Awake () {
		instance = this;
	}

	void Start () {
		dialogDotAudio = dialogDot;
		// Running EndDialog at start hides the panel through the delayed removal.
		EndDialog ();
	}

	public void WriteText (DialogFiles df, int dialogIndex, NpcScript currentNpc) {
		
		dialogText.font = PlatformScript.instance.currentFont;

		FixPlayerBeforeDialog ();

		myCurrentNpc = currentNpc;
		myDialogIndex = dialogIndex;

		nameNode.SetActive (true);

		parentNode.SetActive (true);

		newMessage = TranslationsManager.instance.FindOutput (df.dialogs [dialogIndex].id);



		// The speaker name and beep sound are set here only for a file's first line; later lines
		// set them in PortraitManagement when the portrait changes.
		if (dialogIndex == 0) {
			if (df.dialogs[dialogIndex].speaker == Dialog.Speakers.npc) 
			{
				dialogDotAudio = dialogDot;
				speakerName.text = df.npcName;
			}
			else if (df.dialogs[dialogIndex].speaker == Dialog.Speakers.zoe) 
			{
				speakerName.text = "Zoe";
				dialogDotAudio = zoeDialogDot;
			}
			else if (df.dialogs[dialogIndex].speaker == Dialog.Speakers.sign)
			{
				dialogDotAudio = dialogDot;
				nameNode.SetActive (false);
			}
		}

		// Text and question are cleared only when no message is being typed.
		if (!inDialog) {
			dialogText.text = string.Empty;
			questionNode.SetActive (false);
		}

		StopCoroutine (PortraitManagement (df, dialogIndex));
		StartCoroutine (PortraitManagement (df, dialogIndex));

	}

	IEnumerator PortraitManagement (DialogFiles df, int dialogIndex) {
		scaling = true;

		if (df.dialogs [dialogIndex].portrait != null) {

			// The first line places the portrait at once, without animation.
			if (dialogIndex == 0) {
				InstantPortraitManagement (df, dialogIndex);
			}

			// For a later line with a different portrait, the scale shrinks from 1 to about 0 in
			// five steps of 0.2, roughly 0.01 s apart. The side, sprite and speaker are then
			// swapped and the scale grows back. Multiplying by flip keeps the mirroring, for
			// example -0.4 at the third step on the right side.
			if (portrait.sprite != df.dialogs [dialogIndex].portrait && dialogIndex != 0) {
				float xScale = 1f;
				float yScale = 1f;
				for (int i = 0; i < 5; i++) {
					xScale -= 0.2f;
					yScale -= 0.2f;
					portrait.transform.localScale = new Vector3 (xScale * flip, yScale, 1);
					yield return new WaitForSeconds (0.01f);
				}
							
				// Positions jump while the portrait is scaled to zero; the scale itself is left to
				// the grow loop below.
				ManageFlip (df, dialogIndex, false, true);

				portrait.sprite = df.dialogs [dialogIndex].portrait;
				if (df.dialogs[dialogIndex].speaker == Dialog.Speakers.npc) 
				{
					dialogDotAudio = dialogDot;
					speakerName.text = df.npcName;
				}
				else if (df.dialogs[dialogIndex].speaker == Dialog.Speakers.zoe) 
				{
					speakerName.text = "Zoe";
					dialogDotAudio = zoeDialogDot;
				}
				else if (df.dialogs[dialogIndex].speaker == Dialog.Speakers.sign)
				{
					dialogDotAudio = dialogDot;
					nameNode.SetActive (false);
				}

				for (int i = 0; i < 5; i++) {
					xScale += 0.2f;
					yScale += 0.2f;
					portrait.transform.localScale = new Vector3 (xScale * flip, yScale, 1);
					yield return new WaitForSeconds (0.01f);
				}

			} else {
				portrait.sprite = df.dialogs [dialogIndex].portrait;
			}

		} else {
			portrait.sprite = null;
		}

		yield return null;

		scaling = false;
		// Both coroutines are started by name, because stopping by name only affects coroutines
		// started by name.
		if (!inDialog) {
			StartCoroutine ("WriteMessage", df);
		} else {
			StopCoroutine ("WriteMessage");
			StartCoroutine ("FillText", df);
		}
	}

	/// <summary>
	/// A non-sign speaker's portrait goes right when it is the zoe speaker and playerToTheRight is
	/// true, or another speaker and it is false; in every other case it goes left. Signs leave the
	/// layout unchanged.
	/// </summary>
	void InstantPortraitManagement (DialogFiles df, int dialogIndex) {
		if (df.dialogs[dialogIndex].speaker != Dialog.Speakers.sign) 
		{
			if ((playerToTheRight && df.dialogs[dialogIndex].speaker == Dialog.Speakers.zoe) || (!playerToTheRight && df.dialogs[dialogIndex].speaker != Dialog.Speakers.zoe))
			{
				flip = -1;
				portrait.transform.localPosition = portraitRightSide;
				dialogText.transform.localPosition = textRightSide;

				nameNode.transform.localPosition = nameFrameRightSide;
				speakerName.transform.localPosition = nameTextRightSide;
			}
			else if ((!playerToTheRight && df.dialogs[dialogIndex].speaker == Dialog.Speakers.zoe) || (playerToTheRight && df.dialogs[dialogIndex].speaker != Dialog.Speakers.zoe)) 
			{
				flip = 1;
				portrait.transform.localPosition = portraitLeftSide;
				dialogText.transform.localPosition = textLeftSide;

				nameNode.transform.localPosition = nameFrameLeftSide;
				speakerName.transform.localPosition = nameTextLeftSide;
			}	
			portrait.transform.localScale = new Vector3 (flip, 1, 1);
		}
	}

	/// <summary>
	/// Applies the same side rule as InstantPortraitManagement. adjustPositions moves the layout,
	/// and instantFlip also sets the scale.
	/// </summary>
	void ManageFlip (DialogFiles df, int dialogIndex, bool instantFlip, bool adjustPositions) {
		if (df.dialogs[dialogIndex].speaker != Dialog.Speakers.sign) 
		{
			if ((playerToTheRight && df.dialogs[dialogIndex].speaker == Dialog.Speakers.zoe) || (!playerToTheRight && df.dialogs[dialogIndex].speaker != Dialog.Speakers.zoe))
			{
				flip = -1;

				if (adjustPositions)
				{
					portrait.transform.localPosition = portraitRightSide;
					dialogText.transform.localPosition = textRightSide;

					nameNode.transform.localPosition = nameFrameRightSide;
					speakerName.transform.localPosition = nameTextRightSide;
				}
			}
			else if ((!playerToTheRight && df.dialogs[dialogIndex].speaker == Dialog.Speakers.zoe) || (playerToTheRight && df.dialogs[dialogIndex].speaker != Dialog.Speakers.zoe)) 
			{
				flip = 1;

				if (adjustPositions)
				{
					portrait.transform.localPosition = portraitLeftSide;
					dialogText.transform.localPosition = textLeftSide;

					nameNode.transform.localPosition = nameFrameLeftSide;
					speakerName.transform.localPosition = nameTextLeftSide;
				}
			}	

			if (instantFlip)
				portrait.transform.localScale = new Vector3 (flip, 1, 1);
		}
	}
		
	IEnumerator WriteMessage (DialogFiles df) {
		inDialog = true;
		arrowDot.SetActive (false);

		// The file named "MessageEvent6" gets the death count appended.
		if (df.name == "MessageEvent6")
			newMessage = newMessage + " " + SaveManager.instance.deathCount.ToString () + " ";

		string newString = newMessage.Replace ('*', '\n');
		newString = newString.Replace ('’', '\'');
		newString = newString.Replace ('“', '"');
		newString = newString.Replace ('”', '"');

		newMessage = newString;

		message = newString;
		// The whole message is laid out first, so words do not shift as they are revealed.
		dialogText.text = noColor + message + endColor;

		// For the character at loop position k, cIndex is k + 2; the split between white and
		// hidden text is inserted there. The length check keeps Insert inside the string.
		int cIndex = 1;
		yield return new WaitForSeconds (0.05f);
		foreach (char c in newMessage) {
			cIndex++;

			if (c == '*') {
				continue;
			}
			// A period adds a 0.3 s pause. Spaces and double quotes skip the beep and the 0.02 s
			// delay.
			if (c == '.') {
				yield return new WaitForSeconds (0.3f);
			}

			if (c == ' ' || c == '"') {
				continue;
			} else {
				if (cIndex <= newMessage.Length) {
					string tempString = message.Insert(cIndex, endColor + noColor);

					dialogText.text = whiteColor + tempString + endColor;
					SoundEffectManager.instance.PlaySound (dialogDotAudio, SettingsManager.instance.dialogBeepVolume);
				}
			}

			yield return new WaitForSeconds (0.02f);
		}

		// The NPC is marked as answering, and the first option is highlighted.
		if (myDialogIndex == df.dialogs.Count - 1 && df.endWithQuestion) {
			myCurrentNpc.answeringQuestion = true;
			ManageQuestion (0);
		} else {
			arrowDot.SetActive (true);
		}

		inDialog = false;
	}

	/// <summary>
	/// Builds the whole text at once, turning '*' into line breaks, and skips typing.
	/// </summary>
	IEnumerator FillText (DialogFiles df) {
		message = string.Empty;
		foreach (char c in newMessage) {
			if (c == '*') {
				message += '\n';
			} else if (c == '’') {
				message += '\'';
			} else {
				message += c;
			}
		}

		yield return null;

		if (myDialogIndex == df.dialogs.Count - 1 && df.endWithQuestion) {
			myCurrentNpc.answeringQuestion = true;
			ManageQuestion (0);
		} else {
			arrowDot.SetActive (true);
		}

		dialogText.text = message;

		if (df.name == "MessageEvent6") {
			dialogText.text = message + " " + SaveManager.instance.deathCount.ToString ();
		}

		inDialog = false;
	}

	public void EndDialog () {
		// Input is disabled for 0.2 s, and the node is removed after 0.1 s.
		pl_States.instance.StartTimedDisableInputAfterDialog (0.2f);
		Invoke ("DelayedRemoveDialogNode", 0.1f);
	}

	void DelayedRemoveDialogNode () {
		// If a new dialog has put the player back in the dialog state within that 0.1 s, the panel
		// is kept.
		if (pl_States.instance.state != pl_States.ZoeStates.dialog) {
			parentNode.SetActive (false);
			dialogText.text = string.Empty;
			message = string.Empty;
			newMessage = string.Empty;
			speakerName.text = string.Empty;

			arrowDot.SetActive (false);
			questionNode.SetActive (false);

			if (objectInDialog != null && objectInDialog.GetComponent<NpcScript>() != null) {
				objectInDialog.GetComponent<NpcScript>().StopMovePlayer();
			}
			objectInDialog = null;
		}
	}

	/// <summary>
	/// Does the same cleanup as DelayedRemoveDialogNode, but immediately and without the state
	/// check.
	/// </summary>
	public void ForcedClosureOfDialogNode () {
			parentNode.SetActive (false);
			dialogText.text = string.Empty;
			message = string.Empty;
			newMessage = string.Empty;
			speakerName.text = string.Empty;

			arrowDot.SetActive (false);
			questionNode.SetActive (false);

			if (objectInDialog != null && objectInDialog.GetComponent<NpcScript>() != null) {
				objectInDialog.GetComponent<NpcScript>().StopMovePlayer();
			}
			objectInDialog = null;
	}
	
	/// <summary>
	/// Every option is greyed and its localisation rerun through CustomStart, then the option at
	/// index is shown in white; index must be within yesNoTexts.
	/// </summary>
	public void ManageQuestion (int index) {
		questionNode.SetActive (true);

		for (int i=0; i<yesNoTexts.Length; i++) {
			yesNoTexts [i].color = Color.grey;
			yesNoTexts[i].GetComponent<LabelLocalization>().CustomStart ();
		}
		yesNoTexts [index].color = Color.white;
	}

	/// <summary>
	/// Stops pushing and its animation before the dialog starts.
	/// </summary>
	void FixPlayerBeforeDialog () {
		pl_Movement.instance.pushing = false;
		pl_Movement.instance.anim.SetBool ("Pushing", false);
	}
}
