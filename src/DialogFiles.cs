/*
 * Conversation data: a Dialog entry holds an id, a speaker kind, a portrait and text, and a
 * DialogFiles asset stores them in order with an NPC name.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Dialog
{
    public enum Speakers { zoe, npc, sign };

    public string id;
    public Speakers speaker;
    public Sprite portrait;
    [TextArea(4, 15)]
    public string dialogText;
}

public class DialogFiles : ScriptableObject
{
    public string npcName;

    public bool endWithQuestion;
    public List<Dialog> dialogs = new List<Dialog>();
}
