// Stand-in of Unity's 2D physics world: the shape tests behind the queries, and the fixed step that moves bodies and sends
// the trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class PhysicsEngine2D
	{
		internal static Vector2 gravity = new Vector2(0f, -9.81f);

		// Shapes closer than this touch.
		private const float Skin = 0.0001f;

		// Two colliders that touch, one of them a trigger; a before b by instance id.
		private struct Pair : IEquatable<Pair>
		{
			internal Collider2D a;
			internal Collider2D b;

			public bool Equals(Pair other)
			{
				return ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b);
			}

			public override int GetHashCode()
			{
				return RuntimeHelpers.GetHashCode(a) * 31 + RuntimeHelpers.GetHashCode(b);
			}
		}

		[NonSerialized]
		private static HashSet<Pair> triggerPairs = new HashSet<Pair>();

		internal static void FixedStep(float dt)
		{
			List<Collider2D> colliders = Colliders();
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				if (body.simulated && body.bodyType != RigidbodyType2D.Static)
				{
					Move(body, dt, colliders);
				}
			}
			SendTriggerMessages(colliders);
		}

		// The colliders queries and bodies meet: enabled, active, not on a body out of the simulation.
		internal static List<Collider2D> Colliders()
		{
			return Object.FindObjectsOfType<Collider2D>().Where(c => c.inWorld).ToList();
		}

		// Dynamic bodies fall with gravity and are pushed out of the solid colliders of other bodies and objects;
		// kinematic ones go where their velocity takes them.
		private static void Move(Rigidbody2D body, float dt, List<Collider2D> colliders)
		{
			bool dynamic = body.bodyType == RigidbodyType2D.Dynamic;
			bool freezeX = (body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0;
			bool freezeY = (body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0;
			Vector2 v = body.velocity;
			if (dynamic)
			{
				v += gravity * body.gravityScale * dt;
			}
			if (freezeX)
			{
				v.x = 0f;
			}
			if (freezeY)
			{
				v.y = 0f;
			}
			if (v != Vector2.zero)
			{
				Shift(body.transform, v * dt);
			}
			if (dynamic)
			{
				PushOut(body, ref v, freezeX, freezeY, colliders);
			}
			body.velocity = v;
		}

		private static void PushOut(Rigidbody2D body, ref Vector2 v, bool freezeX, bool freezeY, List<Collider2D> colliders)
		{
			List<Collider2D> own = colliders.Where(c => !c.isTrigger && c.body == body).ToList();
			List<Collider2D> others = colliders.Where(c => !c.isTrigger && c.body != body).ToList();
			for (int pass = 0; pass < 4; pass++)
			{
				bool pushed = false;
				foreach (Collider2D a in own)
				{
					foreach (Collider2D b in others)
					{
						if (!LayerMask.Collide(a.gameObject.layer, b.gameObject.layer))
						{
							continue;
						}
						a.GetShape(out Vector2 ca, out Vector2 ha, out float ra);
						b.GetShape(out Vector2 cb, out Vector2 hb, out float rb);
						float overlapX = ha.x + ra + hb.x + rb - Mathf.Abs(ca.x - cb.x);
						float overlapY = ha.y + ra + hb.y + rb - Mathf.Abs(ca.y - cb.y);
						if (overlapX <= 0f || overlapY <= 0f || freezeX && freezeY)
						{
							continue;
						}
						if ((overlapX < overlapY || freezeY) && !freezeX)
						{
							float side = ca.x < cb.x ? -1f : 1f;
							Shift(body.transform, new Vector2(side * overlapX, 0f));
							if (v.x * side < 0f)
							{
								v.x = 0f;
							}
						}
						else
						{
							float side = ca.y < cb.y ? -1f : 1f;
							Shift(body.transform, new Vector2(0f, side * overlapY));
							if (v.y * side < 0f)
							{
								v.y = 0f;
							}
						}
						pushed = true;
					}
				}
				if (!pushed)
				{
					break;
				}
			}
		}

		private static void Shift(Transform transform, Vector2 delta)
		{
			Vector3 p = transform.position;
			transform.position = new Vector3(p.x + delta.x, p.y + delta.y, p.z);
		}

		// Enter, Stay and Exit to both sides of every touching pair with a trigger in it and a moving body on one side.
		private static void SendTriggerMessages(List<Collider2D> colliders)
		{
			HashSet<Pair> now = new HashSet<Pair>();
			foreach (Collider2D a in colliders)
			{
				Rigidbody2D bodyA = a.body;
				if (bodyA == null || bodyA.bodyType == RigidbodyType2D.Static || !a.inWorld)
				{
					continue;
				}
				foreach (Collider2D b in colliders)
				{
					if (ReferenceEquals(a, b) || !a.isTrigger && !b.isTrigger || !b.inWorld || b.body == bodyA || !LayerMask.Collide(a.gameObject.layer, b.gameObject.layer) || !Overlap(a, b))
					{
						continue;
					}
					bool aFirst = a.GetInstanceID() < b.GetInstanceID();
					now.Add(new Pair { a = aFirst ? a : b, b = aFirst ? b : a });
				}
			}
			HashSet<Pair> before = triggerPairs;
			triggerPairs = now;
			foreach (Pair p in before)
			{
				if (!now.Contains(p))
				{
					Notify(p, "OnTriggerExit2D");
				}
			}
			foreach (Pair p in now)
			{
				// A collider that an earlier message of this step disabled or hid gets no more.
				if (p.a.inWorld && p.b.inWorld)
				{
					Notify(p, before.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
				}
			}
		}

		private static void Notify(Pair p, string message)
		{
			Notify(p.a, p.b, message);
			Notify(p.b, p.a, message);
		}

		// To the collider's object, and to its body's object when that is another one.
		private static void Notify(Collider2D self, Collider2D other, string message)
		{
			if (self == null)
			{
				return;
			}
			GameObject target = self.gameObject;
			target.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D body = self.body;
			if (body != null && body.gameObject != target)
			{
				body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			}
		}

		// Touching or overlapping.
		internal static bool Overlap(Collider2D a, Collider2D b)
		{
			a.GetShape(out Vector2 ca, out Vector2 ha, out float ra);
			b.GetShape(out Vector2 cb, out Vector2 hb, out float rb);
			return Inside(cb, ca, ha + hb, ra + rb);
		}

		// A box of half size castHalf grown by castRadius (a point, a box or a circle) swept from origin along direction
		// for distance (negative goes backwards); with no direction or distance it is an overlap test at origin.
		internal static List<RaycastHit2D> Cast(Vector2 origin, Vector2 castHalf, float castRadius, Vector2 direction, float distance, int layerMask)
		{
			Vector2 dir = direction.normalized;
			float maxT = dir == Vector2.zero || float.IsNaN(distance) ? 0f : distance;
			if (maxT < 0f)
			{
				dir = -dir;
				maxT = -maxT;
			}
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.inWorld)
				{
					continue;
				}
				c.GetShape(out Vector2 center, out Vector2 half, out float radius);
				float t = Sweep(origin, dir, maxT, center, half + castHalf, radius + castRadius);
				if (t < 0f)
				{
					continue;
				}
				Vector2 at = origin + dir * t;
				Vector2 normal = t == 0f ? -dir : Normal(at, center, half + castHalf, radius + castRadius);
				hits.Add(new RaycastHit2D(c, ClosestPoint(at, center, half, radius), normal, t));
			}
			return hits.OrderBy(h => h.distance).ToList();
		}

		// Where a point moving from o along unit d first meets the rounded box (center c, half size h, grown by r):
		// 0 when it starts inside, -1 when it does not meet it within maxT.
		private static float Sweep(Vector2 o, Vector2 d, float maxT, Vector2 c, Vector2 h, float r)
		{
			if (Inside(o, c, h, r))
			{
				return 0f;
			}
			if (maxT <= 0f)
			{
				return -1f;
			}
			float best = SlabEntry(o, d, c, new Vector2(h.x + r, h.y));
			if (r > 0f)
			{
				best = Mathf.Min(best, SlabEntry(o, d, c, new Vector2(h.x, h.y + r)));
				for (int i = 0; i < 4; i++)
				{
					Vector2 corner = c + new Vector2(i % 2 == 0 ? -h.x : h.x, i < 2 ? -h.y : h.y);
					best = Mathf.Min(best, CircleEntry(o, d, corner, r));
				}
			}
			return best <= maxT ? best : -1f;
		}

		private static float SlabEntry(Vector2 o, Vector2 d, Vector2 c, Vector2 h)
		{
			float tMin = 0f;
			float tMax = float.PositiveInfinity;
			for (int axis = 0; axis < 2; axis++)
			{
				float from = o[axis] - c[axis];
				if (Mathf.Abs(d[axis]) < 1e-9f)
				{
					if (Mathf.Abs(from) > h[axis])
					{
						return float.PositiveInfinity;
					}
					continue;
				}
				float t1 = (-h[axis] - from) / d[axis];
				float t2 = (h[axis] - from) / d[axis];
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
				tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
				if (tMin > tMax)
				{
					return float.PositiveInfinity;
				}
			}
			return tMin;
		}

		private static float CircleEntry(Vector2 o, Vector2 d, Vector2 k, float r)
		{
			Vector2 m = o - k;
			float b = Vector2.Dot(m, d);
			float c = Vector2.Dot(m, m) - r * r;
			float disc = b * b - c;
			if (c > 0f && b > 0f || disc < 0f)
			{
				return float.PositiveInfinity;
			}
			return Mathf.Max(0f, -b - Mathf.Sqrt(disc));
		}

		private static bool Inside(Vector2 p, Vector2 c, Vector2 h, float r)
		{
			Vector2 delta = p - Clamp(p, c, h);
			return delta.magnitude <= r + Skin;
		}

		private static Vector2 Clamp(Vector2 p, Vector2 c, Vector2 h)
		{
			return new Vector2(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y));
		}

		// The outward normal of the rounded box at a point on its edge.
		private static Vector2 Normal(Vector2 p, Vector2 c, Vector2 h, float r)
		{
			Vector2 delta = p - Clamp(p, c, h);
			if (delta.sqrMagnitude > 1e-12f)
			{
				return delta.normalized;
			}
			Vector2 from = p - c;
			if (Mathf.Abs(from.x) - h.x >= Mathf.Abs(from.y) - h.y)
			{
				return new Vector2(from.x < 0f ? -1f : 1f, 0f);
			}
			return new Vector2(0f, from.y < 0f ? -1f : 1f);
		}

		// The point of the collider's shape nearest to p (p itself when inside).
		private static Vector2 ClosestPoint(Vector2 p, Vector2 c, Vector2 h, float r)
		{
			Vector2 q = Clamp(p, c, h);
			Vector2 delta = p - q;
			return delta.magnitude <= r ? p : q + delta.normalized * r;
		}
	}
}
