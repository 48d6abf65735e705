// Stand-in of UnityEngine.Material and Shader: a named set of shader values, kept by property name; a shader is a name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private readonly Dictionary<string, Color[]> colorArrays = new Dictionary<string, Color[]>();

		public Material(Shader shader)
		{
			name = shader.name;
		}

		public Material(Material source)
		{
			name = source.name;
			foreach (KeyValuePair<string, Color[]> pair in source.colorArrays)
			{
				colorArrays[pair.Key] = (Color[])pair.Value.Clone();
			}
		}

		public void SetColorArray(string name, Color[] values)
		{
			colorArrays[name] = (Color[])values.Clone();
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}
}
