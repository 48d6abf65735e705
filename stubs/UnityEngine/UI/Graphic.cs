// Stand-in of UnityEngine.UI.Graphic and MaskableGraphic: a UI element's colour on a RectTransform under a Canvas.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : Behaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform => transform as RectTransform;

		// The Canvas it is drawn on: the nearest one up the hierarchy.
		public Canvas canvas => GetComponentInParent<Canvas>();
	}

	public class MaskableGraphic : Graphic
	{
	}
}
