// Stand-in of Unity's Animator: keeps its parameters and its current state, whose normalizedTime advances with time
// and speed. States change only through Play: the controller's transitions and the clips' events are art.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private RuntimeAnimatorController controller;

		private float animatorSpeed = 1f;

		[NonSerialized]
		private Dictionary<string, float> floats = new Dictionary<string, float>();

		[NonSerialized]
		private Dictionary<string, int> integers = new Dictionary<string, int>();

		[NonSerialized]
		private Dictionary<string, bool> bools = new Dictionary<string, bool>();

		[NonSerialized]
		private string stateName = "";

		[NonSerialized]
		private int stateHash = StringToHash("");

		[NonSerialized]
		private float stateTime;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set { controller = value; }
		}

		public float speed
		{
			get { return animatorSpeed; }
			set { animatorSpeed = value; }
		}

		public static int StringToHash(string name)
		{
			unchecked
			{
				uint hash = 2166136261;
				foreach (char c in name)
				{
					hash = (hash ^ c) * 16777619;
				}
				return (int)hash;
			}
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			return bools.TryGetValue(name, out bool value) && value;
		}

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name)
		{
			return floats.TryGetValue(name, out float value) ? value : 0f;
		}

		public void SetInteger(string name, int value)
		{
			integers[name] = value;
		}

		public int GetInteger(string name)
		{
			return integers.TryGetValue(name, out int value) ? value : 0;
		}

		// A trigger is a bool that stays set until a transition would consume it or ResetTrigger clears it.
		public void SetTrigger(string name)
		{
			bools[name] = true;
		}

		public void ResetTrigger(string name)
		{
			bools[name] = false;
		}

		// normalizedTime: where the state starts; left out, a new state starts at 0 and the current one goes on.
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			int hash = StringToHash(stateName);
			if (hash != stateHash)
			{
				this.stateName = stateName;
				stateHash = hash;
				stateTime = 0f;
			}
			if (!float.IsNegativeInfinity(normalizedTime))
			{
				stateTime = normalizedTime;
			}
		}

		// A hash of 0 keeps the current state and only sets its time.
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (stateNameHash != 0 && stateNameHash != stateHash)
			{
				stateName = null;
				stateHash = stateNameHash;
				stateTime = 0f;
			}
			if (!float.IsNegativeInfinity(normalizedTime))
			{
				stateTime = normalizedTime;
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(stateHash, StateLength(), stateTime);
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			AnimationClip clip = StateClip();
			return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo(clip, 1f) };
		}

		private AnimationClip StateClip()
		{
			return stateName == null || controller == null ? null : controller.ClipForState(stateName);
		}

		private float StateLength()
		{
			AnimationClip clip = StateClip();
			return clip != null && clip.length > 0f ? clip.length : 1f;
		}

		// Called by MediaEngine once a frame while the animator is live.
		internal void Advance(float deltaTime)
		{
			stateTime += deltaTime * animatorSpeed / StateLength();
		}
	}
}
