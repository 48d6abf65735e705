// Stand-in of Unity's AnimationClip: a named clip with a length in seconds; its curves and events are art and not held.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		private float clipLength;

		private AnimationClip()
		{
		}

		// Host side: the clip an imported asset would be, with its name and length.
		public AnimationClip(string name, float length)
		{
			this.name = name;
			clipLength = length;
		}

		public float length => clipLength;
	}
}
