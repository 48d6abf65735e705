// Stand-in of the Tiled map importer's SuperObjectLayer: the component on an imported object layer.
using UnityEngine;

namespace SuperTiled2Unity
{
	public class SuperObjectLayer : MonoBehaviour
	{
	}
}
