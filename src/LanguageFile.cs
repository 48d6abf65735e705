/*
 * Asset pairing a language index with a language string.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rewired;

public class LanguageFile : ScriptableObject
{
	public int languageIndex;
	public string languageString;
}
