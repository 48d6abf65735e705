/*
 * Scene-wide parallax settings reached through a static instance: five pairs of horizontal and
 * vertical dividers and a mode chosen in the inspector. In staticCamera mode, Start reparents the
 * assigned object under the main camera, 10 units ahead along its view, so the object travels with
 * the camera. The moveAlongCamera mode leaves it where it is.
 */
using UnityEngine;

public class ParallaxSystem : MonoBehaviour 
{

	public static ParallaxSystem instance;

	public enum ParallaxTypes
	{
		staticCamera,
		moveAlongCamera
	}

	public float parallaxHorizontalDivider;
	public float parallaxVerticalDivider;
	[Space]
	public float secondParallaxHorizontalDivider;
	public float secondParallaxVerticalDivider;
	[Space]
	public float thirdParallaxHorizontalDivider;
	public float thirdParallaxVerticalDivider;
	[Space]
	public float fourthParallaxHorizontalDivider;
	public float fourthParallaxVerticalDivider;
	[Space]
	public float fifthParallaxHorizontalDivider;
	public float fifthParallaxVerticalDivider;
	[Space]
	public ParallaxSystem.ParallaxTypes parallaxType;

	public GameObject parallaxToParentAtStart;
	void Awake()
	{
		instance = this;
	}
		
	// Use this for initialization
	void Start () 
	{
		switch(parallaxType)
		{
		case ParallaxTypes.staticCamera:
				if(parallaxToParentAtStart != null)
				{
					// Camera.main must exist when Start runs, or this line cannot reach a
					// transform.
					parallaxToParentAtStart.transform.parent = Camera.main.transform;
					parallaxToParentAtStart.transform.localPosition = new Vector3(0, 0, 10);
				}
			break;
		case ParallaxTypes.moveAlongCamera:
				//do nothing
			break;
		}
	}
}
