// The game's start, doing what Unity's editor does for it: builds the scenes Main and Level_01
// on the engine stand-in, wires each object, and plays the player's commands from standard input.
using System;
using System.Linq;
using UnityEngine;

public static class Play {
	public static void Main() {
		Start();
		// Commands run until input ends or Application.Quit sets hasQuit; the closing look prints
		// the final state either way.
		for (string line; !Application.hasQuit && (line = Console.ReadLine()) != null;) Do(line);
		Do("look");
		if (Application.hasQuit) Console.WriteLine("The player quit.");
	}

	public static void Start() {
		// Application.LoadLevel looks builders up in this table, so a later LoadLevel of either
		// name rebuilds that scene from scratch.
		Application.levels["Main"] = MainScene;
		Application.levels["Level_01"] = Level01;
		Engine.Start("Main");
	}

	/// <summary>
	/// The command is split on single spaces and the first word is matched; an unknown word does
	/// nothing, a missing argument throws IndexOutOfRangeException and a non-number throws
	/// FormatException. For example, "hold d 0.5" keeps d down for 30 frames.
	/// </summary>
	public static void Do(string command) {
		var c = command.Split(' ');
		switch (c[0]) {
			// Coordinates are screen pixels, 60 to a world unit (orthographicSize 5 over a height
			// of 600), measured from (400, 300): pixel (220, 180) becomes world ((220 - 400) / 60,
			// (180 - 300) / 60) = (-3, -2). One frame runs so that hover enter and exit fire.
			case "mouse": Input.mousePosition = new Vector3(float.Parse(c[1]), float.Parse(c[2]), 0); Frames(0); break;
			// "click 0" becomes the key mouse0, which is what Input.GetMouseButtonDown and
			// GetMouseButtonUp read.
			case "click": Hold("mouse" + c[1], 0); break;
			case "press": Hold(c[1], 0); break;
			case "hold": Hold(c[1], float.Parse(c[2])); break;
			case "wait": Frames(float.Parse(c[1])); break;
			case "look": Look(); break;
		}
	}

	/// <summary>
	/// Input.lastKeys is copied at the end of each Frame, so GetKeyDown holds only in the first
	/// held frame and GetKeyUp only in the frame after the key is removed; the final Frames(0) is
	/// the frame that delivers the release.
	/// </summary>
	static void Hold(string key, float seconds) {
		Input.keys.Add(key);
		Frames(seconds);
		Input.keys.Remove(key);
		Frames(0);
	}

	static void Frames(float seconds) {
		// Frames run at 60 per second to match Time.deltaTime of 1/60: 0.5 s gives 30 frames, and
		// 0 s still gives one frame because of Math.Max.
		for (int i = 0; i < Math.Max(1, Math.Round(seconds * 60)); i++) Engine.Frame();
	}

	/// <summary>
	/// Prefabs never appear here, since Prefab took them off Engine.objects; the drawn lines are
	/// what OnGUI and OnDrawGizmos produced in the last frame.
	/// </summary>
	static void Look() {
		Console.WriteLine("level " + Application.loadedLevelName);
		foreach (var g in Engine.objects.Where(g => g.activeInHierarchy)) Console.WriteLine(g.name + " " + g.transform.position);
		var aim = UnityEngine.Object.FindObjectOfType(typeof(LineRenderer)) as LineRenderer;
		if (aim != null && aim.enabled) Console.WriteLine("aim " + string.Join(" ", aim.positions));
		foreach (var d in Engine.drawn) Console.WriteLine("drawn " + d);
	}

	// Art and sound are blank placeholders: named pictures, textures and silent sources.
	static GameObject Picture(string name, GameObject parent, bool shown = true) {
		// A hidden picture also hides everything parented under it, because activeInHierarchy
		// checks each parent in turn.
		var g = Thing(name, 0, 0, parent);
		g.SetActive(shown);
		return g;
	}

	static Texture Art(string name) { return new Texture { name = name }; }

