// Stand-in of Unity's BoxCollider2D: a box of `size` around `offset`, scaled and placed by the transform.
namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		// The box through the transform; a turned box counts as the upright box that holds it.
		internal override void GetShape(out Vector2 center, out Vector2 half, out float radius)
		{
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			Vector3 x = new Vector3(size.x * scale.x * 0.5f, 0f, 0f);
			Vector3 y = new Vector3(0f, size.y * scale.y * 0.5f, 0f);
			Quaternion turn = t.rotation;
			if (turn.x != 0f || turn.y != 0f || turn.z != 0f)
			{
				x = turn * x;
				y = turn * y;
			}
			center = t.TransformPoint(offset);
			half = new Vector2(Mathf.Abs(x.x) + Mathf.Abs(y.x), Mathf.Abs(x.y) + Mathf.Abs(y.y));
			radius = 0f;
		}
	}
}
