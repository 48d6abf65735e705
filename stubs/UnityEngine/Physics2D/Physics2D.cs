// Stand-in of Unity's Physics2D queries: rays, lines, box and circle casts and area overlaps against the colliders in the world.
// Triggers are hit too, a query that starts inside a collider hits it at distance 0, and hits come nearest first.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		// Every layer but Ignore Raycast (2).
		private const int DefaultRaycastLayers = ~(1 << 2);

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return First(PhysicsEngine2D.Cast(origin, Vector2.zero, 0f, direction, distance, layerMask));
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return PhysicsEngine2D.Cast(origin, Vector2.zero, 0f, direction, distance, layerMask).ToArray();
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
		{
			return First(PhysicsEngine2D.Cast(start, Vector2.zero, 0f, end - start, (end - start).magnitude, layerMask));
		}

		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
		{
			return PhysicsEngine2D.Cast(start, Vector2.zero, 0f, end - start, (end - start).magnitude, layerMask).ToArray();
		}

		// The box is not turned: angle is taken as 0.
		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return First(PhysicsEngine2D.Cast(origin, Abs(size) * 0.5f, 0f, direction, distance, layerMask));
		}

		public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return PhysicsEngine2D.Cast(origin, Abs(size) * 0.5f, 0f, direction, distance, layerMask).ToArray();
		}

		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return First(PhysicsEngine2D.Cast(origin, Vector2.zero, Mathf.Abs(radius), direction, distance, layerMask));
		}

		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return PhysicsEngine2D.Cast(origin, Vector2.zero, Mathf.Abs(radius), direction, distance, layerMask).ToArray();
		}

		// The colliders that overlap (or touch) the box with corners pointA and pointB.
		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit2D> hits = PhysicsEngine2D.Cast((pointA + pointB) * 0.5f, Abs(pointB - pointA) * 0.5f, 0f, Vector2.zero, 0f, layerMask);
			Collider2D[] found = new Collider2D[hits.Count];
			for (int i = 0; i < hits.Count; i++)
			{
				found[i] = hits[i].collider;
			}
			return found;
		}

		private static RaycastHit2D First(List<RaycastHit2D> hits)
		{
			return hits.Count > 0 ? hits[0] : default(RaycastHit2D);
		}

		private static Vector2 Abs(Vector2 v)
		{
			return new Vector2(Mathf.Abs(v.x), Mathf.Abs(v.y));
		}
	}
}
