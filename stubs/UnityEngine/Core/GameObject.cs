// Stand-in of UnityEngine.GameObject: active state, tag, layer and the components it holds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized]
		internal readonly List<Component> components = new List<Component>();

		[NonSerialized]
		internal bool isPrefab;

		[NonSerialized]
		internal bool keptOnLoad;

		[NonSerialized]
		internal bool active = true;

		[NonSerialized]
		private Transform ownTransform;

		public int layer;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false, null)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false, components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : null)
		{
			foreach (Type type in components.Where(t => t != typeof(RectTransform)))
			{
				AddComponent(type);
			}
		}

		internal GameObject(string name, bool prefab, Type transformType)
		{
			this.name = name;
			isPrefab = prefab;
			ownTransform = (Transform)Activator.CreateInstance(transformType ?? typeof(Transform), true);
			ownTransform.Attach(this);
			components.Add(ownTransform);
			if (!prefab)
			{
				World.objects.Add(this);
			}
		}

		public Transform transform => ownTransform;

		public GameObject gameObject => this;

		public bool activeSelf => active;

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || isPrefab)
				{
					return false;
				}
				for (Transform t = ownTransform; t != null; t = t.parentTransform)
				{
					if (!t.gameObject.active)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			active = value;
			World.HierarchyChanged(this, was);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			RequireComponent needs = (RequireComponent)Attribute.GetCustomAttribute(componentType, typeof(RequireComponent));
			// Only a RequireComponent that names RectTransform as its first type has an effect
			// here. Unity adds every component a RequireComponent names, but this stub never adds
			// other required types.
			if ((componentType == typeof(RectTransform) || needs?.m_Type0 == typeof(RectTransform)) && !(ownTransform is RectTransform))
			{
				UseRectTransform();
				if (componentType == typeof(RectTransform))
				{
					return ownTransform;
				}
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			World.InitSerialized(component);
			component.Attach(this);
			components.Add(component);
			World.ComponentAdded(component);
			return component;
		}

		// A UI part needs a RectTransform: it takes the place of the plain Transform, keeping its place and children.
		private void UseRectTransform()
		{
			Transform old = ownTransform;
			RectTransform rect = new RectTransform();
			rect.Attach(this);
			rect.localPosition = old.localPosition;
			rect.localRotation = old.localRotation;
			rect.localScale = old.localScale;
			rect.parentTransform = old.parentTransform;
			old.parentTransform?.children.Insert(old.parentTransform.children.IndexOf(old), rect);
			old.parentTransform?.children.Remove(old);
			foreach (Transform child in old.children)
			{
				child.parentTransform = rect;
				rect.children.Add(child);
			}
			components[components.IndexOf(old)] = rect;
			ownTransform = rect;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(ownTransform, includeInactive, found);
			return found.ToArray();
		}

		private static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy && !t.gameObject.isPrefab)
			{
				return;
			}
			found.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform child in t.children.ToArray())
			{
				Collect(child, includeInactive, found);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = ownTransform; t != null; t = t.parentTransform)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		/// <summary>
		/// includeInactive is ignored, so components on inactive parents are always returned. Unity
		/// leaves them out unless includeInactive is true.
		/// </summary>
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			for (Transform t = ownTransform; t != null; t = t.parentTransform)
			{
				found.AddRange(t.gameObject.components.OfType<T>());
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
			{
				received |= Messages.Send(behaviour, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public static GameObject Find(string name)
		{
			return World.objects.FirstOrDefault(o => !o.destroyed && o.activeInHierarchy && o.transform.MatchesPath(name));
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return World.objects.Where(o => !o.destroyed && o.activeInHierarchy && o.tag == tag).ToArray();
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
