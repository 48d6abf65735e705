// Stand-in of UnityEngine.Canvas: the root of a UI; holds its enabled and pixel-perfect settings.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public bool pixelPerfect;
	}
}
