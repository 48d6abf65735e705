// Stand-in of Rewired's action and category types and its small enums: an action of the input configuration
// (ProjectSettings/RewiredInput.txt), the map category it belongs to, and the kinds of controller, action and axis side.
namespace Rewired
{
	public enum ControllerType
	{
		Keyboard,
		Mouse,
		Joystick,
		Custom
	}

	public enum InputActionType
	{
		Axis,
		Button
	}

	public enum Pole
	{
		Positive,
		Negative
	}

	public enum AxisRange
	{
		Full,
		Positive,
		Negative
	}

	public class InputAction
	{
		public int id { get; internal set; }
		public string name { get; internal set; }
		public InputActionType type { get; internal set; }
		public string descriptiveName { get; internal set; }
		public string positiveDescriptiveName { get; internal set; }
		public string negativeDescriptiveName { get; internal set; }
		public int categoryId { get; internal set; }
		public bool userAssignable { get; internal set; }
	}

	public class InputCategory
	{
		public int id { get; internal set; }
		public string name { get; internal set; }
	}
}
