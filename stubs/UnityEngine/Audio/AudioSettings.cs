// Stand-in of Unity's AudioSettings and AudioSpeakerMode: the output's speaker mode. Changing it resets the audio
// system, which stops every playing source.
namespace UnityEngine
{
	public static class AudioSettings
	{
		private static AudioSpeakerMode mode = AudioSpeakerMode.Stereo;

		public static AudioSpeakerMode speakerMode
		{
			get { return mode; }
			set
			{
				if (mode != value)
				{
					mode = value;
					foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
					{
						source.Stop();
					}
				}
			}
		}
	}

	public enum AudioSpeakerMode
	{
		Mono = 1,
		Stereo = 2
	}
}
