// Stand-in of the Steam client API's SteamUserStats: achievements set are kept until StoreStats writes them, one id a
// line, to achievements.txt in the persistent data folder, merged with the ids the file already holds.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Steamworks
{
	public static class SteamUserStats
	{
		private static readonly List<string> unlocked = new List<string>();

		public static bool SetAchievement(string pchName)
		{
			if (!unlocked.Contains(pchName))
			{
				unlocked.Add(pchName);
			}
			return true;
		}

		public static bool StoreStats()
		{
			string path = Path.Combine(Application.persistentDataPath, "achievements.txt");
			List<string> ids = File.Exists(path) ? File.ReadAllLines(path).Where(line => line.Length > 0).ToList() : new List<string>();
			ids.AddRange(unlocked.Where(id => !ids.Contains(id)));
			File.WriteAllLines(path, ids);
			unlocked.Clear();
			return true;
		}
	}
}
