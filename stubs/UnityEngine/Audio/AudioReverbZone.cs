// Stand-in of Unity's AudioReverbZone: a reverb area; no sound is made, so it holds nothing the scripts read.
namespace UnityEngine
{
	public class AudioReverbZone : Behaviour
	{
	}
}
