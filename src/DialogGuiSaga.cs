/*
 * Shows one dialog line at a time in a speech box with a portrait, a speaker name and optional
 * yes/no choices. WriteText receives a DialogFiles asset and a line index, fetches the translated
 * text and starts PortraitManagement. That coroutine places and mirrors the portrait by who speaks
 * and which side the player is on, animating a shrink-and-grow swap when the portrait changes. It
 * then either types the line out with WriteMessage or, if a line is still typing, shows the new
 * text whole with FillText. Both end by showing the arrow or, on a file's last line, asking the
 * NPC in objectInDialog for its questions; EndDialog clears the box.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogGuiSaga : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other scripts reach.
    /// </summary>
    public static DialogGuiSaga instance;
    public GameObject parentNode;
    public GameObject arrowDot;

    public GameObject questionNode;
    public GameObject questionArrow;

    public GameObject nameNode;
    public Image portrait;
    public Text dialogText;
    public Text speakerName;
    public Text[] yesNoTexts;
    string message;
    string newMessage;
    /// <summary>
    /// True while WriteMessage is typing; a WriteText call during that time makes
    /// PortraitManagement show the full text instead of typing it.
    /// </summary>
    public bool inDialog;
    /// <summary>
    /// True while PortraitManagement runs, including the portrait swap animation.
    /// </summary>
    public bool scaling;
    /// <summary>
    /// Together with the speaker, decides which side the portrait and text go to; see
    /// InstantPortraitManagement.
    /// </summary>
    public bool playerToTheRight;

    [Space]
    public GameObject objectInDialog;

    [Header("Audio Files")]
    public AudioFiles dialogDot;
    public AudioFiles zoeDialogDot;
    /// <summary>
    /// Beep played for each revealed character; WriteText resets it to dialogDot on every call.
    /// </summary>
    AudioFiles dialogDotAudio;

    [Header("Alt Portrait")]
    public Image altPortrait;
    public Sprite emptySprite;

    List<int> spacesIndex = new List<int>();
    List<int> newRowIndex = new List<int>();
    int charactersPerRow = 47;
    /// <summary>
    /// Sign of the portrait's x scale: -1 mirrors it for the right-hand layout, 1 leaves it
    /// unmirrored for the left.
    /// </summary>
    int flip = 1;
    /// <summary>
    /// Index of the line being shown, used to detect a file's last line when the text finishes.
    /// </summary>
    int myDialogIndex;
    public bool dialogStarted;
    /// <summary>
    /// Local positions for the two layouts: portrait and name positions mirror in x, while the text
    /// box moves from x -87 to -169.
    /// </summary>
    Vector2 textLeftSide = new Vector2(-87f, 76f);
    Vector2 portraitLeftSide = new Vector2(-141f, 53f);
    Vector2 textRightSide = new Vector2(-169f, 76f);
    Vector2 portraitRightSide = new Vector2(141f, 53f);
    Vector2 nameFrameLeftSide = new Vector2(-107f, 109f);
    Vector2 nameFrameRightSide = new Vector2(107f, 109f);
    Vector2 nameTextLeftSide = new Vector2(-110f, 109f);
    Vector2 nameTextRightSide = new Vector2(110f, 109f);

    /// <summary>
    /// Rich-text tags for the typewriter: text before the reveal point is wrapped in white and the
    /// rest in noColor, whose zero alpha hides it while keeping its layout, so words don't jump as
    /// they appear.
    /// </summary>
    string whiteColor = "<color=#ffffffff>";
    string noColor = "<color=#00ffff00>";
    string redColor = "<color=#ff0000ff>";
    string endColor = "</color>";

    private void Awake()
    {
        instance = this;    
    }

    void Start()
    {
        // Hides and clears the box at startup so it stays closed until WriteText is called.
        EndDialog();
    }

    /// <summary>
    /// dialogIndex must be a valid index into df.dialogs. The speaker name and Zoe's beep are set
    /// here only for the first line; on later lines the name is updated by PortraitManagement when
    /// the portrait changes.
    /// </summary>
    public void WriteText(DialogFiles df, int dialogIndex)
    {
        dialogStarted = true;
        dialogText.font = PlatformScript.instance.currentFont;
        FixPlayerBeforeDialog();
        myDialogIndex = dialogIndex;
        nameNode.SetActive(true);
        parentNode.SetActive(true);
        // Looks up the translated text by the line's id; '*' and the curly apostrophe are
        // converted later, when the text is typed or filled.
        newMessage = TranslationsManager.instance.FindOutput(df.dialogs[dialogIndex].id);
        dialogDotAudio = dialogDot;

        if (dialogIndex == 0)
        {
            if (df.dialogs[dialogIndex].speaker == Dialog.Speakers.npc)
                speakerName.text = df.npcName;
            else if(df.dialogs[dialogIndex].speaker == Dialog.Speakers.zoe)
            {
                speakerName.text = "Zoe";
                dialogDotAudio = zoeDialogDot;
            }
            else if (df.dialogs[dialogIndex].speaker == Dialog.Speakers.sign)
            {
                // Signs have no speaker, so the name frame is hidden.
                nameNode.SetActive(false);
            }
        }

        // The text and question box are cleared only when no line is typing; otherwise the old
        // text stays until FillText replaces it.
        if(!inDialog)
        {
            dialogText.text = string.Empty;
            questionNode.SetActive(false);
        }

        StopCoroutine(PortraitManagement(df,dialogIndex));
        StartCoroutine(PortraitManagement(df, dialogIndex));
    }

    /// <summary>
    /// On the first line the portrait is placed instantly. On later lines, a different sprite is
    /// swapped by shrinking the portrait in five 0.2 steps (1 to about 0 over roughly 0.05 s),
    /// changing sprite, side and name, then growing back in five steps. An unchanged sprite is just
    /// reassigned, and a null portrait clears the image.
    /// </summary>
    IEnumerator PortraitManagement(DialogFiles df, int dialogIndex)
    {
        scaling = true;
        if (df.dialogs[dialogIndex].portrait != null)
        {
            if(dialogIndex == 0)
            {
                InstantPortraitManagement(df, dialogIndex);
            }

            if (portrait.sprite != df.dialogs[dialogIndex].portrait && dialogIndex != 0)
            {
                float xScale = 1;
                float yScale = 1;
                for (int i = 0; i < 5; i++)
                {
                    xScale -= 0.2f;
                    yScale -= 0.2f;
                    // Multiplying by flip keeps a right-hand portrait mirrored while it shrinks.
                    portrait.transform.localScale = new Vector3(xScale * flip, yScale, 1);
                    yield return new WaitForSeconds(0.01f);
                }

                // Side and flip change while the portrait is at its smallest, which hides the jump
                // in position and mirroring; the grow loop below then uses the new flip.
                ManageFlip(df, dialogIndex, false, true);
                portrait.sprite = df.dialogs[dialogIndex].portrait;

                if (df.dialogs[dialogIndex].speaker == Dialog.Speakers.npc)
                    speakerName.text = df.npcName;
                else if (df.dialogs[dialogIndex].speaker == Dialog.Speakers.zoe)
                    speakerName.text = "Zoe";
                else if (df.dialogs[dialogIndex].speaker == Dialog.Speakers.sign)
                {
                    nameNode.SetActive(false);
                }

                for (int i = 0; i < 5; i++)
                {
                    xScale += 0.2f;
                    yScale += 0.2f;
                    portrait.transform.localScale = new Vector3(xScale * flip, yScale, 1);
                    yield return new WaitForSeconds(0.01f);
                }
            }
            else
            {
                portrait.sprite = df.dialogs[dialogIndex].portrait;
            }
        }
        else
        {
            portrait.sprite = null;
        }
        // Waits one frame before clearing scaling and starting the text.
        yield return null;
        scaling = false;
        // Started by name so that StopCoroutine("WriteMessage") can stop a typing pass when
        // another call arrives mid-line.
        if (!inDialog)
            StartCoroutine("WriteMessage", df);
        else
        {
            StopCoroutine("WriteMessage");
            StartCoroutine("FillText", df);
        }
    }

    /// <summary>
    /// Sets side and mirroring at once, without animation. The two conditions are exact opposites,
    /// so every non-sign speaker lands on one side. It is right (flip -1) when the player is on the
    /// right and Zoe speaks, or the player is on the left and someone else speaks; otherwise it is
    /// left. Sign lines leave the layout untouched.
    /// </summary>
    private void InstantPortraitManagement(DialogFiles df, int dialogIndex)
    {
        if (df.dialogs[dialogIndex].speaker != Dialog.Speakers.sign)
        {
            if ((playerToTheRight && df.dialogs[dialogIndex].speaker == Dialog.Speakers.zoe) || 
                (!playerToTheRight && df.dialogs[dialogIndex].speaker != Dialog.Speakers.zoe))
            {
                flip = -1;
                portrait.transform.localPosition = portraitRightSide;
                dialogText.transform.localPosition = textRightSide;
                nameNode.transform.localPosition = nameFrameRightSide;
                speakerName.transform.localPosition = nameTextRightSide;
            }
            else if ((!playerToTheRight && df.dialogs[dialogIndex].speaker == Dialog.Speakers.zoe) ||
                (playerToTheRight && df.dialogs[dialogIndex].speaker != Dialog.Speakers.zoe))
            {
                flip = 1;
                portrait.transform.localPosition = portraitLeftSide;
                dialogText.transform.localPosition = textLeftSide;
                nameNode.transform.localPosition = nameFrameLeftSide;
                speakerName.transform.localPosition = nameTextLeftSide;
            }
            portrait.transform.localScale = new Vector3(flip, 1, 1);
        }
    }

    /// <summary>
    /// Uses the same side rule as InstantPortraitManagement. adjustPositions moves the UI pieces
    /// and instantFlip applies the mirror to the scale at once; with both false, only the flip
    /// field changes.
    /// </summary>
    private void ManageFlip(DialogFiles df, int dialogIndex, bool instantFlip, bool adjustPositions)
    {
        if(df.dialogs[dialogIndex].speaker != Dialog.Speakers.sign)
        {
            if ((playerToTheRight && df.dialogs[dialogIndex].speaker == Dialog.Speakers.zoe) ||
                (!playerToTheRight && df.dialogs[dialogIndex].speaker != Dialog.Speakers.zoe))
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
            else if ((!playerToTheRight && df.dialogs[dialogIndex].speaker == Dialog.Speakers.zoe) ||
                (playerToTheRight && df.dialogs[dialogIndex].speaker != Dialog.Speakers.zoe))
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
            {
                portrait.transform.localScale = new Vector3(flip, 1, 1);
            }
        }        
    }

    /// <summary>
    /// Typewriter pass: the whole text is placed in the box hidden, then for each character the
    /// reveal point moves on, a beep plays and the pass waits 0.02 s, plus an extra 0.3 s at a
    /// period. Spaces and double quotes skip the beep and the wait.
    /// </summary>
    IEnumerator WriteMessage(DialogFiles df)
    {
        inDialog = true;
        arrowDot.SetActive(false);

        // For this asset, the save's death count is appended to the text before typing.
        if (df.name == "MessageEvent6")
        {
            newMessage += SaveManager.instance.deathCount.ToString();           
        }

        // '*' in translated text marks a line break, and the curly apostrophe becomes a plain one.
        string newString = newMessage.Replace('*', '\n');
        newString = newString.Replace('’', '\'');
        newMessage = newString;
        message = newString;

        dialogText.text = noColor + message + endColor;
        // cIndex is incremented before use, so the reveal point sits two past the current
        // character. For "Hi.": at 'H' cIndex is 2 and "Hi" turns white; at 'i' it is 3 and all
        // three characters show; at '.' it is 4, past the length, so only the pause runs.
        int cIndex = 1;
        yield return new WaitForSeconds(0.05f);
        foreach (char c in newMessage)
        {
            cIndex++;

            if (c == '*')
                continue;
            if (c == '.')
                yield return new WaitForSeconds(0.3f);
            if (c == ' ' || c == '"')
                continue;

            // Keeps Insert within the string, which it requires of its index.
            if (cIndex <= newMessage.Length)
            {
                string newAddition = message.Insert(cIndex, endColor + noColor);
                dialogText.text = whiteColor + newAddition + endColor;
                SoundEffectManager.instance.PlaySound(dialogDotAudio, SettingsManager.instance.dialogBeepVolume);
            }
            yield return new WaitForSeconds(0.02f);
        }

        // On a file's last line with endWithQuestion, the NPC is asked to show its choices instead
        // of the continue arrow.
        if (myDialogIndex == df.dialogs.Count - 1 && df.endWithQuestion)
        {
            objectInDialog.GetComponent<NpcScriptSaga>().BringUpTheQuestions();
        }
        else
            arrowDot.SetActive(true);

        inDialog = false;
    }

    /// <summary>
    /// Shows the whole line at once, with the same '*' and apostrophe conversion as WriteMessage,
    /// then ends the line the same way.
    /// </summary>
    IEnumerator FillText(DialogFiles df)
    {
        message = string.Empty;
        foreach (char c in newMessage)
        {
            if (c == '*')
            {
                message += '\n';
            }
            else if (c == '’')
            {
                message += '\'';
            }
            else
            {
                message += c;
            }
        }

        yield return null;

        if (myDialogIndex == df.dialogs.Count - 1 && df.endWithQuestion)
        {
            objectInDialog.GetComponent<NpcScriptSaga>().BringUpTheQuestions();
        }
        else
            arrowDot.SetActive(true);
        dialogText.text = message;

        // Like WriteMessage, appends the death count for this asset, here only to the displayed
        // text.
        if(df.name == "MessageEvent6")
        {
            dialogText.text = message + SaveManager.instance.deathCount.ToString();
        }
        inDialog = false;
    }

    public void EndDialog()
    {
        DelayedRemoveDialogNode();
    }

    /// <summary>
    /// Resets all dialog UI and state, including dialogStarted.
    /// </summary>
    void DelayedRemoveDialogNode()
    {
        dialogStarted = false;
        parentNode.SetActive(false);
        dialogText.text = string.Empty;
        message = string.Empty;
        newMessage = string.Empty;
        speakerName.text = string.Empty;
        arrowDot.SetActive(false);
        questionNode.SetActive(false);
        objectInDialog = null;
    }

    /// <summary>
    /// Clears the same UI as DelayedRemoveDialogNode but leaves dialogStarted as it is.
    /// </summary>
    public void ForcedClosureOfDialogNode()
    {        
        parentNode.SetActive(false);
        dialogText.text = string.Empty;
        message = string.Empty;
        newMessage = string.Empty;
        speakerName.text = string.Empty;
        arrowDot.SetActive(false);
        questionNode.SetActive(false);
        objectInDialog = null;
    }

    /// <summary>
    /// Highlights the chosen answer: every option turns grey, then the one at index turns white;
    /// index must be within yesNoTexts.
    /// </summary>
    public void ManageQuestion(int index)
    {
        questionNode.SetActive(true);
        for (int i = 0; i < yesNoTexts.Length; i++)
        {
            yesNoTexts[i].color = Color.grey;
        }
        yesNoTexts[index].color = Color.white;
    }

    private void FixPlayerBeforeDialog()
    {
    }
}
