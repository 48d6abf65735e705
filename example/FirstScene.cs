// The first scene, built as the scene file would hold it: the managers the game keeps across scenes and the
// splash screen with its language picker, from the real classes, with the fields the Inspector would set.
using UnityEngine;
using UnityEngine.UI;

public static class FirstScene
{
	public const string Name = "Splash";

	/// <summary>
	/// The order fixes each LanguageFile's languageIndex, so "Svenska" gets 1, and the length sizes
	/// both splash arrays built below.
	/// </summary>
	static readonly string[] languages = { "English", "Svenska", "Italiano", "Français", "Deutsch", "Español" };

	public static void Build()
	{
		// One Font object serves as both the current and the keyboard font, so the game starts on
		// keyboard glyphs.
		Font keyboardFont = new Font("Keyboard");
		PlatformScript platform = New<PlatformScript>("PlatformScript");
		GameObject steamManager = Host.NewPrefab("SteamManager");
		steamManager.AddComponent<SteamManager>();
		// The platform script keeps the prefab's GameObject, not the SteamManager component added
		// to it.
		platform.steamManager = steamManager;
		platform.currentFont = keyboardFont;
		platform.keyboardFont = keyboardFont;
		platform.xboxFont = new Font("Xbox");
		platform.playstationFont = new Font("Playstation");
		platform.NintendoSwitchFont = new Font("Switch");
		platform.steamFont = new Font("Steam");
		New<SystemSaveSettings>("SystemSaveSettings");
		New<SaveManager>("SaveManager");
		New<TranslationsManager>("TranslationsManager").splashScreen = true;
		New<FormatTime>("FormatTime");
		New<InputManager>("InputManager");

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = 11f;
		SoundEffectManager sounds = New<SoundEffectManager>("SoundEffectManager");
		// Four AudioSources, each on its own child under the sound manager, fill its list of
		// available holders.
		for (int i = 0; i < 4; i++)
		{
			sounds.availableSoundHolders.Add(Child("SoundHolder", sounds.transform).AddComponent<AudioSource>());
		}

		Transform canvas = New<Canvas>("Canvas").transform;
		SplashScreens splash = New<SplashScreens>("SplashScreens");
		splash.splashScreenNode = Child("SplashNode", canvas);
		splash.languageNode = Child("LanguageNode", canvas);
		splash.controllerNode = Child("ControllerNode", canvas);
		Text title = Label(splash.languageNode.transform, "Splash_SelectLanguage");
		Text hint = Label(splash.controllerNode.transform, "Splash_ControllerHint");
		// Both labels are listed as the scene's texts, and the title doubles as languageText.
		splash.textsInScene = new[] { title, hint };
		splash.languageText = title;
		splash.languageNavigationTexts = new Text[languages.Length];
		splash.languageFiles = new LanguageFile[languages.Length];
		for (int i = 0; i < languages.Length; i++)
		{
			// Each language gets a child Text showing its name, in the same slot as its
			// LanguageFile.
			splash.languageNavigationTexts[i] = Child(languages[i], splash.languageNode.transform).AddComponent<Text>();
			splash.languageNavigationTexts[i].text = languages[i];
			splash.languageFiles[i] = ScriptableObject.CreateInstance<LanguageFile>();
			splash.languageFiles[i].languageIndex = i;
			splash.languageFiles[i].languageString = languages[i];
		}
		splash.audioSource = splash.gameObject.AddComponent<AudioSource>();
		// The clips last 3, 0.2 and 0.5 seconds.
		splash.jingleFile = Sound("Jingle", 3f);
		splash.navAudio = Sound("Navigate", 0.2f);
		splash.confirmAudio = Sound("Confirm", 0.5f);
	}

	/// <summary>
	/// Each manager gets its own root GameObject, named as given, so nothing is parented to
	/// anything else.
	/// </summary>
	static T New<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	static GameObject Child(string name, Transform parent)
	{
		GameObject child = new GameObject(name, typeof(RectTransform));
		// Passing false keeps the child's local position, rotation and scale instead of its world
		// ones.
		child.transform.SetParent(parent, false);
		return child;
	}

	/// <summary>
	/// The Text shows the raw id until LabelLocalization, given the same id, replaces it after its
	/// half-second delay.
	/// </summary>
	static Text Label(Transform parent, string id)
	{
		GameObject label = Child(id, parent);
		Text text = label.AddComponent<Text>();
		text.text = id;
		LabelLocalization localization = label.AddComponent<LabelLocalization>();
		localization.id = id;
		localization.delayFirstCustomStart = 0.5f;
		return text;
	}

	// Art is missing: a blank clip of the given length.
	static AudioFiles Sound(string name, float seconds)
	{
		AudioFiles file = ScriptableObject.CreateInstance<AudioFiles>();
		file.name = name;
		// Mono at 44100 Hz, with the sample count truncated: 0.2 s gives 8820 samples and 3 s
		// gives 132300.
		file.audioClip = new[] { AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false) };
		return file;
	}
}
