// Stand-in of Unity's Collider2D: the base of the 2D shapes; a box or circle in world space that queries and bodies meet.
using System;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;

		public Vector2 offset;

		// The body this collider moves with: a Rigidbody2D on its object or the nearest parent.
		internal Rigidbody2D body => gameObject.GetComponentInParent<Rigidbody2D>();

		// Enabled, on an object active in the hierarchy, and not on a body taken out of the simulation.
		internal bool inWorld
		{
			get
			{
				if (!isActiveAndEnabled)
				{
					return false;
				}
				Rigidbody2D b = body;
				return b == null || b.simulated;
			}
		}

		// The shape in world space: a box of half size `half` around `center`, grown by `radius` on every side.
		internal abstract void GetShape(out Vector2 center, out Vector2 half, out float radius);

		public Bounds bounds
		{
			get
			{
				GetShape(out Vector2 center, out Vector2 half, out float radius);
				Vector2 size = (half + Vector2.one * radius) * 2f;
				return new Bounds(new Vector3(center.x, center.y, transform.position.z), new Vector3(size.x, size.y, 0f));
			}
		}

		public bool IsTouching(Collider2D collider)
		{
			return collider != null && collider != this && inWorld && collider.inWorld && PhysicsEngine2D.Overlap(this, collider);
		}
	}
}
