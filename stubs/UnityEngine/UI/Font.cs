// Stand-in of UnityEngine.Font: a named placeholder for a font asset.
namespace UnityEngine
{
	public class Font : Object
	{
		public Font()
		{
		}

		public Font(string name)
		{
			this.name = name;
		}
	}
}
