/*
 * Bobs the object vertically around its starting Y by sampling wobbleCurve with a timer that wraps
 * to 0 at lenght.
 */
using UnityEngine;

public class WobbleScript : MonoBehaviour {

	[SerializeField]
	private AnimationCurve wobbleCurve;
	[SerializeField]
	private float lenght = 1;
	private float timer= 0;
	private float startPosY;
	public bool enabled = true;

	void Start ()
	{
	
		startPosY = transform.position.y;
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (enabled == true)
		{
			// The timer advances at half rate, so a lenght of 1 gives a cycle of 2 seconds.
			timer += 0.5f * Time.deltaTime;
			if (timer >= lenght)
			{
				timer = 0;
			}

			transform.position = new Vector2(transform.position.x, startPosY + wobbleCurve.Evaluate(timer));
		}

	}
}
