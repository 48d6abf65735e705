// Stand-in of UnityEngine.UI.Image: a UI picture; holds its sprite and how much of it is filled.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public Sprite sprite;

		public float fillAmount = 1f;
	}
}
