// Stand-in of UnityEngine.SceneManagement: scenes are what the host builds for them; a scene it does not build loads empty.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }

		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		internal static readonly List<string> names = new List<string>();
		internal static Scene active = new Scene { name = "", buildIndex = -1 };
		internal static AsyncOperation pending;

		public static Scene GetActiveScene()
		{
			return active;
		}

		internal static int IndexOf(string sceneName)
		{
			if (!names.Contains(sceneName))
			{
				names.Add(sceneName);
			}
			return names.IndexOf(sceneName);
		}

		/// <summary>
		/// Any name is accepted here and loads as an empty scene. Unity logs an error and loads
		/// nothing for a scene missing from the build settings.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			pending = new AsyncOperation(sceneName) { allowSceneActivation = true, progress = 0.9f };
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			LoadScene(names[sceneBuildIndex]);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			pending = new AsyncOperation(sceneName);
			return pending;
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			return LoadSceneAsync(names[sceneBuildIndex]);
		}
	}
}

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal readonly string sceneName;

		internal AsyncOperation(string sceneName)
		{
			this.sceneName = sceneName;
		}

		public bool allowSceneActivation { get; set; } = true;

		public float progress { get; internal set; }

		public bool isDone { get; internal set; }

		public int priority { get; set; }
	}
}
