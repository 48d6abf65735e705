// Stand-in of Unity's RuntimeAnimatorController: a named controller holding its clips. A state lasts as long as the
// clip of the same name, or 1 second when there is none. Its state machine (transitions) is art and not held.
using System.Linq;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		private AnimationClip[] clips = new AnimationClip[0];

		protected RuntimeAnimatorController()
		{
		}

		// Host side: the controller an imported asset would be.
		public RuntimeAnimatorController(string name, params AnimationClip[] clips)
		{
			this.name = name;
			this.clips = clips;
		}

		public virtual AnimationClip[] animationClips => clips.ToArray();

		// The clip a state plays: the one named as the state.
		internal virtual AnimationClip ClipForState(string stateName)
		{
			return clips.FirstOrDefault(c => c != null && c.name == stateName);
		}
	}
}
