// The example host, in the Unity player's place: it builds each level that Application.LoadLevel names
// from the game's own behaviours, with blank placeholder art named after the field that holds it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Levels
{
	/// <summary>
	/// Maps each level name to the method that builds it. Start hands Engine a lambda that indexes
	/// this map, so loading a name that is not listed here throws KeyNotFoundException.
	/// </summary>
	static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
	{
		["MainMenu"] = MainMenu, ["intro"] = Intro, ["mainGame"] = MainGame, ["EndScreen"] = EndScreen,
	};

	// Starts the game afresh at a level, with nothing stored and a set random seed.
	public static void Start(string level, int seed)
	{
		// Engine, PlayerPrefs, Time and Random are static. Without these resets, a stored value, a
		// time scale or a quit flag left by an earlier run would carry into this one. Setting the
		// seed replaces the generator, so equal seeds repeat the same random picks.
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.seed = seed;
		Time.timeScale = 1;
		Engine.quit = false;
		// Must be set before Load, which calls it at once to build the level.
		Engine.build = name => builders[name]();
		Engine.Load(level);
	}

	// Runs frames of 0.02 s for that long with the keys held ("W+D"), clicking a button in the first.
	public static void Run(double seconds, string keys = "", string click = null)
	{
		// Empty names are dropped, so "" holds no key. Each name must match a KeyCode member
		// exactly, or Enum.Parse throws ArgumentException.
		var held = keys.Split('+', StringSplitOptions.RemoveEmptyEntries).Select(Enum.Parse<KeyCode>).ToArray();
		// The frame count is seconds/0.02 rounded, and at least one. For example, 1 s gives 50
		// frames, while 0.01 s rounds to 0 and so gives 1. The loop stops early once the game
		// quits, and the click is offered only in the first frame.
		for (int i = 0; i < Math.Max(1, Math.Round(seconds / 0.02)) && !Engine.quit; i++)
			Engine.Frame(0.02f, held, i == 0 ? click : null);
	}

	static Texture Tex(string name) => new Texture { name = name, width = 256, height = 256 };
	static Material Mat(string name) => new Material { name = name };

	/// <summary>
	/// Every object sits at height 0. The parent is set after the position and attaching does not
	/// move it, so x and z are world coordinates even for a child.
	/// </summary>
	static GameObject Obj(string name, string tag = "Untagged", float x = 0, float z = 0, Transform parent = null)
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.position = new Vector3(x, 0, z);
		g.transform.parent = parent;
		return g;
	}

	/// <summary>
	/// The box is always 2 high, and a depth of 0 makes the footprint square, so Box(g, 2, true)
	/// gives a 2 by 2 by 2 trigger.
	/// </summary>
	static BoxCollider Box(GameObject g, float width, bool trigger = false, float depth = 0)
	{
		var b = g.AddComponent<BoxCollider>();
		b.size = new Vector3(width, 2, depth > 0 ? depth : width);
		b.isTrigger = trigger;
		return b;
	}

	static GameObject Item(List<Transform> list, string tag, float x, float z, float width, bool trigger)
	{
		var g = Obj(tag, tag, x, z);
		list.Add(g.transform);
		Box(g, width, trigger);
		return g;
	}

	// The spawn marker of zone 1..9, numbered like a 3x3 grid from the north-west (north is +z).
	public static Vector3 Zone(int zone) => new Vector3((zone - 1) % 3 * 20 - 20, 0, 20 - (zone - 1) / 3 * 20);

	static List<Texture> Pages() => new List<Texture> { Tex("page1"), Tex("page2"), Tex("page3") };

	static void MainMenu()
	{
		var menu = Obj("menu").AddComponent<mainMenu>();
		menu.gameSkin = new GUISkin();
		menu.background = Tex("background");
		menu.credits = Tex("credits");
		menu.howTo = Tex("howTo");
	}

	static void Intro()
	{
		var pages = Obj("intro").AddComponent<intro>();
		pages.gameSkin = new GUISkin();
		pages.pages = Pages();
		pages.switchTime = pages.switchIncr = 5;
	}

	static void EndScreen()
	{
		var end = Obj("endScreen").AddComponent<endScreen>();
		end.gameSkin = new GUISkin();
		end.pages = Pages();
		end.lost = Tex("lost");
		end.switchTime = end.switchIncr = 5;
	}

	static void MainGame()
	{
		// The camera has no SpriteRenderer of its own, so GetComponentInChildren on it finds this
		// child, which Program and the tests read as the bullet display.
		var cam = Obj("Main Camera", "MainCamera");
		Obj("bullets", parent: cam.transform).AddComponent<SpriteRenderer>();

		var player = Obj("player", "Player");
		var stats = player.AddComponent<playerStats>();
		stats.camX_Offset = stats.camZ_Offset = 2;
		stats.camY_Offset = 15;
		stats.camSpeed = 0.3f;
		stats.moveSpeed = 5;
		(stats.rev5, stats.rev4, stats.rev3, stats.rev2, stats.rev1, stats.rev0) = (new Sprite { name = "rev5" },
			new Sprite { name = "rev4" }, new Sprite { name = "rev3" }, new Sprite { name = "rev2" }, new Sprite { name = "rev1" }, new Sprite { name = "rev0" });
		stats.flash = Tex("flash");
		stats.key = Tex("key");
		stats.dumpster = Mat("dumpster");
		stats.dumpster_occ = Mat("dumpster_occ");
		stats.gunShot = player.AddComponent<AudioSource>();
		stats.footsteps = player.AddComponent<AudioSource>();
		stats.herCol = Box(player, 1);
		var sprite = Obj("sprite", parent: player.transform);
		stats.herSprite = sprite.AddComponent<SpriteRenderer>();
		stats.theSprite = sprite.transform;
		stats.herAnim = sprite.AddComponent<Animator>();
		// A 2-wide trigger box around the player that carries the interaction behaviour. Its
		// overlaps with keys, gates and hiding spots send trigger messages to that behaviour.
		stats.actTrig = Obj("actTrig", parent: player.transform);
		stats.actTrig.AddComponent<interaction>().empty = Mat("empty");
		Box(stats.actTrig, 2, true);
		var pointer = Obj("arrow", parent: player.transform).AddComponent<arrow>();
		pointer.mR = pointer.gameObject.AddComponent<MeshRenderer>();
		// The player and its children leave the scene. Object.Instantiate copies them back in and
		// points fields such as herSprite and actTrig at the copied children.
		Engine.Prefab(player);

		var end = Engine.Prefab(Obj("exit", "Finish"));
		Box(end, 2, true);

		var control = Obj("gameControl").AddComponent<gameControl>();
		control.zones = new List<int> { 1, 2, 3, 4, 6, 7, 8, 9 };
		control.player = player;
		control.end = end;
		// Zone 5, the centre (0, 0, 0), is left out. Zone 1 is at (-20, 0, 20) and zone 9 at (20,
		// 0, -20), and each marker is a child of gameControl tagged zone1, zone2 and so on.
		foreach (var z in control.zones)
			Obj("marker", "zone" + z, Zone(z).x, Zone(z).z, control.transform);

		var mob = Obj("mobster", "mob");
		Box(mob, 1);
		var guard = mob.AddComponent<mobsterControl>();
		guard.NMA = mob.AddComponent<NavMeshAgent>();
		guard.footsteps = mob.AddComponent<AudioSource>();
		guard.yell = mob.AddComponent<AudioSource>();
		guard.mob1 = new RuntimeAnimatorController { name = "mob1" };
		guard.mob2 = new RuntimeAnimatorController { name = "mob2" };
		guard.fieldOfView = 90;
		Obj("sprite", parent: mob.transform).AddComponent<Animator>();
		Engine.Prefab(mob);

		// One more of each than the largest count that a difficulty asks for.
		var zone = Obj("zoneControl").AddComponent<zoneControl>();
		// Keys stand at x = -15, -5, 5 and 15 on z = 10 as 1-wide triggers. The gates below are
		// solid 2-wide boxes at x = -20 to 20, in steps of 10, on z = -10.
		for (int i = 0; i < 4; i++)
			Item(zone.keyList, "key", i * 10 - 15, 10, 1, true);
		for (int i = 0; i < 5; i++)
		{
			var g = Item(zone.gateList, "gate", i * 10 - 20, -10, 2, false);
			g.AddComponent<MeshRenderer>();
			g.AddComponent<AudioSource>();
			g.AddComponent<gate>();
		}
		// Hiding spots stand at x = -21 to 21, in steps of 6, on z = 30, and all share the one
		// dumpster material object.
		for (int i = 0; i < 8; i++)
			Item(zone.hideList, "hidingSpot", i * 6 - 21, 30, 1.5f, true).AddComponent<MeshRenderer>().material = stats.dumpster;
		// Six spawns stand at x = -30 to 30, in steps of 12, on z = -40, each with its patrols
		// disabled and two child nodes. For example, the first spawn at (-30, 0, -40) has nodes at
		// (-26, 0, -40) and (-26, 0, -36).
		for (int i = 0; i < 6; i++)
		{
			var spawn = Obj("spawn", "Untagged", i * 12 - 30, -40);
			zone.mobList.Add(spawn.transform);
			var route = spawn.AddComponent<patrols>();
			route.enabled = false;
			route.mobster = mob;
			Obj("node", "Untagged", i * 12 - 26, -40, spawn.transform);
			Obj("node", "Untagged", i * 12 - 26, -36, spawn.transform);
		}

		// The north and south walls are 91 wide along x and 1 deep, and the east and west walls
		// are 1 wide and 91 deep, so together they close a square around the zones.
		foreach (var (x, z, width, depth) in new[] { (0, 45, 91, 1), (0, -45, 91, 1), (45, 0, 1, 91), (-45, 0, 1, 91) })
		{
			var wall = Obj("wall", "Untagged", x, z).AddComponent<wallRandomization>();
			wall.mesh = wall.gameObject.AddComponent<MeshRenderer>();
			wall.matList = new List<Material> { Mat("bricks"), Mat("concrete") };
			Box(wall.gameObject, width, false, depth);
		}

		var music = Obj("music").AddComponent<musicControl>();
		music.gameObject.AddComponent<AudioSource>();
		music.songs = new List<AudioClip> { new AudioClip { name = "song1" }, new AudioClip { name = "song2" } };

		var pause = Obj("pauseMenu").AddComponent<pauseMenu>();
		pause.gameSkin = new GUISkin();
		pause.pauseOverlay = Tex("pauseOverlay");
	}
}
