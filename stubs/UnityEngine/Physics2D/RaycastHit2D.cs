// Stand-in of Unity's RaycastHit2D: what a query hit; true when it hit something.
namespace UnityEngine
{
	public struct RaycastHit2D
	{
		private Collider2D m_Collider;
		private Vector2 m_Point;
		private Vector2 m_Normal;
		private float m_Distance;

		internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
		{
			m_Collider = collider;
			m_Point = point;
			m_Normal = normal;
			m_Distance = distance;
		}

		public Collider2D collider => m_Collider;

		public Vector2 point => m_Point;

		public Vector2 normal => m_Normal;

		// How far the query went along its direction before it met the collider (0 when it started inside).
		public float distance => m_Distance;

		// The transform of the hit collider's body, or of the collider when it has none.
		public Transform transform
		{
			get
			{
				if (m_Collider == null)
				{
					return null;
				}
				Rigidbody2D body = m_Collider.body;
				return body != null ? body.transform : m_Collider.transform;
			}
		}

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}
}
