// The scenes, which Unity's editor would hold as data, built from blank placeholder objects: scene 0 is
// the main menu, scenes 1 and 2 a level each.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// The builders run on every Host.Load and make each object anew; the order of registration sets
/// the scene index, so Level sits at both 1 and 2 and the two levels are built alike.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Host.Scenes.Add(MainMenu);
		Host.Scenes.Add(Level);
		Host.Scenes.Add(Level);
	}

	static void MainMenu()
	{
		AudioSystemAt();
		GameObject menu = Make("Menu");
		Menu script = menu.AddComponent<Menu>();
		GameObject main = Make("MainMenu", parent: menu);
		// Each button calls a Menu method when pressed; the About page and the two level buttons
		// start hidden and are handed to Menu below.
		ButtonAt("Play", main, script.ShowLevelList);
		ButtonAt("About", main, script.About);
		ButtonAt("Quit", main, script.Quit);
		GameObject about = Hidden(Make("About", parent: menu));
		ButtonAt("Back", about, script.ShowMainMenu);
		GameObject[] levels = { Hidden(ButtonAt("Level1", menu, () => script.LoadLevel(1))), Hidden(ButtonAt("Level2", menu, () => script.LoadLevel(2))) };
		// Host.Set takes alternating names and values and fills the Menu fields of those names,
		// private ones included.
		Host.Set(script, "levelList", levels, "mainMenu", main, "about", about, "image", Part<Image>("Fade", menu));
	}

	/// <summary>A level: the player at the origin facing +z, the bot behind the door, the rest in front of it.</summary>
	static void Level()
	{
		AudioSystemAt();
		GameObject wallPieces = Make("WallPieces");
		wallPieces.AddComponent<BulletHit>();
		// Marked as a prefab, wallPieces and its BulletHit stay out of the scene and run only in
		// clones; Player and Projectile are both given this same object.
		Host.Prefab(wallPieces);

		GameObject player = Box(Make("PlayerPrefab", 0, 1, 0, tag: "Player"), 1, 2, 1);
		player.AddComponent<FirstPersonController>();
		// The camera sits at local y 0.6 on a player at y 1, so at world y 1.6, since a child adds
		// its parent's position.
		GameObject view = Make("Camera", 0, 0.6f, 0, player, "MainCamera");
		view.AddComponent<Camera>();
		GameObject weapon = Make("Weapon", 0.3f, 0.4f, 0.5f, player);
		GameObject muzzle = Make("Muzzle", 0, 0, 0.5f, weapon);
		// The bullet holes are ordinary scene objects, not prefabs.
		Add<Player>(player, "muzzle", muzzle.transform, "weapon", weapon.transform, "viewCamera", view.transform,
			"muzzleFlashes", Flashes("MuzzleFlash", muzzle), "bulletHoles", new[] { Make("BulletHole1"), Make("BulletHole2"), Make("BulletHole3") },
			"wallPiecesPrefab", wallPieces);

		GameObject hud = Make("HUD");
		Text health = Part<Text>("Health", hud);
		health.text = "100";
		Text restart = Part<Text>("RestartText", hud);
		restart.text = "Press Space to restart";
		Add<HUD>(hud, "image", Part<Image>("Fade", hud), "restartText", restart, "health", health,
			"damageVignette", Hidden(Part<RawImage>("DamageVignette", hud).gameObject), "crosshair", Part<Image>("Crosshair", hud).gameObject);
		Hidden(restart.gameObject);

		GameObject gameMenu = Make("GameMenu");
		// The background gets no parent, so it is a root object and not a child of GameMenu.
		GameMenu pause = Add<GameMenu>(gameMenu, "background", Part<Image>("GameMenuBackground", null).gameObject);
		ButtonAt("Resume", gameMenu, pause.ResumeGame);
		ButtonAt("Restart", gameMenu, pause.RestartLevel);
		ButtonAt("MainMenu", gameMenu, pause.GotoMainMenu);

		Box(Make("Wall", 0, 1.5f, -8), 8, 3, 0.5f);
		GameObject door = Box(Make("Door", -6, 1.5f, 4), 40, 3, 0.5f);
		// The button is a 1-unit trigger at x -6 near the start; the door it is given is 40 wide
		// along x and 0.5 thick, at z 4, between the player and the bot at z 8.
		Add<DoorOpener>(Box(Make("DoorButton", -6, 0.5f, 0), 1, 1, 1, true), "door", door);

		GameObject bot = Box(Make("EnemyBot", -6, 1, 8, tag: "Enemy"), 1, 2, 1);
		GameObject botMuzzle = Make("BotMuzzle", 0, 0.5f, 0, bot);
		GameObject dieEffect = Make("DieEffect");
		dieEffect.AddComponent<DieEffect>();
		Part<MeshRenderer>("Block1", dieEffect);
		Part<MeshRenderer>("Block2", dieEffect);
		// The two waypoints lie 2 units to either side of the bot's x of -6; its muzzle flash
		// starts hidden.
		Add<EnemyBot>(bot, "dieEffectPrefab", Host.Prefab(dieEffect), "muzzle", botMuzzle.transform,
			"waypoints", new[] { Make("Waypoint1", -8, 1, 8).transform, Make("Waypoint2", -4, 1, 8).transform },
			"muzzleFlash", Hidden(Make("BotMuzzleFlash", parent: botMuzzle)), "smoke", Flashes("Smoke", bot));

		// Both pickups are built at the origin and then taken out of the scene, so they serve only
		// as templates.
		GameObject firstAid = Host.Prefab(FirstAidAt(0, 0, 0)), mine = Host.Prefab(MineAt(0, 0, 0));
		// The crate at x 3 holds a first aid kit and the one at x -3 holds a mine; each crate is
		// also given both prefabs.
		CrateAt("Crate", 3, firstAid, firstAid, mine);
		CrateAt("MineCrate", -3, mine, firstAid, mine);
		MineAt(6, 0.25f, -2);
		FirstAidAt(3, 0.5f, -3);
		Box(Make("Exit", 10, 1, -4, tag: "Exit"), 1, 2, 1, true);

		GameObject projectile = Make("Projectile");
		Add<Projectile>(projectile, "wallPiecesPrefab", wallPieces);
		// The bullet's trigger collider is on a child; Host passes trigger contacts up through the
		// parents, so Projectile receives them.
		Box(Make("EnemyBullet", parent: projectile), 0.2f, 0.2f, 0.2f, true);
		// The turret at (-12, 1, -4) is given an interval of 3 and the +x direction, so its line
		// passes LineOfFire at x -7 toward TurretWall at x -2 on the same z.
		Add<ProjectileShooter>(Box(Make("Turret", -12, 1, -4, tag: "Respawn"), 1, 1, 1), "projectilePrefab", Host.Prefab(projectile),
			"smokePrefab", Host.Prefab(Make("TurretSmoke")), "shootInterval", 3f, "shootDirection", new Vector3(1, 0, 0));
		Make("LineOfFire", -7, 1, -4);
		Box(Make("TurretWall", -2, 1.5f, -4), 0.5f, 3, 2);

		GameObject water = Make("Water", 0, 0, -6);
		water.AddComponent<MeshRenderer>();
		water.AddComponent<AnimateTexCoord>();
		water.AddComponent<ForceRenderQueue>();
		Make("Sprite", 2, 1, -5).AddComponent<Billboard>();
	}

	static void AudioSystemAt()
	{
		GameObject made = Make("AudioSystem");
		// The first AudioSource added becomes audioSource and the second audioMusicSource.
		AudioSystem audio = Add<AudioSystem>(made, "audioSource", made.AddComponent<AudioSource>(), "audioMusicSource", made.AddComponent<AudioSource>());
		// Each public AudioClip field of AudioSystem gets a clip named after that field, so a
		// played sound prints the field's name.
		foreach (var clip in typeof(AudioSystem).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
		{
			clip.SetValue(audio, new AudioClip { name = clip.Name });
		}
	}

	static GameObject ButtonAt(string name, GameObject parent, Action onClick)
	{
		Image made = Part<Image>(name, parent);
		// Here onClick is a plain Action, so it is replaced, not added to.
		made.gameObject.AddComponent<Button>().onClick = onClick;
		return made.gameObject;
	}

	static void CrateAt(string name, float x, GameObject contents, GameObject firstAid, GameObject mine)
	{
		GameObject crate = Box(Make(name, x, 0.5f, 2, tag: "Enemy"), 1, 1, 1);
		// Each crate gets a debris prefab of its own, while smokePrefab is a live ParticleSystem
		// on a child of the crate.
		Add<Crate>(crate, "contentsPrefab", contents, "healthPrefab", firstAid, "minePrefab", mine,
			"debrisPrefab", Host.Prefab(Make("Debris")), "smokePrefab", Part<ParticleSystem>("CrateSmoke", crate));
	}

	static GameObject MineAt(float x, float y, float z)
	{
		GameObject mine = Box(Make("Mine", x, y, z, tag: "Mine"), 1, 0.5f, 1, true);
		mine.AddComponent<MeshRenderer>();
		// Returns the GameObject, not the Mine component, so the result can be passed to
		// Host.Prefab.
		return Add<Mine>(mine, "explodeInSeconds", 1f, "explosion", Hidden(Make("Explosion", parent: mine)), "muzzleFlashes", Flashes("Flash", mine)).gameObject;
	}

	static GameObject FirstAidAt(float x, float y, float z) => Box(Make("FirstAid", x, y, z, tag: "FirstAid"), 1, 1, 1, true);

	/// <summary>Three hidden frames with a renderer each, for Player.AnimateMuzzleFlash.</summary>
	static GameObject[] Flashes(string name, GameObject parent) => Enumerable.Range(1, 3).Select(i => Hidden(Part<MeshRenderer>(name + i, parent).gameObject)).ToArray();

	/// <summary>
	/// With a parent, the coordinates are relative to it; with none, the object is a root at those
	/// world coordinates.
	/// </summary>
	static GameObject Make(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null, string tag = "Untagged")
	{
		var made = new GameObject(name) { tag = tag };
		made.transform.parent = parent?.transform;
		made.transform.localPosition = new Vector3(x, y, z);
		return made;
	}

	static T Part<T>(string name, GameObject parent) where T : Component, new() => Make(name, parent: parent).AddComponent<T>();

	/// <summary>
	/// Adds T, then fills its fields from the alternating name and value arguments.
	/// </summary>
	static T Add<T>(GameObject made, params object[] namesAndValues) where T : Component, new() => Host.Set(made.AddComponent<T>(), namesAndValues);

	static GameObject Box(GameObject made, float x, float y, float z, bool trigger = false)
	{
		BoxCollider box = made.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return made;
	}

	static GameObject Hidden(GameObject made)
	{
		// An inactive object's scripts get no Awake or Update until it and all its parents are
		// active.
		made.SetActive(false);
		return made;
	}
}
