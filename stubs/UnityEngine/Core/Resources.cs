// Stand-in of UnityEngine.Resources, TextAsset and ScriptableObject: data files found in Resources/ beside the program.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly string[] extensions = { ".txt", ".xml", ".json", ".csv", ".bytes" };

		/// <summary>
		/// Only files with these five text extensions load, and always as a TextAsset. Unity also
		/// loads prefabs, textures and other asset types.
		/// </summary>
		public static Object Load(string path)
		{
			foreach (string extension in extensions)
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
				if (File.Exists(file))
				{
					return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				}
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; }

		public TextAsset(byte[] bytes)
		{
			this.bytes = bytes;
		}

		public string text => Encoding.UTF8.GetString(bytes);
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject created = (ScriptableObject)Activator.CreateInstance(type, true);
			World.InitSerialized(created);
			created.name = type.Name;
			return created;
		}
	}
}
