// Stand-in of UnityEngine.Tilemaps.TilemapRenderer: a renderer of a tile layer; holds its sorting and enabled state.
namespace UnityEngine.Tilemaps
{
	public class TilemapRenderer : Renderer
	{
	}
}
