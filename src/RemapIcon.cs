/*
 * Converts the element name in myPrimaryLabel into a single glyph, stores it in currentIcon, and
 * writes it to the Text on the same GameObject. SetIconAtStart tests the name against every if in
 * turn. Because none of them are else-if, the last matching assignment wins. A font-specific block
 * near the end can override the general table, and "None" is checked last of all.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemapIcon : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake, so SetIconAtStart needs Awake to have run first.
    /// </summary>
    public Text myText;
    /// <summary>
    /// Must be set before SetIconAtStart is called. It is matched exactly, including case.
    /// </summary>
    public string myPrimaryLabel;
    public string originalIcon;
    public string currentIcon;

    public char myChar;

    void Awake()
    {
        myText = GetComponent<Text>();
    }
    // Use this for initialization
    void Start()
    {
    }

    public void SetIconAtStart()
    {
        string name = myPrimaryLabel;

        // The glyph kept for any name that matches no test.
        myChar = '∧'; //error check

        // Several names share one glyph, for example "Circle" also gives Ⓑ.
        if (name == "B" || name == "Circle" || name == "B")
            myChar = 'Ⓑ'; //ps4
        // "X" matches here, but the later test for "X" reassigns it to Ⓧ. "Y" is handled the same
        // way, ending as Ⓨ, unless the font block below runs.
        if (name == "X" || name == "Square" || name == "D")
            myChar = 'Ⓓ'; //ps4
        if (name == "A" || name == "Cross")
            myChar = 'Ⓐ'; //ps4
        if (name == "Y" || name == "Triangle" || name == "C")
            myChar = 'Ⓒ'; //ps4 
        // Each direction groups the D-pad, button, stick and single-letter names together.
        if (name == "D-Pad Right" || name == "H" || name == "Right Button" || name == "Left Stick Right" || name == "Stick Right")
            myChar = 'Ⓗ';
        if (name == "D-Pad Left" || name == "F" || name == "Left Button" || name == "Left Stick Left" || name == "Stick Left")
            myChar = 'Ⓕ';
        if (name == "D-Pad Up" || name == "G" || name == "Up Button" || name == "Left Stick Up" || name == "Stick Up")
            myChar = 'Ⓖ';
        if (name == "D-Pad Down" || name == "E" || name == "Down Button" || name == "Left Stick Down" || name == "Stick Down")
            myChar = 'Ⓔ';
        if (name == "Left Shoulder" || name == "L1" || name == "I")
            myChar = 'Ⓘ'; //ps4
        if (name == "Touchpad Button" || name == "K")
            myChar = 'Ⓚ'; //ps4
        if (name == "Right Shoulder" || name == "R1" || name == "L")
            myChar = 'Ⓛ'; //ps4
        if (name == "Start" || name == "Options" || name == "Share" || name == "J")
            myChar = 'Ⓙ'; //ps4
        if (name == "Left Trigger" || name == "M")
            myChar = 'Ⓜ';
        if (name == "Right Trigger" || name == "N")
            myChar = 'Ⓝ';
        if (name == "Right Stick Button" || name == "P")
            myChar = 'Ⓟ'; //ps4
        if (name == "Left Stick Button" || name == "O")
            myChar = 'Ⓞ'; //ps4

        if (name == "Q")
            myChar = 'Ⓠ';
        if (name == "R")
            myChar = 'Ⓡ';
        if (name == "S")
            myChar = 'Ⓢ';
        if (name == "T")
            myChar = 'Ⓣ';
        if (name == "U")
            myChar = 'Ⓤ';
        if (name == "V")
            myChar = 'Ⓥ';
        if (name == "W")
            myChar = 'Ⓦ';
        if (name == "X")
            myChar = 'Ⓧ';
        if (name == "Y")
            myChar = 'Ⓨ';
        if (name == "Z")
            myChar = 'Ⓩ';
        // A top-row digit and its keypad digit give the same glyph.
        if (name == "1" || name == "Keypad 1")
            myChar = '①';
        if (name == "2" || name == "Keypad 2")
            myChar = '②';
        if (name == "3" || name == "Keypad 3")
            myChar = '③';
        if (name == "4" || name == "Keypad 4")
            myChar = '④';
        if (name == "5" || name == "Keypad 5")
            myChar = '⑤';
        if (name == "6" || name == "Keypad 6")
            myChar = '⑥';
        if (name == "7" || name == "Keypad 7")
            myChar = '⑦';
        if (name == "8" || name == "Keypad 8")
            myChar = '⑧';
        if (name == "9" || name == "Keypad 9")
            myChar = '⑨';
        if (name == "0" || name == "Keypad 0")
            myChar = '⓪';

        if (name == "F1")
            myChar = '❶';
        if (name == "F2")
            myChar = '❷';
        if (name == "F3")
            myChar = '❸';
        if (name == "F4")
            myChar = '❹'; //rare
        if (name == "F5")
            myChar = '❺'; //rare
        if (name == "F6")
            myChar = '❻'; //rare
        if (name == "F7")
            myChar = '❼'; //rare
        if (name == "F8")
            myChar = '❽'; //rare
        if (name == "F9")
            myChar = '❾'; //rare
        if (name == "F10")
            myChar = '❿'; //rare
        if (name == "F11")
            myChar = '∞'; //rare
        if (name == "F12")
            myChar = '∮'; //rare
        if (name == "Tab")
            myChar = '≠';
        if (name == "Caps Lock")
            myChar = '≡';
        if (name == "Space")
            myChar = '∠';
        if (name == "ESC")
            myChar = '∩';
        if (name == "Return" || name == "Keypad Enter")
            myChar = '∪';
        if (name == "Backspace")
            myChar = '∫';
        // Left and right variants of a modifier key share one glyph.
        if (name == "Left Shift" || name == "Right Shift")
            myChar = '∴';
        if (name == "Keypad -" || name == "-")
            myChar = '－';
        if (name == "Left Alt" || name == "Right Alt")
            myChar = '≥'; //rare
        if (name == "Left Control" || name == "Right Control")
            myChar = '≦'; //rare
        if (name == "Keypad +" || name == "+")
            myChar = '＋';
        if (name == "Keypad *")
            myChar = '×'; //rare

        if (name == "Right Arrow")
            myChar = '▶';
        if (name == "Down Arrow")
            myChar = '▼';
        if (name == "Left Arrow")
            myChar = '◀';
        if (name == "Up Arrow")
            myChar = '▲';

        // This block runs after the general table, so it overrides it. Only "X" (back to Ⓓ) and
        // "Y" (back to Ⓒ) actually change, because its other entries repeat the glyphs already
        // assigned. It requires PlatformScript.instance to be set.
        if (PlatformScript.instance.currentFont == PlatformScript.instance.xboxFont) //xbox
        {
            if (name == "B")
                myChar = 'Ⓑ';
            if (name == "X")
                myChar = 'Ⓓ';
            if (name == "A")
                myChar = 'Ⓐ';
            if (name == "Y")
                myChar = 'Ⓒ';
            if (name == "Left Shoulder")
                myChar = 'Ⓘ';
            if (name == "Right Shoulder")
                myChar = 'Ⓛ';
            if (name == "Start")
                myChar = 'Ⓙ';
            if (name == "Left Trigger")
                myChar = 'Ⓜ'; //rare
            if (name == "Right Trigger")
                myChar = 'Ⓝ'; //rare
            if (name == "Right Stick Button")
                myChar = 'Ⓟ';
            if (name == "Left Stick Button")
                myChar = 'Ⓞ';
        }

        // Checked last, so "None" always ends as '"'. This is the same text RemapButtonT shows for
        // an unbound action.
        if (name == "None")
            myChar = '"'; //error check

        // currentIcon and the displayed text always hold the same one-character string.
        currentIcon = myChar.ToString();
        myText.text = currentIcon;

    }

}
