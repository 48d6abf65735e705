// Stand-in of UnityEngine.Transform and RectTransform: position, rotation and scale composed through the parents.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized]
		internal Transform parentTransform;

		[NonSerialized]
		internal readonly List<Transform> children = new List<Transform>();

		[NonSerialized]
		private Vector3 ownPosition;

		[NonSerialized]
		private Quaternion ownRotation = Quaternion.identity;

		[NonSerialized]
		private Vector3 ownScale = Vector3.one;

		public Vector3 localPosition
		{
			get { return ownPosition; }
			set { ownPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return ownRotation; }
			set { ownRotation = value; }
		}

		public Vector3 localScale
		{
			get { return ownScale; }
			set { ownScale = value; }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? ownPosition : parentTransform.TransformPoint(ownPosition); }
			set { ownPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? ownRotation : parentTransform.rotation * ownRotation; }
			set { ownRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale => parentTransform == null ? ownScale : Vector3.Scale(parentTransform.lossyScale, ownScale);

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 forward => rotation * Vector3.forward;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root => parentTransform == null ? this : parentTransform.root;

		public int childCount => children.Count;

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			if (parent == parentTransform)
			{
				return;
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			bool was = gameObject.activeInHierarchy;
			parentTransform?.children.Remove(this);
			parentTransform = parent;
			parent?.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
				ownScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			if (parent != null && parent.gameObject.isPrefab != gameObject.isPrefab)
			{
				World.SetPrefab(gameObject, parent.gameObject.isPrefab);
			}
			World.HierarchyChanged(gameObject, was);
		}

		private static float Divide(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 inParent = ownPosition + ownRotation * Vector3.Scale(ownScale, position);
			return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 inParent = parentTransform == null ? position : parentTransform.InverseTransformPoint(position);
			Vector3 p = Quaternion.Inverse(ownRotation) * (inParent - ownPosition);
			return new Vector3(Divide(p.x, ownScale.x), Divide(p.y, ownScale.y), Divide(p.z, ownScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z));
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion turn = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
			{
				ownRotation = ownRotation * turn;
			}
			else
			{
				rotation = turn * rotation;
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self)
			{
				ownRotation = ownRotation * turn;
			}
			else
			{
				rotation = turn * rotation;
			}
		}

		public void LookAt(Transform target)
		{
			// The rotation here is the shortest turn from forward to the target, so the up axis
			// may tilt. Unity's LookAt also keeps up pointed toward world up.
			rotation = Quaternion.FromToRotation(Vector3.forward, target.position - position);
		}

		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				current = current?.children.FirstOrDefault(c => c.name == part);
			}
			return current;
		}

		internal bool MatchesPath(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			Transform t = this;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.name != parts[i])
				{
					return false;
				}
				t = t.parentTransform;
			}
			return !path.StartsWith("/") || t == null;
		}

		private List<Transform> Siblings => parentTransform?.children;

		public void SetSiblingIndex(int index)
		{
			List<Transform> siblings = Siblings;
			// A root transform has no siblings list here, so its order stays unchanged. Unity
			// reorders root objects within the scene as well.
			if (siblings != null)
			{
				siblings.Remove(this);
				siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
			}
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// The rect comes from sizeDelta and pivot alone. Unity's also depends on the anchors and
		/// the parent's size, so the two agree only when the anchors meet at one point.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
	}

	public enum Space
	{
		World,
		Self
	}
}
