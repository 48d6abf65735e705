// Stand-in of UnityEngine.UI.Selectable: a UI element that can be selected (the scripts only look it up).
namespace UnityEngine.UI
{
	public class Selectable : Behaviour
	{
	}
}
