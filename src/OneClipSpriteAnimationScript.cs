/*
 * Steps through sprites on a fixed real-time interval and writes the current frame to the
 * SpriteRenderer, the UI Image, or both if both are present. Running past either end of the array
 * stops the script, deactivates the object, loops, or destroys it, depending on the flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class OneClipSpriteAnimationScript : MonoBehaviour {

	SpriteRenderer mySprite;
	Image myImage;
	public Sprite[] sprites;
	[HideInInspector]
	public float timer;
	[HideInInspector]
	public int index;
	public int startSprite;
	public bool randomStartSprite;
	public bool oneTime;
	public bool reverse;
	public bool stopOnLastFrame;
	public bool disableOnLastFrame;
	public float newFrameDelay = 0.1f;

	void Start()
	{
		if (GetComponent<SpriteRenderer>() != null)
		{
			mySprite = GetComponent<SpriteRenderer>();
		}

		if (GetComponent<Image>() != null)
		{
			myImage = GetComponent<Image>();
		}

		if (randomStartSprite)
        {
			// The integer Random.Range excludes its upper bound, so this picks from 0 to
			// sprites.Length - 1.
			index = Random.Range(0, sprites.Length);
        }
        else
        {
			index = startSprite;
		}
	}

	void Update()
	{
		// Unscaled time keeps frames advancing even when Time.timeScale is 0.
		timer += Time.unscaledDeltaTime;

		if (timer > newFrameDelay)
		{
			if (!reverse)
			{
				index++;
				if (index > (sprites.Length - 1))
				{
					// Returning here skips the sprite write, so the last shown frame stays on
					// screen while index sits one past the end.
					if (stopOnLastFrame)
					{
						enabled = false;
						return;
					}

					if(disableOnLastFrame)
                    {
						gameObject.SetActive(false);
                    }
					if (!oneTime)
					{
						index = 0;
					}
					else
					{
						index = 0;
						Destroy(gameObject);
					}
				}
			}
			else
			{
				index--;
				if (index < 0)
				{
					if (stopOnLastFrame)
					{
						enabled = false;
						return;
					}

					if (disableOnLastFrame)
					{
						gameObject.SetActive(false);
					}

					if (!oneTime)
					{
						index = (sprites.Length - 1);
					}
					else
					{
						index = (sprites.Length - 1);
						Destroy(gameObject);
					}
				}
			}


			if (mySprite != null)
			{
				mySprite.sprite = sprites[index];
			}

			if (myImage != null)
			{
				myImage.sprite = sprites[index];
			}
			timer = 0;
		}

	}

	public void SetIndexToLastFrame()
    {
		index = sprites.Length - 1;
	}
}
