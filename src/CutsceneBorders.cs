/*
 * Slides top and bottom letterbox bars between off-screen and on-screen positions over half a
 * second. ShowBorders activates the parent and hides the HUD before sliding in. HideBorders slides
 * out, deactivates the parent and restores the HUD only when done. Awake deactivates the parent so
 * no bars show until the first ShowBorders. Both coroutines share curLerp.
 */
using UnityEngine;
using System.Collections;

public class CutsceneBorders : MonoBehaviour
{
	public static CutsceneBorders instance;

	public GameObject parentNode, topBorder, botBorder;

	/// <summary>
	/// Each bar moves 25 units vertically, for example the top bar from 210 to 185.
	/// </summary>
	Vector2 topOutsidePos = new Vector2 (0, 210);
	Vector2 topInsidePos = new Vector2 (0, 185);
	Vector2 botOutsidePos = new Vector2 (0, -210);
	Vector2 botInsidePos = new Vector2 (0, -185);
	float curLerp;
	float lerpTime = 0.5f;

	void Awake () {
		instance = this;
		parentNode.SetActive (false);
	}

	public void ShowBorders () {
		Debug.Log ("Showing");
		StartCoroutine (SlideInBorders());
	}

	IEnumerator SlideInBorders () {
		parentNode.SetActive (true);
		topBorder.transform.localPosition = topOutsidePos;
		botBorder.transform.localPosition = botOutsidePos;

		curLerp = 0;
		HudManager.instance.ManageHudPositions(false);

		while (true) 
		{
			// perc is elapsed time over 0.5 s, so at 0.25 s the top bar is at 197.5. The final
			// branch places the bars exactly at their end positions.
			curLerp += Time.deltaTime;
			if (curLerp >= lerpTime) 
			{
				topBorder.transform.localPosition = topInsidePos;
				botBorder.transform.localPosition = botInsidePos;
				break;
			}

			float perc = curLerp/lerpTime;
			topBorder.transform.localPosition = Vector2.Lerp (topOutsidePos, topInsidePos, perc);
			botBorder.transform.localPosition = Vector2.Lerp (botOutsidePos, botInsidePos, perc);
			yield return null;
		}
	}

	public void HideBorders () {
		Debug.Log ("Hiding");
		StartCoroutine (SlideOutBorders());
	}

	/// <summary>
	/// Always starts from the inside positions, whatever the bars' current positions are.
	/// </summary>
	IEnumerator SlideOutBorders () {
		topBorder.transform.localPosition = topInsidePos;
		botBorder.transform.localPosition = botInsidePos;

		curLerp = 0;

		while (true) 
		{
			curLerp += Time.deltaTime;
			if (curLerp >= lerpTime) 
			{
				topBorder.transform.localPosition = topOutsidePos;
				botBorder.transform.localPosition = botOutsidePos;
				parentNode.SetActive (false);
				break;
			}

			float perc = curLerp/lerpTime;
			topBorder.transform.localPosition = Vector2.Lerp (topInsidePos, topOutsidePos, perc);
			botBorder.transform.localPosition = Vector2.Lerp (botInsidePos, botOutsidePos, perc);
			yield return null;
		}

		HudManager.instance.ManageHudPositions(true);
	}
	
}
