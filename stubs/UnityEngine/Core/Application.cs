// Stand-in of UnityEngine.Application, Screen, Cursor and QualitySettings: values the host sets and the scripts read.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		private static string dataFolder;

		public static string persistentDataPath
		{
			get
			{
				if (dataFolder == null)
				{
					string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
					// Unity chooses this folder by platform, but this stub takes
					// PERSISTENT_DATA_PATH or, failing that, a folder under the user's home.
					string folder = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(home, ".local", "share", "game-scripts");
					Host.SetDataPath(folder);
				}
				return dataFolder;
			}
			internal set
			{
				dataFolder = value;
			}
		}

		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/');

		public static bool runInBackground { get; set; }

		public static bool isQuitting { get; internal set; }

		public static void Quit()
		{
			// In this stub Quit only raises isQuitting, unlike Unity, where it closes the running
			// player.
			isQuitting = true;
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;

		public static int height { get; private set; } = 1080;

		public static bool fullScreen { get; set; } = true;

		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}
}
