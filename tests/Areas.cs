// Level scenes as the game loads them into one another: each holds Level's parts, the scene's fade, game over screen,
// music and translations, and a LevelStartScript with the level's entrances, which places Zoe, the camera and the
// background when the scene loads. Rooms are 40 wide: room n has its camera at (20 + 40 n, 10) and ground under it.
// Her block and bubble spells' prefabs are here too, for the levels where she casts them.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Areas
{
	// Registers a level scene of the given rooms, with Zoe and the camera where the scene file puts them (x 1, the
	// first room) until the start script places them, then what the job adds.
	public static void Register(string name, int rooms, Entrances[] entrances, Action content = null)
	{
		Host.RegisterScene(name, Build(rooms, entrances, content));
	}

	// The same scene's build, for a test that registers it its own way (e.g. FrontEnd.Open).
	public static Action Build(int rooms, Entrances[] entrances, Action content = null)
	{
		return () =>
		{
			Level.Managers();
			Level.Ground(20f, -1f, 40f, 2f);
			// The far background moves a quarter of the camera's slide.
			GameObject background = new GameObject("BackgroundGFX1");
			background.transform.position = Background(0);
			Level.Camera(Room(0)).parallaxObject = background;
			Level.New<ParallaxSystem>("ParallaxSystem").parallaxHorizontalDivider = 4f;
			Zoe = Level.Zoe(new Vector2(1f, Level.StandY(0f)));
			for (int room = 1; room < rooms; room++)
			{
				Level.Ground(20f + 40f * room, -1f, 40f, 2f);
			}
			Managers();
			Level.New<LevelStartScript>("LevelStart").entrances.AddRange(entrances);
			content?.Invoke();
		};
	}

	// The managers a level scene holds beside Level's: the fade, the game over screen, the music, the cutscene borders,
	// the HUD's popups with the translations and the closed pause menu.
	static void Managers()
	{
		new GameObject("FadeManager", typeof(RectTransform)).AddComponent<FadeManager>();
		GameOverManager over = Level.New<GameOverManager>("GameOverManager");
		over.gameOverNode = Level.Child("GameOver", over.transform);
		over.arrowObject = Level.Child("Arrow", over.gameOverNode.transform);
		over.texts = new[] { Level.Child("Retry", over.gameOverNode.transform).AddComponent<Text>(), Level.Child("Quit", over.gameOverNode.transform).AddComponent<Text>() };
		Level.Music();
		CutsceneBorders borders = Level.New<CutsceneBorders>("CutsceneBorders");
		borders.parentNode = Level.Child("Borders", borders.transform);
		borders.topBorder = Level.Child("Top", borders.parentNode.transform);
		borders.botBorder = Level.Child("Bottom", borders.parentNode.transform);
		WorldPieces.Popups();
		Pause = WorldPieces.Pause();
	}

	// Zoe in the scene last built, whose parts a job may set as her scene does.
	public static GameObject Zoe { get; private set; }

	// The pause menu of the scene last built, whose map prefab a job may add pieces to.
	public static PauseManager Pause { get; private set; }

	// Loads a registered level scene as the game's first, and waits out the fade in, after which she can move.
	public static void Start(string name)
	{
		Host.Start(name);
		Host.Seconds(1.5f);
	}

	// An entrance in a room: Zoe standing at x facing right (1) or left (-1), the camera on that room.
	public static Entrances Entrance(float x, int room, int direction = 1, bool save = false)
	{
		return new Entrances { playerPosition = new Vector2(x, Level.StandY(0f)), cameraPosition = Room(room), parallaxPosition = Background(room), startDirection = direction, saveGameWhenEntering = save };
	}

	// The camera's place on room n.
	public static Vector2 Room(int room)
	{
		return new Vector2(20f + 40f * room, 10f);
	}

	// Zoe walks right, with the key held, until she is past x (at most 10 s).
	public static void WalkRightTo(float x)
	{
		Host.Press(KeyCode.RightArrow);
		for (int i = 0; i < 600 && pl_Movement.instance.transform.position.x < x; i++)
		{
			Host.Frame();
		}
		Host.Release(KeyCode.RightArrow);
		Host.Frame();
	}

	// Where the background stands when the camera is on room n.
	public static Vector2 Background(int room)
	{
		return new Vector2(20f + 10f * room, 10f);
	}

	// A trigger box on the ground centred at x, as the scene's event and hazard zones are.
	public static GameObject Zone(string name, float x, float width, float height = 4f, int layer = 0)
	{
		GameObject zone = new GameObject(name);
		zone.layer = layer;
		zone.transform.position = new Vector2(x, height / 2f);
		BoxCollider2D box = zone.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = true;
		return zone;
	}

	// The step an event chain starts with when Zoe walks into its zone, and the step it passes on to.
	public static T Chain<T>(string name, float x, float width) where T : EventBase
	{
		GameObject zone = Zone(name, x, width);
		zone.AddComponent<EventTriggerEnter>().nextInLine = zone.AddComponent<T>();
		return zone.GetComponent<T>();
	}

	// Her block spell as its prefab holds it: a box 1.5 wide that falls, its checks around it.
	public static GameObject Block()
	{
		GameObject prefab = Spell("Block", new Vector2(1.5f, 1.5f));
		Rigidbody2D body = prefab.GetComponent<Rigidbody2D>();
		body.gravityScale = 5f;
		body.constraints = RigidbodyConstraints2D.FreezeRotation;
		GenericBlockScript script = prefab.AddComponent<GenericBlockScript>();
		script.groundBelowMask = LayerMask.GetMask("Ground");
		script.rightCheck = Point(prefab, 0.8f, 0f);
		script.leftCheck = Point(prefab, -0.8f, 0f);
		script.groundChecks = new[] { Point(prefab, -0.7f, -0.8f), Point(prefab, 0.7f, -0.8f) };
		script.playerChecks = new[] { Point(prefab, -0.7f, 0.85f), Point(prefab, 0.7f, 0.85f) };
		script.playerBelowChecks = new[] { Point(prefab, -0.7f, -0.85f), Point(prefab, 0.7f, -0.85f) };
		script.allSideChecks = new[] { Point(prefab, -0.8f, 0.7f), Point(prefab, -0.8f, -0.7f), Point(prefab, 0.8f, 0.7f), Point(prefab, 0.8f, -0.7f) };
		script.waterChecks = new[] { Point(prefab, 0f, 0.7f), Point(prefab, 0f, -0.7f) };
		script.waterPlayerChecks = new[] { Point(prefab, -0.7f, 0.9f), Point(prefab, 0.7f, 0.9f) };
		Menus.Fill(script, 2);
		return prefab;
	}

	// Her bubble spell as its prefab holds it, with its trap.
	public static GameObject Bubble()
	{
		GameObject prefab = Spell("Bubble", new Vector2(1.5f, 1f));
		prefab.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		BubbleScript bubble = prefab.AddComponent<BubbleScript>();
		bubble.destroyLayers = LayerMask.GetMask("Ground");
		Level.Child("Trap", prefab.transform).AddComponent<BubbleTrapScript>();
		Menus.Fill(bubble, 2);
		// Nothing is trapped in a new bubble.
		bubble.trappedObject = null;
		return prefab;
	}

	// A spell's prefab: a solid body on the ground layer, which she stands on.
	static GameObject Spell(string name, Vector2 size)
	{
		GameObject prefab = Host.NewPrefab(name);
		prefab.layer = Level.GroundLayer;
		prefab.AddComponent<SpriteRenderer>();
		prefab.AddComponent<Animator>();
		prefab.AddComponent<BoxCollider2D>().size = size;
		prefab.AddComponent<Rigidbody2D>();
		return prefab;
	}

	static Transform Point(GameObject spell, float x, float y)
	{
		Transform point = Level.Child("Check", spell.transform).transform;
		point.localPosition = new Vector2(x, y);
		return point;
	}
}
