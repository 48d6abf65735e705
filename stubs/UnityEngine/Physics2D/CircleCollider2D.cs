// Stand-in of Unity's CircleCollider2D: a circle of `radius` around `offset`, scaled by the larger of the transform's x and y scale.
namespace UnityEngine
{
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override void GetShape(out Vector2 center, out Vector2 half, out float radius)
		{
			Vector3 scale = transform.lossyScale;
			center = transform.TransformPoint(offset);
			half = Vector2.zero;
			radius = this.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
		}
	}
}
