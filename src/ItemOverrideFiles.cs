/*
 * Asset describing an item reward: string IDs for its name and two descriptions, an event number,
 * a sprite, and which OverrideItems entry it grants.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rewired;

public class ItemOverrideFiles : ScriptableObject
{
	public enum OverrideItems
	{
		abilityOne,
		map,
		lightning,
		bell,
		goldNugget,
		musicBox,
		letter,
		catacombsKey,
		rose,
		waterAbility,
		cloak
	}

	public string nameId;
	public string descriptionId;
	public string secondDescriptionId;
	public int eventId;
	public Sprite sprite;
	public OverrideItems overrideItemToGive;
}
