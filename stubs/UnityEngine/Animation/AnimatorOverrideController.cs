// Stand-in of Unity's AnimatorOverrideController: a controller that plays another controller's states with some of
// its clips replaced, indexed by the original clip or its name.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		private RuntimeAnimatorController baseController;

		private Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();

		private AnimatorOverrideController()
		{
		}

		public AnimatorOverrideController(RuntimeAnimatorController controller)
		{
			baseController = controller;
		}

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return baseController; }
			set { baseController = value; }
		}

		public AnimationClip this[string name]
		{
			// An unset name gives null in this stub, unlike Unity, which returns the original clip
			// of that name.
			get { return overrides.TryGetValue(name, out AnimationClip clip) ? clip : null; }
			set { overrides[name] = value; }
		}

		public AnimationClip this[AnimationClip clip]
		{
			get { return this[clip.name]; }
			set { this[clip.name] = value; }
		}

		public override AnimationClip[] animationClips
		{
			get
			{
				if (baseController == null)
				{
					return new AnimationClip[0];
				}
				return baseController.animationClips.Select(c => this[c.name] ?? c).ToArray();
			}
		}

		internal override AnimationClip ClipForState(string stateName)
		{
			AnimationClip original = baseController?.ClipForState(stateName);
			if (original == null)
			{
				return null;
			}
			return this[original.name] ?? original;
		}
	}
}
