// Stand-in of the Tiled map importer's SuperObject: the component on each imported Tiled object, with its Tiled name.
using UnityEngine;

namespace SuperTiled2Unity
{
	public class SuperObject : MonoBehaviour
	{
		public string m_TiledName;
	}
}
