// Stand-in of Rewired's controllers: the keyboard (its keys are the engine stand-in's Input) and the joysticks the
// host attaches by name (ReInput.controllers.AttachJoystick("XInput Gamepad 1")) and presses through Press, Release
// and SetAxis. A change the host makes between frames shows in the next frame, as a key press does.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Rewired
{
	public class Controller
	{
		public int id { get; internal set; }
		public string name { get; internal set; }
	}

	public class Keyboard : Controller
	{
		internal Keyboard()
		{
			id = 0;
			name = "Keyboard";
		}

		// The key names the remap screens show ("Up Arrow", "Return", "A", "1", "Keypad 1", "ESC").
		public static string GetKeyName(KeyCode keyCode)
		{
			switch (keyCode)
			{
				case KeyCode.Escape:
					return "ESC";
				case KeyCode.Minus:
					return "-";
				case KeyCode.Plus:
					return "+";
				case KeyCode.KeypadMinus:
					return "Keypad -";
				case KeyCode.KeypadPlus:
					return "Keypad +";
				case KeyCode.KeypadMultiply:
					return "Keypad *";
			}
			string name = keyCode.ToString();
			if (name.StartsWith("Alpha"))
			{
				return name.Substring(5);
			}
			return Regex.Replace(name, "(?<=[a-z])(?=[A-Z0-9])", " ");
		}

		internal static float Value(KeyCode keyCode, bool previous)
		{
			if (previous)
			{
				return (Input.GetKey(keyCode) && !Input.GetKeyDown(keyCode)) || Input.GetKeyUp(keyCode) ? 1f : 0f;
			}
			return Input.GetKey(keyCode) ? 1f : 0f;
		}

		// The first key that went down this frame; None when there is none.
		internal static KeyCode FirstKeyDown()
		{
			foreach (KeyCode keyCode in Enum.GetValues(typeof(KeyCode)))
			{
				if (keyCode == KeyCode.None || keyCode >= KeyCode.Mouse0)
				{
					continue;
				}
				if (Input.GetKeyDown(keyCode))
				{
					return keyCode;
				}
			}
			return KeyCode.None;
		}
	}

	public class Joystick : Controller
	{
		private class Element
		{
			internal float value;
			internal float previous;
			internal int changedFrame = -1;
		}

		private readonly Dictionary<string, Element> elements = new Dictionary<string, Element>();
		private readonly Dictionary<int, (float level, float until)> motors = new Dictionary<int, (float level, float until)>();

		internal Joystick(int id, string name)
		{
			this.id = id;
			this.name = name;
		}

		// Host: hold a button down ("A", "B", "X", "Y", "Start", "Left Shoulder", "D-Pad Up", "Left Stick Button", ...).
		public void Press(string elementName)
		{
			Set(elementName, 1f);
		}

		public void Release(string elementName)
		{
			Set(elementName, 0f);
		}

		// Host: move an axis ("Left Stick X", "Left Stick Y", ...) to a value from -1 to 1.
		public void SetAxis(string axisName, float value)
		{
			Set(axisName, Mathf.Clamp(value, -1f, 1f));
		}

		private void Set(string elementName, float value)
		{
			Element element = Get(elementName);
			int frame = Time.frameCount + 1;
			if (element.changedFrame != frame)
			{
				element.previous = element.value;
				element.changedFrame = frame;
			}
			element.value = value;
		}

		private Element Get(string elementName)
		{
			if (!elements.TryGetValue(elementName, out Element element))
			{
				element = new Element();
				elements[elementName] = element;
			}
			return element;
		}

		// The raw value of a button or axis, this frame or in the frame before.
		private float Raw(string elementName, bool previous)
		{
			Element element = Get(elementName);
			return previous && element.changedFrame == Time.frameCount ? element.previous : element.value;
		}

		// The value of an element as a map names it: a button (0 or 1), a whole axis (-1 to 1) or one side of an
		// axis (0 to 1).
		internal float Value(string elementIdentifierName, bool previous)
		{
			string axis = ReInput.config.AxisOf(elementIdentifierName);
			if (axis == null)
			{
				return Raw(elementIdentifierName, previous);
			}
			float raw = Raw(axis, previous);
			switch (ReInput.config.GetAxisRange(elementIdentifierName))
			{
				case AxisRange.Positive:
					return Mathf.Max(raw, 0f);
				case AxisRange.Negative:
					return Mathf.Max(-raw, 0f);
				default:
					return raw;
			}
		}

		// The first button that went down this frame, or the first side of an axis pushed past half way; null when
		// there is none.
		internal string FirstElementDown()
		{
			foreach (string elementName in new List<string>(elements.Keys))
			{
				List<string> names = new List<string>();
				string[] sides = ReInput.config.SidesOf(elementName);
				if (sides == null)
				{
					names.Add(elementName);
				}
				else
				{
					names.AddRange(sides);
				}
				foreach (string name in names)
				{
					if (Value(name, false) > 0.5f && Value(name, true) <= 0.5f)
					{
						return name;
					}
				}
			}
			return null;
		}

		// Rumble: the level of a motor holds for duration seconds (0: until set again).
		public void SetVibration(int motorIndex, float motorLevel, float duration)
		{
			motors[motorIndex] = (motorLevel, duration > 0f ? Time.unscaledTime + duration : float.MaxValue);
		}

		public float GetVibration(int motorIndex)
		{
			if (motors.TryGetValue(motorIndex, out (float level, float until) motor) && Time.unscaledTime < motor.until)
			{
				return motor.level;
			}
			return 0f;
		}
	}
}
