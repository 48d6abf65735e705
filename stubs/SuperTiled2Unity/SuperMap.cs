// Stand-in of the Tiled map importer's SuperMap: the component on the root of an imported map.
using UnityEngine;

namespace SuperTiled2Unity
{
	public class SuperMap : MonoBehaviour
	{
	}
}
