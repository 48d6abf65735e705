// Stand-in of Rewired's controller maps: a map ties the elements of one controller (keys of the keyboard, buttons
// and axes of a joystick) to actions; ActionElementMap is one such tie, ElementAssignment a new one to make.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public class ActionElementMap
	{
		public int id { get; internal set; }
		public int actionId { get; internal set; }
		public Pole axisContribution { get; internal set; }
		public bool invert { get; internal set; }
		// For a joystick: a button ("A"), a whole axis ("Left Stick X") or one side of it ("Left Stick Right").
		public string elementIdentifierName { get; internal set; }
		public KeyCode keyCode { get; internal set; }
		public ControllerMap controllerMap { get; internal set; }
	}

	// What to tie: the element (a key, or a joystick element by name) and the action with its side.
	public struct ElementAssignment
	{
		public ControllerType type;
		// The tie to replace; below 0 makes a new one.
		public int elementMapId;
		public int actionId;
		public Pole axisContribution;
		public KeyCode keyboardKey;
		public string elementIdentifierName;
		public bool invert;
	}

	public class ControllerMap
	{
		private static int nextElementMapId;
		private static int nextMapId;

		private readonly List<ActionElementMap> maps = new List<ActionElementMap>();

		public int id { get; private set; }
		public ControllerType controllerType { get; private set; }
		public int controllerId { get; internal set; }
		public int categoryId { get; private set; }
		public int layoutId { get; private set; }

		public IList<ActionElementMap> AllMaps
		{
			get { return maps.AsReadOnly(); }
		}

		internal ControllerMap(ControllerType controllerType, int controllerId, int categoryId, int layoutId)
		{
			id = nextMapId++;
			this.controllerType = controllerType;
			this.controllerId = controllerId;
			this.categoryId = categoryId;
			this.layoutId = layoutId;
		}

		public ActionElementMap[] GetElementMapsWithAction(int actionId)
		{
			return maps.FindAll(m => m.actionId == actionId).ToArray();
		}

		public bool DeleteElementMap(int elementMapId)
		{
			return maps.RemoveAll(m => m.id == elementMapId) > 0;
		}

		// The tie with elementMapId is replaced in place (it keeps its place in the map), or a new one is added.
		public bool ReplaceOrCreateElementMap(ElementAssignment elementAssignment)
		{
			if (elementAssignment.type != controllerType)
			{
				return false;
			}
			ActionElementMap map = Make(elementAssignment.actionId, elementAssignment.axisContribution, elementAssignment.keyboardKey, elementAssignment.elementIdentifierName, elementAssignment.invert);
			int index = maps.FindIndex(m => m.id == elementAssignment.elementMapId);
			if (index >= 0)
			{
				maps[index] = map;
			}
			else
			{
				maps.Add(map);
			}
			return true;
		}

		internal void Add(int actionId, Pole axisContribution, KeyCode keyCode, string elementIdentifierName)
		{
			maps.Add(Make(actionId, axisContribution, keyCode, elementIdentifierName, false));
		}

		internal void Clear()
		{
			maps.Clear();
		}

		private ActionElementMap Make(int actionId, Pole axisContribution, KeyCode keyCode, string elementIdentifierName, bool invert)
		{
			ActionElementMap map = new ActionElementMap();
			map.id = nextElementMapId++;
			map.actionId = actionId;
			map.axisContribution = axisContribution;
			map.invert = invert;
			map.controllerMap = this;
			if (controllerType == ControllerType.Keyboard)
			{
				map.keyCode = keyCode;
				map.elementIdentifierName = Keyboard.GetKeyName(keyCode);
			}
			else
			{
				map.elementIdentifierName = elementIdentifierName;
			}
			return map;
		}
	}
}
