/*
 * Reads the BackerCredits text resource, turns its lines into rich-text entries and spreads them
 * round-robin over three Text columns. Start must run SplitLines before SpawnTexts, because
 * SpawnTexts only reads stringOutputs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BackersCredits : MonoBehaviour {
    private GameObject bottomOfCreditsPosition;
    private TextAsset myTextFile;
    public Text[] backerText = new Text[3];
    public List<string> stringOutputs = new List<string>();

    // Start is called before the first frame update
    void Start()
    {
        myTextFile = Resources.Load("BackerCredits") as TextAsset;
        bottomOfCreditsPosition = transform.parent.gameObject;
        SplitLines();
        SpawnTexts();
    }//func

    void SplitLines() {
        List<string> stringInputs = new List<string>();
        stringOutputs.Clear();
        string[] eachLine = myTextFile.text.Split("\n"[0]);

        foreach(string line in eachLine)
        {
            // Both splits keep the rest of the line in their last piece. The first field decides
            // the line type, and linesByComma[1] is the text between the first and second commas.
            string[] linesByComma = line.Split(new string[] { "," }, 3, System.StringSplitOptions.None);
            string[] stringByComma = line.Split(new string[] { "," }, 2, System.StringSplitOptions.None);

            stringInputs.Add(stringByComma[0]);

            // A line that starts with a comma is a name. A line with no comma at all, such as an
            // empty one, splits into a single piece and is skipped.
            if(stringByComma[0] == string.Empty)
            {
                if(linesByComma.Length < 2)
                {
                    continue;
                }
                string output = " <color=#f0efe3>" + linesByComma[1] + "</color>";
                stringOutputs.Add(output);
            }

            else
            {
                string myMessage = TranslationsManager.instance.FindOutput(stringByComma[0]);
                string otherOutput = " <color=#e2d4ac>" + myMessage + "</color>";

                // Pads to the next multiple of three (three blanks when already aligned), then
                // adds two more blanks, so each heading lands in the middle column. Example: with
                // count 0, blanks fill 0–4, the heading is at 5 and a blank at 6. SpawnTexts
                // starts at index 1, so index 5 goes to column (5−1)%3 = 1 and the first name, at
                // 7, goes to column 0.
                int howManyBlanksToAdd = 3 - (stringOutputs.Count % 3);
                for (int i = 0; i < howManyBlanksToAdd; i++) {
                    stringOutputs.Add(string.Empty);
                }

                stringOutputs.Add(string.Empty);
                stringOutputs.Add(string.Empty);
                stringOutputs.Add(otherOutput);
                stringOutputs.Add(string.Empty);
                Debug.Log(myMessage + " colCount: " + howManyBlanksToAdd);

            }


        }

    }//func

    void SpawnTexts()
    {
        float yPos = 30f;
        int textCol = 0;

        for (int i = 1; i < stringOutputs.Count; i++)
        {
            backerText[textCol].rectTransform.sizeDelta = new Vector2(600, yPos += 18f);
            backerText[textCol].text += "\n";
            backerText[textCol].text += stringOutputs[i];
            if(textCol == 0)
            {
                // Once per row, the parent moves down 18 and this object moves up 18 locally. The
                // two shifts cancel for this object while the parent drops by one row.
                bottomOfCreditsPosition.transform.localPosition = new Vector2(0, bottomOfCreditsPosition.transform.localPosition.y - 18f);
                transform.localPosition = new Vector2(0, transform.localPosition.y + 18f);
            }
            textCol++;
            textCol %= 3;
        }
    }
}//class
