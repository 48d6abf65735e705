// Stand-in of the input configuration Rewired keeps in its Input Manager object: read from
// ProjectSettings/RewiredInput.txt beside the program (the actions, the joystick axes, the default keyboard and
// joystick maps). The user data store writes maps in the same line form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Rewired
{
	internal class InputConfiguration
	{
		internal readonly List<InputAction> actions = new List<InputAction>();
		internal readonly List<string[]> keyboardMap = new List<string[]>();
		internal readonly List<string[]> joystickMap = new List<string[]>();
		private readonly Dictionary<string, string[]> axes = new Dictionary<string, string[]>();

		internal static InputConfiguration Load(string path)
		{
			InputConfiguration config = new InputConfiguration();
			foreach (string[] line in ReadLines(path))
			{
				switch (line[0])
				{
					case "action":
						InputAction action = new InputAction();
						action.id = config.actions.Count;
						action.name = line[1];
						action.type = (InputActionType)Enum.Parse(typeof(InputActionType), line[2]);
						action.descriptiveName = line[3];
						action.positiveDescriptiveName = line[4];
						action.negativeDescriptiveName = line[5];
						action.userAssignable = line[6] == "yes";
						config.actions.Add(action);
						break;
					case "joystick axis":
						config.axes[line[1]] = new string[] { line[2], line[3] };
						break;
					case "keyboard":
						config.keyboardMap.Add(line);
						break;
					case "joystick":
						config.joystickMap.Add(line);
						break;
					default:
						throw new FormatException(path + ": unknown line kind " + line[0]);
				}
			}
			return config;
		}

		// Lines of comma-separated fields; blank lines and lines starting with # are skipped.
		internal static List<string[]> ReadLines(string path)
		{
			List<string[]> lines = new List<string[]>();
			foreach (string text in File.ReadAllLines(path))
			{
				string line = text.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				lines.Add(line.Split(',').Select(f => f.Trim()).ToArray());
			}
			return lines;
		}

		internal InputAction GetAction(string name)
		{
			return actions.Find(a => a.name == name);
		}

		// Entries "keyboard|joystick, action, Positive|Negative, key or element" into the map.
		internal void Fill(ControllerMap map, List<string[]> entries)
		{
			map.Clear();
			foreach (string[] entry in entries)
			{
				InputAction action = GetAction(entry[1]);
				if (action == null)
				{
					Debug.LogError("Rewired: no action named " + entry[1]);
					continue;
				}
				Pole pole = (Pole)Enum.Parse(typeof(Pole), entry[2]);
				if (map.controllerType == ControllerType.Keyboard)
				{
					map.Add(action.id, pole, (KeyCode)Enum.Parse(typeof(KeyCode), entry[3]), null);
				}
				else
				{
					map.Add(action.id, pole, KeyCode.None, entry[3]);
				}
			}
		}

		internal List<string[]> Entries(ControllerMap map)
		{
			List<string[]> entries = new List<string[]>();
			string kind = map.controllerType == ControllerType.Keyboard ? "keyboard" : "joystick";
			foreach (ActionElementMap element in map.AllMaps)
			{
				string target = map.controllerType == ControllerType.Keyboard ? element.keyCode.ToString() : element.elementIdentifierName;
				entries.Add(new string[] { kind, actions[element.actionId].name, element.axisContribution.ToString(), target });
			}
			return entries;
		}

		// The joystick axis an element name belongs to (the axis itself or one of its sides), or null for a button.
		internal string AxisOf(string elementName)
		{
			foreach (KeyValuePair<string, string[]> axis in axes)
			{
				if (axis.Key == elementName || axis.Value.Contains(elementName))
				{
					return axis.Key;
				}
			}
			return null;
		}

		internal AxisRange GetAxisRange(string elementName)
		{
			string axis = AxisOf(elementName);
			if (axis == null || axis == elementName)
			{
				return axis == null ? AxisRange.Positive : AxisRange.Full;
			}
			return axes[axis][0] == elementName ? AxisRange.Positive : AxisRange.Negative;
		}

		// The names of the two sides of an axis, or null when the name is no axis.
		internal string[] SidesOf(string axisName)
		{
			return axes.TryGetValue(axisName, out string[] sides) ? sides : null;
		}
	}
}
