// Stand-in of UnityEngine.Texture, Texture2D and RenderTexture: sizes and names, no pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }

		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			name = "";
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			name = "";
		}

		// Unity makes the GPU surface here; there is none.
		public bool Create()
		{
			return true;
		}
	}
}
