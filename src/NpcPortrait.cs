/*
 * Asset pairing a character's name ID with a portrait sprite.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rewired;

public class NpcPortrait : ScriptableObject
{
	public string nameId;
	public Sprite portrait;

}
