// Stand-in of Unity's LayerMask: a bit per layer; layer names come from the project's layer list (ProjectSettings/Layers.txt beside the program).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public struct LayerMask
	{
		[NonSerialized]
		private static Dictionary<string, int> layers;

		[SerializeField]
		private int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		// -1 for a name that is not in the list.
		public static int NameToLayer(string layerName)
		{
			if (layers == null)
			{
				layers = Load();
			}
			return layerName != null && layers.TryGetValue(layerName, out int layer) ? layer : -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string layerName in layerNames)
			{
				int layer = NameToLayer(layerName);
				if (layer != -1)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}

		// The collision matrix: layer pairs that neither block each other nor touch.
		[NonSerialized]
		private static HashSet<(int, int)> ignored;

		internal static bool Collide(int layerA, int layerB)
		{
			if (layers == null)
			{
				layers = Load();
			}
			return !ignored.Contains((layerA, layerB)) && !ignored.Contains((layerB, layerA));
		}

		// Each line: the layer's number, a space, its name; or "ignore", and two layers that do not collide.
		private static Dictionary<string, int> Load()
		{
			Dictionary<string, int> names = new Dictionary<string, int>();
			ignored = new HashSet<(int, int)>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt")))
			{
				string text = line.Trim();
				int space = text.IndexOf(' ');
				if (text.StartsWith("ignore "))
				{
					string[] pair = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					ignored.Add((int.Parse(pair[1]), int.Parse(pair[2])));
				}
				else if (space > 0)
				{
					names[text.Substring(space + 1).Trim()] = int.Parse(text.Substring(0, space));
				}
			}
			return names;
		}
	}
}
