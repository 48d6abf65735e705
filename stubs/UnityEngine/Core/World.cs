// Stand-in of the engine's player loop: the live objects, their messages, Instantiate's copy, destruction and
// scene loading. The host drives it through UnityEngine.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class World
	{
		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string methodName;
			internal float due;
			internal float repeatRate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		private static readonly List<(Object target, float time)> toDestroy = new List<(Object, float)>();
		internal static int building;

		internal static IEnumerable<Object> FindLive(Type type)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					yield return go;
				}
				foreach (Component c in go.components.ToArray())
				{
					if (type.IsInstanceOfType(c))
					{
						yield return c;
					}
				}
			}
		}

		private static IEnumerable<GameObject> Subtree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToArray())
			{
				foreach (GameObject go in Subtree(child.gameObject))
				{
					yield return go;
				}
			}
		}

		internal static void SetPrefab(GameObject root, bool prefab)
		{
			foreach (GameObject go in Subtree(root))
			{
				go.isPrefab = prefab;
				if (prefab)
				{
					objects.Remove(go);
				}
				else if (!objects.Contains(go))
				{
					objects.Add(go);
				}
			}
		}

		// Awake and OnEnable for what has become active, OnDisable for what has become inactive.
		internal static void HierarchyChanged(GameObject root, bool wasActive)
		{
			bool isActive = root.activeInHierarchy;
			if (isActive && !wasActive)
			{
				Activate(root);
			}
			else if (!isActive && wasActive)
			{
				foreach (GameObject go in Subtree(root))
				{
					foreach (Component c in go.components.ToArray())
					{
						if (c is MonoBehaviour mb)
						{
							Disable(mb);
							Coroutines.Stop(co => co.owner == mb);
						}
					}
				}
			}
		}

		internal static void Activate(GameObject root)
		{
			if (building > 0 || root.isPrefab)
			{
				return;
			}
			// The objects under root as they are now: one that an Awake moves out of root is woken all the same.
			foreach (GameObject go in Subtree(root).ToList())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy)
					{
						Wake(mb);
					}
				}
			}
		}

		private static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Send(mb, "Awake");
			}
			if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.enableSent = true;
				Messages.Send(mb, "OnEnable");
			}
		}

		private static void Disable(MonoBehaviour mb)
		{
			if (mb.enableSent)
			{
				mb.enableSent = false;
				Messages.Send(mb, "OnDisable");
			}
		}

		internal static void ComponentAdded(Component component)
		{
			if (component is MonoBehaviour mb && building == 0 && component.gameObject.activeInHierarchy)
			{
				Wake(mb);
			}
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			if (behaviour is MonoBehaviour mb && building == 0 && mb.gameObject.activeInHierarchy)
			{
				if (mb.enabled)
				{
					Wake(mb);
				}
				else
				{
					Disable(mb);
				}
			}
		}

		internal static void ScheduleDestroy(Object target, float delay)
		{
			toDestroy.Add((target, Time.time + delay));
		}

		internal static void DestroyDue()
		{
			foreach (var entry in toDestroy.ToArray())
			{
				if (entry.time <= Time.time)
				{
					toDestroy.Remove(entry);
					DestroyNow(entry.target);
				}
			}
		}

		internal static void DestroyNow(Object target)
		{
			if (target.destroyed)
			{
				return;
			}
			if (target is GameObject go)
			{
				foreach (GameObject g in Subtree(go).Reverse().ToArray())
				{
					foreach (Component c in g.components.ToArray())
					{
						DestroyComponent(c);
					}
					g.destroyed = true;
					objects.Remove(g);
				}
				go.transform.parentTransform?.children.Remove(go.transform);
				go.transform.parentTransform = null;
			}
			else if (target is Transform t)
			{
				// Destroying a Transform takes down its whole GameObject in this stub, unlike
				// Unity, which refuses to destroy a Transform and logs an error instead.
				DestroyNow(t.gameObject);
			}
			else if (target is Component c)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else
			{
				target.destroyed = true;
			}
		}

		private static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				Disable(mb);
				if (mb.awoken)
				{
					Messages.Send(mb, "OnDestroy");
				}
				Coroutines.Stop(co => co.owner == mb);
				invokes.RemoveAll(i => i.owner == mb);
			}
			c.destroyed = true;
		}

		// Everything that is not kept across scenes goes; with all, the kept ones too.
		internal static void Clear(bool all)
		{
			foreach (GameObject go in objects.Where(o => o.transform.parentTransform == null).ToArray())
			{
				if (all || !go.keptOnLoad)
				{
					DestroyNow(go);
				}
			}
			if (all)
			{
				toDestroy.Clear();
				invokes.Clear();
				Coroutines.running.Clear();
			}
		}

		// The woken scripts on active objects; each is checked again when its turn comes, as an earlier one may have
		// switched it off.
		private static IEnumerable<MonoBehaviour> Running()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour mb && mb.awoken)
					{
						yield return mb;
					}
				}
			}
		}

		internal static void SendStarts()
		{
			foreach (MonoBehaviour mb in Running().ToArray())
			{
				if (!mb.started && mb.isActiveAndEnabled)
				{
					mb.started = true;
					Messages.Send(mb, "Start");
				}
			}
		}

		internal static void SendToRunning(string message)
		{
			foreach (MonoBehaviour mb in Running().ToArray())
			{
				if (mb.started && mb.isActiveAndEnabled)
				{
					Messages.Send(mb, message);
				}
			}
		}

		internal static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.due > Time.time || !invokes.Contains(i))
				{
					continue;
				}
				if (i.repeatRate < 0f)
				{
					invokes.Remove(i);
				}
				else
				{
					i.due += Mathf.Max(i.repeatRate, 0.0001f);
				}
				if (i.owner && !Messages.Send(i.owner, i.methodName))
				{
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.methodName + " couldn't be called.");
				}
			}
		}

		// Instantiate: the hierarchy is copied, references inside it point at the copies, others stay.
		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			if (!(original is GameObject) && !(original is Component))
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			building++;
			GameObject root;
			try
			{
				root = CopyTree(source, map);
				root.name = source.name + "(Clone)";
				foreach (var pair in map.ToArray())
				{
					if (pair.Key is Component)
					{
						CopyFields(pair.Key, pair.Value, map);
					}
				}
				// Without a parent, or in world space, the copy starts where the original stands in the world.
				if (parent == null || worldPositionStays)
				{
					root.transform.localPosition = source.transform.position;
					root.transform.localRotation = source.transform.rotation;
				}
				root.transform.SetParent(parent, worldPositionStays);
				if (position.HasValue)
				{
					root.transform.position = position.Value;
					root.transform.rotation = rotation.Value;
				}
			}
			finally
			{
				building--;
			}
			if (parent == null || !parent.gameObject.isPrefab)
			{
				Activate(root);
			}
			return map[original];
		}

		private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false, source.transform.GetType());
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component added = (Component)Activator.CreateInstance(c.GetType(), true);
				added.Attach(copy);
				copy.components.Add(added);
				if (c is Behaviour b)
				{
					((Behaviour)added).enabled = b.enabled;
				}
				map[c] = added;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.parentTransform = copy.transform;
				copy.transform.children.Add(childCopy.transform);
			}
			return copy;
		}

		private static readonly Assembly engine = typeof(World).Assembly;

		private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (Serialized(f, t))
					{
						f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
					}
				}
			}
		}

		private static bool Serialized(FieldInfo f, Type declaring)
		{
			// Auto-property backing fields of script types are never copied in this stub, even
			// when marked with [field: SerializeField], unlike Unity, which serializes and copies
			// such fields.
			if (f.IsNotSerialized || f.IsInitOnly || f.IsDefined(typeof(CompilerGeneratedAttribute)) && declaring.Assembly != engine)
			{
				return false;
			}
			return declaring.Assembly == engine || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && SerializableType(f.FieldType);
		}

		// What Unity's serializer keeps of a script's field: plain values, engine objects and values, serializable
		// classes and structs, and arrays and lists of those.
		private static bool SerializableType(Type type)
		{
			if (type.IsArray)
			{
				return SerializableType(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return SerializableType(type.GetGenericArguments()[0]);
			}
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.Assembly == engine || type.IsSerializable && !type.IsGenericType && type.Namespace != "System";
		}

		// Unity's serializer never leaves a serialized string, array, list or serializable class null.
		internal static void InitSerialized(object target, int depth = 0)
		{
			for (Type t = target.GetType(); t != null && t.Assembly != engine && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f, t) || f.GetValue(target) != null)
					{
						continue;
					}
					Type type = f.FieldType;
					if (type == typeof(string))
					{
						f.SetValue(target, "");
					}
					else if (type.IsArray)
					{
						f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
					}
					else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
					{
						f.SetValue(target, Activator.CreateInstance(type));
					}
					else if (depth < 6 && type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && type.Assembly != engine && type.GetConstructor(Type.EmptyTypes) != null)
					{
						object value = Activator.CreateInstance(type);
						InitSerialized(value, depth + 1);
						f.SetValue(target, value);
					}
				}
			}
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			switch (value)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out Object copy) ? copy : o;
				case string _:
					return value;
				case Array array:
					Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
					for (int i = 0; i < array.Length; i++)
					{
						newArray.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
					}
					return newArray;
				case IList list when value.GetType().IsGenericType:
					IList newList = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list)
					{
						newList.Add(CopyValue(item, map, depth + 1));
					}
					return newList;
				// A dictionary is copied entry for entry in this stub, unlike Unity, whose
				// serializer does not keep dictionaries, so Unity's Instantiate does not carry the
				// entries over to the copy.
				case IDictionary dictionary:
					return Activator.CreateInstance(value.GetType(), dictionary);
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || depth > 8 || !type.IsSerializable || type.Assembly == engine || type.Namespace == "System")
			{
				return value;
			}
			object clone = RuntimeHelpers.GetUninitializedObject(type);
			// Every instance field of a nested serializable object is copied in this stub, private
			// and NonSerialized ones included, unlike Unity, whose Instantiate carries over only
			// the fields its serializer keeps.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				f.SetValue(clone, CopyValue(f.GetValue(value), map, depth + 1));
			}
			return clone;
		}
	}
}
