// Stand-in of UnityEngine.UI.Text: a UI label. What the screen shows is the text of every enabled Text on an
// active object.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";

		public Font font;

		public bool supportRichText = true;
	}
}
