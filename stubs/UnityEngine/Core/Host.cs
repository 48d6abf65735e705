// The host's side of the engine stand-in, which Unity itself has no API for: the start and the tests build scenes
// here, step frames, press keys and read what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static HashSet<KeyCode> pressing = new HashSet<KeyCode>();
		private static HashSet<KeyCode> releasing = new HashSet<KeyCode>();
		private static HashSet<KeyCode> releaseNext = new HashSet<KeyCode>();
		private static float fixedAccumulator;

		public const float FrameTime = 1f / 60f;

		public static readonly List<string> Log = new List<string>();

		public static event Action<string> SceneLoaded;

		public static event Action<LogType, string> Logged;

		internal static void WriteLog(LogType type, object message)
		{
			string line = (type == LogType.Log ? "" : type + ": ") + message;
			Log.Add(line);
			Logged?.Invoke(type, line);
		}

		public static void SetDataPath(string folder)
		{
			Directory.CreateDirectory(folder);
			Application.persistentDataPath = folder;
		}

		// Ends every object, kept ones too, and sets the clock, keys and scenes back to a fresh start.
		public static void Reset()
		{
			World.Clear(true);
			scenes.Clear();
			SceneManager.names.Clear();
			SceneManager.pending = null;
			SceneManager.active = new Scene { name = "", buildIndex = -1 };
			pressing.Clear();
			releasing.Clear();
			releaseNext.Clear();
			Input.held.Clear();
			Input.down.Clear();
			Input.up.Clear();
			Time.time = 0f;
			Time.unscaledTime = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			Screen.SetResolution(1920, 1080, true);
			fixedAccumulator = 0f;
			Application.isQuitting = false;
			Log.Clear();
			SceneLoaded = null;
			Logged = null;
			Rewired.ReInput.Reset();
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
			SceneManager.IndexOf(name);
		}

		// Objects made inside build get their fields set before Awake and OnEnable, as a loaded scene's do.
		public static void Build(Action build)
		{
			World.building++;
			try
			{
				build();
			}
			finally
			{
				World.building--;
			}
			foreach (GameObject go in World.objects.Where(o => o.transform.parent == null).ToArray())
			{
				World.Activate(go);
			}
		}

		// An object kept outside the scene, as a prefab: no messages, not found, survives loads; Instantiate makes it live.
		public static GameObject NewPrefab(string name)
		{
			return new GameObject(name, true, null);
		}

		public static void Start(string sceneName)
		{
			SceneManager.LoadScene(sceneName);
			LoadPending();
		}

		private static void LoadPending()
		{
			AsyncOperation operation = SceneManager.pending;
			if (operation == null)
			{
				return;
			}
			if (operation.progress < 0.9f)
			{
				operation.progress = Mathf.Min(0.9f, operation.progress + 0.45f);
				return;
			}
			if (!operation.allowSceneActivation)
			{
				return;
			}
			SceneManager.pending = null;
			World.Clear(false);
			SceneManager.active = new Scene { name = operation.sceneName, buildIndex = SceneManager.IndexOf(operation.sceneName) };
			SceneLoaded?.Invoke(operation.sceneName);
			if (scenes.TryGetValue(operation.sceneName, out Action build))
			{
				Build(build);
			}
			operation.progress = 1f;
			operation.isDone = true;
		}

		public static void Press(KeyCode key)
		{
			pressing.Add(key);
		}

		public static void Release(KeyCode key)
		{
			releasing.Add(key);
		}

		// Pressed in the next frame, released in the one after.
		public static void Tap(KeyCode key)
		{
			pressing.Add(key);
			releaseNext.Add(key);
		}

		public static void Frame()
		{
			Input.down.Clear();
			Input.up.Clear();
			foreach (KeyCode key in releasing)
			{
				if (Input.held.Remove(key))
				{
					Input.up.Add(key);
				}
			}
			foreach (KeyCode key in pressing)
			{
				if (Input.held.Add(key))
				{
					Input.down.Add(key);
				}
			}
			pressing = new HashSet<KeyCode>();
			releasing = releaseNext;
			releaseNext = new HashSet<KeyCode>();

			Time.frameCount++;
			Time.unscaledDeltaTime = FrameTime;
			Time.unscaledTime += FrameTime;
			float delta = FrameTime * Time.timeScale;
			World.SendStarts();
			fixedAccumulator += delta;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				World.SendToRunning("FixedUpdate");
				PhysicsEngine2D.FixedStep(Time.fixedDeltaTime);
				Coroutines.Resume(Coroutines.Phase.FixedUpdate);
			}
			Time.deltaTime = delta;
			Time.time += delta;
			World.SendToRunning("Update");
			World.RunInvokes();
			Coroutines.Resume(Coroutines.Phase.Update);
			MediaEngine.Update(Time.deltaTime, Time.unscaledDeltaTime);
			World.SendToRunning("LateUpdate");
			LoadPending();
			Coroutines.Resume(Coroutines.Phase.EndOfFrame);
			World.DestroyDue();
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !Application.isQuitting; i++)
			{
				Frame();
			}
		}

		public static void Seconds(float seconds)
		{
			Frames(Mathf.CeilToInt(seconds / FrameTime));
		}

		// Something is due later: a scene loading, an Invoke, or a coroutine waiting on time or on a load.
		public static bool Waiting => SceneManager.pending != null || World.invokes.Any(i => i.repeatRate < 0f) || Coroutines.running.Any(c => c.waitingOn is WaitForSeconds || c.waitingOn is WaitForSecondsRealtime || c.waitingOn is AsyncOperation);

		// What the screen shows: the text of every enabled Text on an active object, under no disabled Canvas.
		public static List<string> ScreenTexts()
		{
			return World.FindLive(typeof(UI.Text)).Cast<UI.Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text) && t.GetComponentsInParent<Canvas>().All(c => c.enabled)).Select(t => t.text).ToList();
		}
	}
}
