// Stand-in of UnityEngine.LineRenderer: the points of a line and its width and cap settings; nothing is drawn.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		private Vector3[] positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };

		public float widthMultiplier = 1f;

		public int numCapVertices;

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			positions[index] = position;
		}
	}
}
