// Stand-in of Unity's AnimatorClipInfo: a clip the current state plays, with its blend weight.
namespace UnityEngine
{
	public struct AnimatorClipInfo
	{
		private readonly AnimationClip animationClip;
		private readonly float animationWeight;

		internal AnimatorClipInfo(AnimationClip clip, float weight)
		{
			animationClip = clip;
			animationWeight = weight;
		}

		public AnimationClip clip => animationClip;

		public float weight => animationWeight;
	}
}
