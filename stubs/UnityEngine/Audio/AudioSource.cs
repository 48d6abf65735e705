// Stand-in of Unity's AudioSource: plays a clip in time (no sound is made). A non-looping clip stops after its
// length; time runs with the pitch in real time, since audio ignores Time.timeScale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private AudioClip audioClip;

		private float sourceVolume = 1f;

		private float sourcePitch = 1f;

		private float sourceSpatialBlend;

		private float sourceReverbZoneMix = 1f;

		public bool loop;

		public bool mute;

		public bool playOnAwake = true;

		public bool bypassReverbZones;

		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

		public float minDistance = 1f;

		public float maxDistance = 500f;

		[NonSerialized]
		private bool playing;

		[NonSerialized]
		private bool paused;

		[NonSerialized]
		private float playTime;

		// Seconds of clip left for each sound started by PlayOneShot.
		[NonSerialized]
		private List<float> oneShots = new List<float>();

		// Whether the source was active and enabled at the last frame, and whether a script has played, paused or
		// stopped it since it became so (then playOnAwake has nothing left to do).
		[NonSerialized]
		private bool wasLive;

		[NonSerialized]
		private bool controlled;

		// Setting another clip stops the source and rewinds it.
		public AudioClip clip
		{
			get { return audioClip; }
			set
			{
				if (audioClip != value)
				{
					audioClip = value;
					playing = false;
					paused = false;
					playTime = 0f;
				}
			}
		}

		public float volume
		{
			get { return sourceVolume; }
			set { sourceVolume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return sourcePitch; }
			set { sourcePitch = Mathf.Clamp(value, -3f, 3f); }
		}

		public float spatialBlend
		{
			get { return sourceSpatialBlend; }
			set { sourceSpatialBlend = Mathf.Clamp01(value); }
		}

		public float reverbZoneMix
		{
			get { return sourceReverbZoneMix; }
			set { sourceReverbZoneMix = Mathf.Clamp(value, 0f, 1.1f); }
		}

		// The playback position in seconds; setting it seeks.
		public float time
		{
			get { return playTime; }
			set { playTime = audioClip == null ? 0f : Mathf.Clamp(value, 0f, audioClip.length); }
		}

		public bool isPlaying => !paused && (playing || oneShots.Count > 0);

		// Plays the clip from the current time (a paused source resumes); a source already playing starts its clip
		// again from the beginning; a disabled source does not play.
		public void Play()
		{
			controlled = true;
			if (audioClip == null || !isActiveAndEnabled)
			{
				return;
			}
			if (playing && !paused)
			{
				playTime = 0f;
			}
			playing = true;
			paused = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			controlled = true;
			if (clip == null || !isActiveAndEnabled)
			{
				return;
			}
			oneShots.Add(clip.length);
			paused = false;
		}

		public void Stop()
		{
			controlled = true;
			Halt();
		}

		public void Pause()
		{
			controlled = true;
			if (playing || oneShots.Count > 0)
			{
				paused = true;
			}
		}

		public void UnPause()
		{
			controlled = true;
			paused = false;
		}

		private void Halt()
		{
			playing = false;
			paused = false;
			playTime = 0f;
			oneShots.Clear();
		}

		// Called by MediaEngine once a frame with the unscaled frame time: a source stops when it is disabled or
		// its object goes inactive, and plays on becoming live if playOnAwake is set.
		internal void Advance(float unscaledDeltaTime)
		{
			bool live = isActiveAndEnabled;
			if (!live)
			{
				if (wasLive)
				{
					Halt();
				}
				wasLive = false;
				controlled = false;
				return;
			}
			if (!wasLive)
			{
				wasLive = true;
				if (playOnAwake && !controlled)
				{
					Play();
				}
			}
			if (paused)
			{
				return;
			}
			float step = unscaledDeltaTime * Mathf.Abs(sourcePitch);
			for (int i = oneShots.Count - 1; i >= 0; i--)
			{
				oneShots[i] -= step;
				if (oneShots[i] <= 0f)
				{
					oneShots.RemoveAt(i);
				}
			}
			if (!playing)
			{
				return;
			}
			playTime += step;
			float length = audioClip == null ? 0f : audioClip.length;
			if (playTime >= length)
			{
				if (loop && length > 0f)
				{
					playTime %= length;
				}
				else
				{
					Halt();
				}
			}
		}
	}
}
