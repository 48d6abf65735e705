/*
 * Asset holding a song's intro and level clips plus a 0–1 volume multiplier.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rewired;

public class MusicFiles : ScriptableObject
{
	public AudioClip levelMusic;
	public AudioClip introMusic;
	[Range(0f,1f)]public float volume = 1f;
}
