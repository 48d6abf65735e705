// Stand-in of Unity's AudioClip: a named sound of a given length; its samples are art and not held.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		private int sampleCount;

		private int sampleRate;

		private int channelCount;

		private AudioClip()
		{
		}

		public float length => sampleRate > 0 ? (float)sampleCount / sampleRate : 0f;

		// Makes a blank clip of lengthSamples samples per channel played at frequency samples a second.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.sampleCount = lengthSamples;
			clip.channelCount = channels;
			clip.sampleRate = frequency;
			return clip;
		}
	}
}
