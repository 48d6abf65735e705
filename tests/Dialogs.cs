// Builders the tests with an NPC's dialog share: the lines and files a dialog asset holds, and the dialog box.
using UnityEngine;
using UnityEngine.UI;

public static class Dialogs
{
	// A line of a dialog file, as the asset holds it.
	public static Dialog Line(string id, Dialog.Speakers speaker, Sprite portrait)
	{
		return new Dialog { id = id, speaker = speaker, portrait = portrait };
	}

	public static DialogFiles File(string npc, string name, bool endWithQuestion, params Dialog[] lines)
	{
		DialogFiles file = ScriptableObject.CreateInstance<DialogFiles>();
		file.name = name;
		file.npcName = npc;
		file.endWithQuestion = endWithQuestion;
		file.dialogs.AddRange(lines);
		return file;
	}

	// The dialog box with its yes/no labels, and the language texts it shows.
	public static DialogGui Gui()
	{
		Level.New<TranslationsManager>("TranslationsManager");
		DialogGui gui = Menus.Fill(Level.New<DialogGui>("DialogGui"), 2);
		gui.objectInDialog = null;
		foreach (Text answer in gui.yesNoTexts)
		{
			answer.gameObject.AddComponent<LabelLocalization>().id = answer.name;
		}
		return gui;
	}
}
