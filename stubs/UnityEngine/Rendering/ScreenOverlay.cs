// Stand-in of UnityStandardAssets.ImageEffects.ScreenOverlay: a camera image effect the scripts only switch on and off.
namespace UnityStandardAssets.ImageEffects
{
	public class ScreenOverlay : UnityEngine.MonoBehaviour
	{
	}
}