	static AudioSource Sound(GameObject g) { return g.AddComponent<AudioSource>(); }

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent; the
	/// GameObject constructor has already added the object to Engine.objects.
	/// </summary>
	static GameObject Thing(string name, float x, float y, GameObject parent = null, string tag = "Untagged") {
		var g = new GameObject(name) { tag = tag };
		g.transform.parent = parent == null ? null : parent.transform;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>
	/// The depth of 1 gives every box a z extent, which Physics.Overlap needs because it compares
	/// all three axes. Raycasts and CharacterController.Move see only non-trigger boxes, and
	/// Engine.Triggers needs at least one trigger in a pair.
	/// </summary>
	static T Box<T>(GameObject g, float width, float height, bool trigger) where T : Collider, new() {
		var c = g.AddComponent<T>();
		c.size = new Vector3(width, height, 1);
		c.isTrigger = trigger;
		return c;
	}

	static GameObject Button(string name, ButtonLogic.ButtonTypes type, float x, float y, GameObject parent = null) {
		var g = Thing(name, x, y, parent);
		// At z -1 with depth 1, the button's front is at -1.5, so Engine.Mouse, which picks the
		// overlapping collider with the smallest front z, chooses it over a box at z 0.
		g.transform.localPosition.z = -1;
		// 3 by 0.8 units is 180 by 48 pixels, so the Start button at (0, 1) covers x 310 to 490
		// and y 336 to 384.
		Box<BoxCollider>(g, 3, 0.8f, true);
		var b = g.AddComponent<ButtonLogic>();
		b.buttonType = type;
		b.buttonSound = Sound(g);
		b.buttonIdle = Picture(name + " idle", g);
		b.buttonHover = Picture(name + " hover", g, false);
		b.buttonPressed = Picture(name + " pressed", g, false);
		return g;
	}

	/// <summary>
	/// Off Engine.objects, the object is missed by every Active query, so it never wakes, updates,
	/// collides or gets found; Instantiate copies its components onto a new, registered object.
	/// </summary>
	static GameObject Prefab(GameObject g) {
		Engine.objects.Remove(g);
		return g;
	}

	// Buttons on an 800 by 600 screen: Start (400, 360), Fullscreen (400, 300), Quit (400, 240);
	// Next (520, 120) and Replay (280, 120) once a level is over.
	static void MainScene() {
		// The camera sits at the origin, so pixel (400, 300) maps to world (0, 0).
		Thing("Main Camera", 0, 0).AddComponent<Camera>().transform.localPosition.z = -10;
		var logic = Thing("GameLogic", 0, 0);
		var game = logic.AddComponent<GameLogic>();
		game.voiceClips = Enumerable.Range(0, 10).Select(i => Sound(logic)).ToArray();
		game.missionAccomp = Prefab(Thing("Mission accomplished", 0, 0));
		game.winTexture = Art("win");
		game.crossHairCursor = Art("crosshair");
		logic.AddComponent<ScoreKeeping>().guiyStyle = new GUIStyle();
		var menu = logic.AddComponent<NextReplayMenu>();
		menu.nextButton = Button("Next", ButtonLogic.ButtonTypes.next, 2, -3, logic);
		menu.replayButton = Button("Replay", ButtonLogic.ButtonTypes.restart, -2, -3, logic);
		// This runs while the scene is built, before the first Frame, so it comes before any
		// behaviour's Awake or Start.
		menu.DisableMenu();
		Button("Start", ButtonLogic.ButtonTypes.start, 0, 1);
		Button("Fullscreen", ButtonLogic.ButtonTypes.fullscreen, 0, 0);
		Button("Quit", ButtonLogic.ButtonTypes.quit, 0, -1);
	}

	// A room from (-5, -4) to (5, 4), with a gap in its right wall from y 1 to 2 and an OuterWall beyond.
	// The player stands at (-3, -2), at screen pixel (220, 180); the enemies above it, the window and
	// the barrel to its right, the hostage near the barrel.
	static void Level01() {
		Thing("Main Camera", 0, 0).AddComponent<Camera>().transform.localPosition.z = -10;
		// The walls are solid, so rays reflect off them and the player can't walk through them;
		// the top and bottom walls span x -5.5 to 5.5 and cover the corners.
		Box<BoxCollider>(Thing("Wall top", 0, 4.25f, null, "Wall"), 11, 0.5f, false);
		Box<BoxCollider>(Thing("Wall bottom", 0, -4.25f, null, "Wall"), 11, 0.5f, false);
		Box<BoxCollider>(Thing("Wall left", -5.25f, 0, null, "Wall"), 0.5f, 8, false);
		// This piece spans y -4 to 1 (centre -1.5, height 5), and the high piece spans y 2 to 4
		// (centre 3, height 2).
		Box<BoxCollider>(Thing("Wall right low", 5.25f, -1.5f, null, "Wall"), 0.5f, 5, false);
		Box<BoxCollider>(Thing("Wall right high", 5.25f, 3, null, "Wall"), 0.5f, 2, false);
		// The OuterWall spans y -5 to 5 at x 6 to 6.5, so a ray leaving through the gap meets it.
		Box<BoxCollider>(Thing("OuterWall", 6.25f, 0, null, "OuterWall"), 0.5f, 10, false);

		var player = Thing("Player", -3, -2, null, "Player");
		var controller = player.AddComponent<PlayerController>();
		controller.gunFire = Sound(player);
		controller.gunLock = Sound(player);
		controller.gunUnlock = Sound(player);
		controller.footsteps = Sound(player);
		controller.theme1 = Sound(player);
		controller.theme2 = Sound(player);
		controller.standing = Picture("Player standing", player);
		controller.locked = Picture("Player locked", player, false);
		var reflection = player.AddComponent<RaycastReflection>();
		reflection.fuckingStyle = new GUIStyle();
		reflection.buttonPress = Sound(player);
		reflection.qButton = Art("q");
		reflection.qButtonPressed = Art("q pressed");
		reflection.eButton = Art("e");
		reflection.eButtonPressed = Art("e pressed");
		// The bullet's 0.3 trigger box lets Engine.Triggers report each enemy, hostage or barrel
		// box it enters.
		var bullet = Prefab(Thing("Bullet", 0, 0, null, "Bullet"));
		Box<BoxCollider>(bullet, 0.3f, 0.3f, true);
		bullet.AddComponent<BulletBehaviour>();
		reflection.bullet = bullet;
		// Look reports this LineRenderer as the aim whenever it is enabled.
		player.AddComponent<LineRenderer>();
		// CharacterController derives from Collider, so Box can size it; it is solid.
		Box<CharacterController>(player, 0.5f, 0.5f, false);
		player.AddComponent<Animator>();
		player.AddComponent<Paralaxing>().linkedBackgroundTransform = Thing("Background", 0, 0).transform;

		Enemy(-3, 1);
		// The walker starts at y 3 and moves between waypoints at y 3.5 and 2.5; at EnemyAI's
		// default speed of 1, its first 0.5 units take 30 frames.
		var walker = Enemy(-3, 3);
		var ai = walker.AddComponent<EnemyAI>();
		ai.wayPoints = new[] { Thing("WayPoint 1", -3, 3.5f), Thing("WayPoint 2", -3, 2.5f) }.Select(w => w.AddComponent<WayPointGizmo>().transform).ToArray();

		var hostage = Thing("Hostage", 3, 1, null, "Hostage");
		Box<BoxCollider>(hostage, 0.6f, 0.6f, true);
		var saved = hostage.AddComponent<HostageBehaviour>();
		saved.deathSound = Sound(hostage);
		saved.aliveSkin = Picture("Hostage alive", hostage);
		saved.deadSkin = Picture("Hostage dead", hostage, false);

		var barrel = Thing("Barrel", 3, -2, null, "Barrel");
		Box<BoxCollider>(barrel, 0.6f, 0.6f, true);
		var explosive = barrel.AddComponent<BarrelBehaviour>();
		// The explosion starts as a hidden child of the barrel, and the barrel's Animator starts
		// disabled.
		explosive.explosion = Picture("Explosion", barrel, false);
		explosive.explosion.AddComponent<ExplosionBehaviour>();
		explosive.animator = barrel.AddComponent<Animator>();
		explosive.animator.enabled = false;
		explosive.explosionSound = Sound(barrel);

		// The window lies on y -2 between the player and the barrel; being a trigger, it never
		// stops a raycast and only learns of the bullet through OnTriggerEnter.
		var window = Thing("Window", 0, -2);
		Box<BoxCollider>(window, 0.2f, 1, true);
		var glass = window.AddComponent<WindowBreak>();
		glass.shards = window.AddComponent<ParticleSystem>();
		glass.glassBreak = Sound(window);

		var tv = Thing("TV", -4.5f, 3.5f).AddComponent<TVGlare>();
		tv.spriteRend = Picture("TV glare", tv.gameObject);
		tv.enemyBody1 = Picture("TV enemy", tv.gameObject);
		tv.enemyBody2 = Picture("TV enemy off", tv.gameObject, false);
		tv.enemyBody3 = Picture("TV dead enemy off", tv.gameObject, false);
		tv.enemyBody4 = Picture("TV dead enemy", tv.gameObject, false);

		var tutorial = Thing("Tutorial", 0, 3).AddComponent<Tutorial>();
		tutorial.tutSound = Sound(tutorial.gameObject);
		tutorial.texture1 = Picture("Tutorial move", tutorial.gameObject);
		tutorial.texture2 = Picture("Tutorial lock", tutorial.gameObject, false);
		tutorial.texture3 = Picture("Tutorial bounces", tutorial.gameObject, false);
		tutorial.texture4 = Picture("Tutorial unlock", tutorial.gameObject, false);
		tutorial.texture5 = Picture("Tutorial shoot", tutorial.gameObject, false);

		var escape = Thing("EscapeMenu", 0, 0).AddComponent<EscapeMenu>();
		// The buttons below are children of the hidden menu, so Engine.Mouse ignores them until
		// the menu is shown.
		escape.menu = Picture("Escape menu", escape.gameObject, false);
		Button("Continue", ButtonLogic.ButtonTypes.continueButton, 0, 1, escape.menu);
		Button("Restart", ButtonLogic.ButtonTypes.restart, 0, 0, escape.menu);
		Button("Main Menu", ButtonLogic.ButtonTypes.quitToMainMenu, 0, -1, escape.menu);
	}

	static GameObject Enemy(float x, float y) {
		// BulletBehaviour.OnTriggerEnter looks for the Enemy tag and this trigger box.
		var g = Thing("Enemy", x, y, null, "Enemy");
		Box<BoxCollider>(g, 0.6f, 0.6f, true);
		var e = g.AddComponent<EnemyBehaviour>();
		e.deathSound = Sound(g);
		e.aliveSkin = Picture("Enemy alive", g);
		e.deadSkin = Picture("Enemy dead", g, false);
		return g;
	}
}
