// Stand-in of Unity's post-processing package (UnityEngine.Rendering.PostProcessing): volumes and profiles hold effect
// settings that the scripts read and change; no image is processed.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
	public class PostProcessVolume : Behaviour
	{
		public PostProcessProfile sharedProfile;
	}

	public class PostProcessLayer : Behaviour
	{
	}

	public class PostProcessProfile : ScriptableObject
	{
		public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

		// The host and the tests fill a profile as the editor would.
		public T AddSettings<T>() where T : PostProcessEffectSettings
		{
			T effect = CreateInstance<T>();
			settings.Add(effect);
			return effect;
		}

		public T GetSetting<T>() where T : PostProcessEffectSettings
		{
			foreach (PostProcessEffectSettings effect in settings)
			{
				if (effect is T found)
				{
					return found;
				}
			}
			return null;
		}
	}

	public class PostProcessEffectSettings : ScriptableObject
	{
	}

	public class ParameterOverride<T>
	{
		public T value;
	}

	public class FloatParameter : ParameterOverride<float>
	{
	}

	public class Vignette : PostProcessEffectSettings
	{
		public FloatParameter intensity = new FloatParameter();
	}

	public class ColorGrading : PostProcessEffectSettings
	{
		public FloatParameter saturation = new FloatParameter();
	}

	public class ChromaticAberration : PostProcessEffectSettings
	{
	}
}
