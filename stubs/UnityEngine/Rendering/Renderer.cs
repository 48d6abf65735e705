// Stand-in of UnityEngine.Renderer, SpriteRenderer and MeshRenderer: they draw nothing here and hold what the
// scripts set and read (enabled, material, sorting, sprite, colour, flips, mask interaction).
namespace UnityEngine
{
	public class Renderer : Component
	{
		private static readonly Material defaultMaterial = new Material(Shader.Find("Sprites/Default"));

		public bool enabled = true;

		public int sortingOrder;

		private Material sharedMaterial = defaultMaterial;

		// The copy this renderer made for itself; a copy of the renderer makes its own again.
		[System.NonSerialized]
		private Material ownMaterial;

		// As Unity's: reading gives this renderer its own copy of a shared material, once; setting shares the given one.
		public Material material
		{
			get
			{
				if (sharedMaterial != null && sharedMaterial != ownMaterial)
				{
					sharedMaterial = ownMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;

		public Color color = Color.white;

		public bool flipX;

		public bool flipY;

		public SpriteMaskInteraction maskInteraction;
	}

	public class MeshRenderer : Renderer
	{
	}

	public enum SpriteMaskInteraction
	{
		None,
		VisibleInsideMask,
		VisibleOutsideMask
	}
}
