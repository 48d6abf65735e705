// Stand-in of Unity's Rigidbody2D: a body the fixed step moves by its velocity (dynamic ones with gravity, stopped by solid colliders).
using System;

namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		private RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;

		public float gravityScale = 1f;

		public RigidbodyConstraints2D constraints;

		public bool simulated = true;

		[NonSerialized]
		private Vector2 m_Velocity;

		[NonSerialized]
		public float angularVelocity;

		public Vector2 velocity
		{
			get { return m_Velocity; }
			set
			{
				if (m_BodyType != RigidbodyType2D.Static)
				{
					m_Velocity = value;
				}
			}
		}

		public RigidbodyType2D bodyType
		{
			get { return m_BodyType; }
			set
			{
				m_BodyType = value;
				if (value == RigidbodyType2D.Static)
				{
					m_Velocity = Vector2.zero;
					angularVelocity = 0f;
				}
			}
		}

		public bool isKinematic
		{
			get { return m_BodyType == RigidbodyType2D.Kinematic; }
			set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}
	}

	public enum RigidbodyType2D
	{
		Dynamic = 0,
		Kinematic = 1,
		Static = 2
	}

	[Flags]
	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		FreezeRotation = 4,
		FreezePosition = 3,
		FreezeAll = 7
	}
}
