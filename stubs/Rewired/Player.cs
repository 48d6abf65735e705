// Stand-in of Rewired's Player: its actions read through its controller maps, from the keys held on the engine
// stand-in's Input and from the joysticks attached to it; its maps (controllers.maps) and rumble (SetVibration,
// recorded in vibrations and on each joystick).
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public class Player
	{
		public int id { get; private set; }
		public string name { get; private set; }
		public ControllerHelper controllers { get; private set; }
		// Every SetVibration call, in order.
		public readonly List<(int motorIndex, float motorLevel, float duration)> vibrations = new List<(int motorIndex, float motorLevel, float duration)>();

		internal Player(int id, string name)
		{
			this.id = id;
			this.name = name;
			controllers = new ControllerHelper();
		}

		public bool GetButton(int actionId)
		{
			return Active(actionId, false);
		}

		public bool GetButtonDown(int actionId)
		{
			return Active(actionId, false) && !Active(actionId, true);
		}

		public bool GetButtonUp(int actionId)
		{
			return !Active(actionId, false) && Active(actionId, true);
		}

		public float GetAxis(int actionId)
		{
			return Value(actionId, false);
		}

		public float GetAxisRaw(int actionId)
		{
			return Value(actionId, false);
		}

		public void SetVibration(int motorIndex, float motorLevel, float duration)
		{
			vibrations.Add((motorIndex, motorLevel, duration));
			foreach (Joystick joystick in controllers.Joysticks)
			{
				joystick.SetVibration(motorIndex, motorLevel, duration);
			}
		}

		private bool Active(int actionId, bool previous)
		{
			InputAction action = ReInput.mapping.GetAction(actionId);
			if (action == null)
			{
				return false;
			}
			if (action.type == InputActionType.Axis)
			{
				return Value(actionId, previous) != 0f;
			}
			foreach (ActionElementMap map in controllers.maps.ElementMapsWithAction(actionId))
			{
				if (ElementValue(map, previous) > 0.5f)
				{
					return true;
				}
			}
			return false;
		}

		// The sum of what every element tied to the action gives, each on its side, within -1 and 1.
		private float Value(int actionId, bool previous)
		{
			float sum = 0f;
			foreach (ActionElementMap map in controllers.maps.ElementMapsWithAction(actionId))
			{
				float value = ElementValue(map, previous);
				if (map.axisContribution == Pole.Negative)
				{
					value = -value;
				}
				if (map.invert)
				{
					value = -value;
				}
				sum += value;
			}
			return Mathf.Clamp(sum, -1f, 1f);
		}

		private float ElementValue(ActionElementMap map, bool previous)
		{
			if (map.controllerMap.controllerType == ControllerType.Keyboard)
			{
				return Keyboard.Value(map.keyCode, previous);
			}
			Joystick joystick = ReInput.controllers.GetJoystick(map.controllerMap.controllerId);
			return joystick == null ? 0f : joystick.Value(map.elementIdentifierName, previous);
		}

		public class ControllerHelper
		{
			internal readonly List<Joystick> joysticks = new List<Joystick>();

			public MapHelper maps { get; private set; }

			internal ControllerHelper()
			{
				maps = new MapHelper();
			}

			public Keyboard Keyboard
			{
				get { return ReInput.controllers.Keyboard; }
			}

			public IList<Joystick> Joysticks
			{
				get { return joysticks.AsReadOnly(); }
			}

			public int joystickCount
			{
				get { return joysticks.Count; }
			}

			public class MapHelper
			{
				internal readonly List<ControllerMap> all = new List<ControllerMap>();

				public ControllerMap GetMap(ControllerType controllerType, int controllerId, int categoryId, int layoutId)
				{
					return all.Find(m => m.controllerType == controllerType && m.controllerId == controllerId && m.categoryId == categoryId && m.layoutId == layoutId);
				}

				public ControllerMap GetFirstMapInCategory(ControllerType controllerType, int controllerId, int categoryId)
				{
					return all.Find(m => m.controllerType == controllerType && m.controllerId == controllerId && m.categoryId == categoryId);
				}

				// Returns the new map's id; a map already there with the same category and layout is replaced.
				public int AddEmptyMap(ControllerType controllerType, int controllerId, int categoryId, int layoutId)
				{
					all.Remove(GetMap(controllerType, controllerId, categoryId, layoutId));
					ControllerMap map = new ControllerMap(controllerType, controllerId, categoryId, layoutId);
					all.Add(map);
					return map.id;
				}

				// The maps of this type go back to the input configuration's defaults.
				public void LoadDefaultMaps(ControllerType controllerType)
				{
					ReInput.LoadDefaultMaps(this, controllerType);
				}

				internal IEnumerable<ActionElementMap> ElementMapsWithAction(int actionId)
				{
					foreach (ControllerMap map in all)
					{
						foreach (ActionElementMap element in map.AllMaps)
						{
							if (element.actionId == actionId)
							{
								yield return element;
							}
						}
					}
				}
			}
		}
	}
}
