// Stand-in of Unity's AnimatorStateInfo: a snapshot of an Animator's current state. State tags are art and not
// held, so every state is untagged.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		private readonly int nameHash;
		private readonly float stateLength;
		private readonly float time;

		internal AnimatorStateInfo(int nameHash, float length, float normalizedTime)
		{
			this.nameHash = nameHash;
			stateLength = length;
			time = normalizedTime;
		}

		public float length => stateLength;

		public float normalizedTime => time;

		public bool IsName(string name)
		{
			return Animator.StringToHash(name) == nameHash;
		}

		public bool IsTag(string tag)
		{
			return string.IsNullOrEmpty(tag);
		}
	}
}
