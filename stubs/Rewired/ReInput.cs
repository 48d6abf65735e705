// Stand-in of Rewired's ReInput: the players (one, id 0, who owns the keyboard and every joystick), the actions of
// the input configuration, the controllers and the user data store. At the first use, and at Reset, it reads
// ProjectSettings/RewiredInput.txt beside the program and, when present, the maps the user data store saved.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Rewired
{
	public static class ReInput
	{
		internal static InputConfiguration config;
		// The joystick map a newly attached joystick gets: the saved one, or the configuration's default.
		internal static List<string[]> joystickEntries;

		public static PlayerHelper players { get; private set; }
		public static MappingHelper mapping { get; private set; }
		public static ControllerHelper controllers { get; private set; }
		public static UserDataStore userDataStore { get; private set; }

		static ReInput()
		{
			Reset();
		}

		// Host: a fresh start, as after a restart of the program: no joystick, maps from the saved file or defaults.
		public static void Reset()
		{
			config = InputConfiguration.Load(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "RewiredInput.txt"));
			players = new PlayerHelper();
			mapping = new MappingHelper();
			controllers = new ControllerHelper();
			userDataStore = new UserDataStore();
			joystickEntries = config.joystickMap;
			Player player = players.GetPlayer(0);
			player.controllers.maps.AddEmptyMap(ControllerType.Keyboard, controllers.Keyboard.id, 0, 0);
			config.Fill(player.controllers.maps.GetMap(ControllerType.Keyboard, controllers.Keyboard.id, 0, 0), config.keyboardMap);
			userDataStore.Load();
		}

		internal static void LoadDefaultMaps(Player.ControllerHelper.MapHelper maps, ControllerType controllerType)
		{
			if (controllerType == ControllerType.Joystick)
			{
				joystickEntries = config.joystickMap;
			}
			foreach (ControllerMap map in maps.all)
			{
				if (map.controllerType == controllerType)
				{
					config.Fill(map, controllerType == ControllerType.Keyboard ? config.keyboardMap : config.joystickMap);
				}
			}
		}

		public class PlayerHelper
		{
			private readonly List<Player> list = new List<Player> { new Player(0, "Player0") };

			public IList<Player> Players
			{
				get { return list.AsReadOnly(); }
			}

			public Player GetPlayer(int playerId)
			{
				return list.Find(p => p.id == playerId);
			}
		}

		public class MappingHelper
		{
			private readonly InputCategory category = new InputCategory { id = 0, name = "Default" };

			public int GetActionId(string actionName)
			{
				InputAction action = config.GetAction(actionName);
				if (action == null)
				{
					Debug.LogError("Rewired: no action named " + actionName);
					return -1;
				}
				return action.id;
			}

			public InputAction GetAction(int actionId)
			{
				return actionId >= 0 && actionId < config.actions.Count ? config.actions[actionId] : null;
			}

			public InputCategory GetMapCategory(int categoryId)
			{
				return categoryId == category.id ? category : null;
			}

			public IEnumerable<InputAction> UserAssignableActionsInCategory(int categoryId)
			{
				return config.actions.FindAll(a => a.categoryId == categoryId && a.userAssignable);
			}
		}

		public class ControllerHelper
		{
			private readonly List<Joystick> joysticks = new List<Joystick>();

			public Keyboard Keyboard { get; private set; } = new Keyboard();
			public PollingHelper polling { get; private set; } = new PollingHelper();

			public IList<Joystick> Joysticks
			{
				get { return joysticks.AsReadOnly(); }
			}

			public int joystickCount
			{
				get { return joysticks.Count; }
			}

			public Joystick GetJoystick(int joystickId)
			{
				return joysticks.Find(j => j.id == joystickId);
			}

			// Host: plug in a joystick ("XInput Gamepad 1", "Sony DualShock 4", "Pro Controller", "Steam Controller");
			// it takes the lowest free id, goes to player 0 and gets the saved or default joystick map.
			public Joystick AttachJoystick(string name)
			{
				int id = 0;
				while (GetJoystick(id) != null)
				{
					id++;
				}
				Joystick joystick = new Joystick(id, name);
				joysticks.Add(joystick);
				Player player = players.GetPlayer(0);
				player.controllers.joysticks.Add(joystick);
				player.controllers.maps.AddEmptyMap(ControllerType.Joystick, id, 0, 0);
				config.Fill(player.controllers.maps.GetMap(ControllerType.Joystick, id, 0, 0), joystickEntries);
				return joystick;
			}

			// Host: unplug a joystick; its maps go with it.
			public void DetachJoystick(Joystick joystick)
			{
				joysticks.Remove(joystick);
				foreach (Player player in players.Players)
				{
					player.controllers.joysticks.Remove(joystick);
					player.controllers.maps.all.RemoveAll(m => m.controllerType == ControllerType.Joystick && m.controllerId == joystick.id);
				}
			}

			public class PollingHelper
			{
				// The first key (keyboard) or button or axis side (joystick) that went down this frame on the controller.
				public ControllerPollingInfo PollControllerForFirstElementDown(ControllerType controllerType, int controllerId)
				{
					ControllerPollingInfo info = new ControllerPollingInfo();
					if (controllerType == ControllerType.Keyboard)
					{
						info.keyboardKey = Keyboard.FirstKeyDown();
						info.success = info.keyboardKey != KeyCode.None;
						info.elementIdentifierName = info.success ? Keyboard.GetKeyName(info.keyboardKey) : null;
						return info;
					}
					Joystick joystick = controllerType == ControllerType.Joystick ? controllers.GetJoystick(controllerId) : null;
					info.elementIdentifierName = joystick?.FirstElementDown();
					info.success = info.elementIdentifierName != null;
					return info;
				}
			}
		}
	}

	public struct ControllerPollingInfo
	{
		public bool success;
		public string elementIdentifierName;
		public KeyCode keyboardKey;
	}
}
