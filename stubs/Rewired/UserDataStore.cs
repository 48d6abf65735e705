// Stand-in of Rewired's user data store: Save writes player 0's keyboard map and joystick map to
// ControllerMaps.txt in the persistent data folder, in the input configuration's line form; ReInput reads it back
// at start.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Rewired
{
	public class UserDataStore
	{
		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "ControllerMaps.txt"); }
		}

		public void Save()
		{
			Player player = ReInput.players.GetPlayer(0);
			ControllerMap keyboardMap = player.controllers.maps.GetFirstMapInCategory(ControllerType.Keyboard, ReInput.controllers.Keyboard.id, 0);
			// With no joystick plugged in, the joystick map saved or loaded before is kept.
			if (player.controllers.joystickCount > 0)
			{
				ReInput.joystickEntries = ReInput.config.Entries(player.controllers.maps.GetFirstMapInCategory(ControllerType.Joystick, player.controllers.Joysticks[0].id, 0));
			}
			List<string> lines = new List<string> { "# Controller maps saved by the game: kind, action, side, key or element." };
			lines.AddRange(ReInput.config.Entries(keyboardMap).Select(e => string.Join(", ", e)));
			lines.AddRange(ReInput.joystickEntries.Select(e => string.Join(", ", e)));
			File.WriteAllLines(FilePath, lines);
		}

		internal void Load()
		{
			if (!File.Exists(FilePath))
			{
				return;
			}
			List<string[]> lines = InputConfiguration.ReadLines(FilePath);
			ReInput.joystickEntries = lines.FindAll(l => l[0] == "joystick");
			Player player = ReInput.players.GetPlayer(0);
			ReInput.config.Fill(player.controllers.maps.GetFirstMapInCategory(ControllerType.Keyboard, ReInput.controllers.Keyboard.id, 0), lines.FindAll(l => l[0] == "keyboard"));
		}
	}
}
