// Stand-in of UnityEngine.Sprite: a blank placeholder for missing art with the name and pixel rect the scripts read.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Rect rect { get; private set; }

		// The host and the tests make placeholder sprites as scripts do in Unity; the sprite takes the texture's name.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { rect = rect, name = texture.name };
		}
	}
}
