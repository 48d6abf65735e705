/*
 * Cycles through the tilemap renderers about every 0.1 seconds, raising one to sorting order -14
 * over the rest at -50, until TurnOffVeins hides them all.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class FortressVeinsManager : MonoBehaviour
{
	public TilemapRenderer[] tilemaps;
	private float timer;
	private int tilemapIndex;
	private bool isOn = true;
	// Update is called once per frame
	void Update()
	{
		if (isOn)
		{
			if (timer > 0.1f)
			{
				timer = 0;

				tilemapIndex += 1;

				// Wraps to the first renderer, so with three renderers the order runs 1, 2, 0.
				if (tilemapIndex >= tilemaps.Length)
				{
					tilemapIndex = 0;
				}
				for (int i = 0; i < tilemaps.Length; i++)
				{
					tilemaps[i].sortingOrder = -50;
				}
				tilemaps[tilemapIndex].sortingOrder = -14;
			}
			timer += Time.deltaTime;
		}
	}
	public void TurnOffVeins()
	{
		for (int i = 0; i < tilemaps.Length; i++)
		{
			tilemaps[i].enabled = false;
		}
		// Stops Update, so sorting orders stay as last set.
		isOn = false;
	}
}
