// Stand-in of Unity's AudioRolloffMode: how a 3D sound fades with distance (held, not heard).
namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1
	}
}
