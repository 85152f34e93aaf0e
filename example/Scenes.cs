// The game's scenes, built in code the way their scene files would be: the objects, where they stand,
// their components and inspector values. No art here: a placeholder is an empty object.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	/// <summary>
	/// Engine.Load removes the old objects and then runs the builder stored under the name;
	/// GameOver holds a single object carrying GOS.
	/// </summary>
	public static void Register() {
		// One level stands in for each of the game's levels.
		Engine.scenes["MainScene"] = Level;
		Engine.scenes["Level01"] = Level;
		Engine.scenes["FloatingFloor"] = Level;
		Engine.scenes["GameOver"] = () => Make("GameOverScreen", 0, 0, 0).AddComponent<GOS>();
	}

	static void Level() {
		// A centre of -0.5 and a height of 1 put the floor's top at y 0.
		Box(Make("Floor", 0, -0.5f, 0), 200, 1, 200);

		// A little above the floor, so that it lands and is grounded in its first frames.
		GameObject player = Box(Make("Player", 0, 1.1f, 0, null, "Player"), 1, 2, 1);
		player.AddComponent<Rigidbody>();
		player.AddComponent<MeshRenderer>();
		player.AddComponent<AudioSource>();
		player.AddComponent<CheckIfGrounded>();
		player.AddComponent<PlayerHealth>().health = 10;

		// Make takes world coordinates, so the camera ends at local height 0.5 under the player at
		// 1.1; the MainCamera tag is what Camera.main looks for.
		GameObject playerCam = Make("PlayerCam", 0, 1.6f, 0, player, "MainCamera");
		playerCam.AddComponent<Camera>();
		FPS_Controller controller = playerCam.AddComponent<FPS_Controller>();
		controller.steps = new[] { new AudioClip { name = "step1" }, new AudioClip { name = "step2" } };
		controller.stepLimit = 20;
		controller.sensitivity = 2;
		controller.playerSpeed = 5;
		controller.jumpHeight = 3;

		GameObject gun = Make("Gun", 0, 1.6f, 0, player);
		gun.AddComponent<LineRenderer>();
		Ballistic ballistic = gun.AddComponent<Ballistic>();
		// GunParent is a root object, so it does not follow the player as Gun does.
		ballistic.gunParent = Make("GunParent", 0, 1.6f, 0).transform;
		ballistic.target = Make("Target", 0, 0, 5);
		Make("NullTargetPos", 0, 0, 12);

		// The lantern rests on a table at eye height, straight ahead and within reach.
		Box(Make("Table", 0, 0.625f, 4), 1, 1.25f, 1);
		// The table's top, 0.625 + 1.25/2 = 1.25, meets the lantern's bottom, 1.5 - 0.25, so the
		// first physics step puts the lantern back on the table and sends no OnCollisionEnter,
		// since it did not fall from above.
		GameObject lantern = Box(Make("Lantern", 0, 1.5f, 4, null, "Lantern"), 0.5f, 0.5f, 0.5f);
		lantern.AddComponent<Rigidbody>();
		lantern.AddComponent<CollisionTimer>();
		Make("LaunchPoint", 1.5f, 0.25f, 4);

		GameObject bear = Make("Bear", -5, 0.5f, 6);
		bear.AddComponent<Animator>();
		SphereCollider reach = bear.AddComponent<SphereCollider>();
		reach.isTrigger = true;
		reach.radius = 1.5f;
		bear.AddComponent<MeshCollider>();
		Bear guide = bear.AddComponent<Bear>();
		// These are eleven points 4 apart along z, from BearPos0 at 6 to BearPos10 at 46.
		guide.positions = Enumerable.Range(0, 11).Select(i => Make("BearPos" + i, -5, 0.5f, 6 + 4 * i)).ToArray();
		foreach (GameObject pos in guide.positions) pos.AddComponent<MeshRenderer>();
		guide.teddy = Make("Teddy", -5, 0.5f, 6, bear);
		// GameObject.Find and FindGameObjectsWithTag skip inactive objects until they are
		// activated; Host.Find still reaches them.
		guide.particles = Inactive(Make("TeddyParticles", -5, 0.5f, 6, bear));
		guide.viewPos = Make("TeddyViewPos", -5, 1, 6, bear);
		guide.bearFindWall = Make("BearFindWall", -8, 1, 12);
		guide.bearFindWallTwo = Make("BearFindWallTwo", -8, 1, 16);
		guide.cutOff0203 = Inactive(Make("CutOff0203", -8, 1, 30));
		guide.cutOffFloor = Make("CutOffFloor", -8, 0, 32);
		guide.jumpHazardText = Inactive(Make("JumpHazardText", -8, 2, 32));
		guide.secondLantern = Box(Make("SecondLantern", -8, 1.5f, 14, null, "Lantern"), 0.5f, 0.5f, 0.5f);
		guide.baitDoll = Make("BaitDoll", 20, 0.5f, 24, null, "Inactive Bait");
		guide.baitDoll.AddComponent<Bait>().baitRange = 10;
		guide.rubicToBePushed = Box(Make("Rubic", -8, 0.5f, 40), 1, 1, 1);
		guide.rubicToBePushed.AddComponent<Rigidbody>();

		GameObject monster = Make("Monster", 20, 1, 20, null, "Monster");
		monster.AddComponent<MeshRenderer>();
		MonsterBehaviour chase = monster.AddComponent<MonsterBehaviour>();
		chase.currentTarget = player;
		chase.speed = 1;
		// A child trigger 0.5 toward -z from the monster, so it moves with the monster; the
		// Knockback on it gets hitforce 1.
		Box(Make("MonsterHand", 20, 1, 19.5f, monster), 0.5f, 0.5f, 0.5f, true).AddComponent<Knockback>().hitforce = 1;

		Make("GlowEmitter", 5, 1, -5).AddComponent<GlowTrigger>();
		Make("Crate", 6, 0.5f, -5).AddComponent<MeshRenderer>();

		// A 4 by 2 by 4 trigger centred at the player's start, spanning x and z from -2 to 2 and y
		// from 0 to 2, so the player starts inside it.
		Box(Make("ClimbZone", 0, 1, 0), 4, 2, 4, true).AddComponent<Climbable>();

		GameObject entrance = Box(Make("Level01Entrance", -10, 1, -10), 2, 2, 2, true);
		entrance.AddComponent<MeshRenderer>();
		EnterLevel01Trigger entering = entrance.AddComponent<EnterLevel01Trigger>();
		entering.legoWall = Make("LegoWall", -10, 1, -12);
		// Both walls stand at the same spot; only the lego one starts active.
		entering.normalWall = Inactive(Make("NormalWall", -10, 1, -12));

		// The zone spans y -25 to -15, far below the floor, over 400 by 400 units.
		GameObject fallZone = Box(Make("FallZone", 0, -20, 0), 400, 10, 400, true);
		fallZone.AddComponent<AudioSource>().clip = new AudioClip { name = "fall" };
		fallZone.AddComponent<FallDownReset>().respawnPos = Make("RespawnPos", 0, 1, -3);

		Make("Debris", 3, 0.5f, -3).AddComponent<DestrucionTimer>().timer = 3;

		Make("GameManager", 0, 0, 0).AddComponent<GameManager>().lantern = lantern;
		Make("CheatPos00", 30, 1, 30).transform.eulerAngles = new Vector3(0, 90, 0);

		GameObject canvas = Make("Canvas", 0, 0, 0);
		UI_Manager ui = canvas.AddComponent<UI_Manager>();
		ui.menu = Make("Menu", 0, 0, 0, canvas);
		ui.settingsButton = Part<Button>("SettingsButton", ui.menu);
		ui.controlsButton = Part<Button>("ControlsButton", ui.menu);
		ui.quitButton = Part<Button>("QuitButton", ui.menu);
		ui.bg_settings = Part<Image>("BG_Settings", ui.menu);
		ui.bg_basic = Part<Image>("BG_Basic", ui.menu);
		ui.bg_controls = Part<Image>("BG_Controls", ui.menu);
		ui.brightnessSlider = Part<Slider>("BrightnessSlider", ui.menu);
	}

	/// <summary>
	/// The position is set before the parent, and the parent setter keeps the world position, so x,
	/// y and z are world coordinates for children too.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, GameObject parent = null, string tag = "Untagged") {
		GameObject o = new GameObject(name) { tag = tag };
		o.transform.position = new Vector3(x, y, z);
		if (parent) o.transform.parent = parent.transform;
		return o;
	}

	static GameObject Box(GameObject o, float x, float y, float z, bool isTrigger = false) {
		BoxCollider box = o.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = isTrigger;
		return o;
	}

	/// <summary>
	/// Only the object's own flag is set; its children become inactive in the hierarchy with it.
	/// </summary>
	static GameObject Inactive(GameObject o) {
		o.SetActive(false);
		return o;
	}

	static T Part<T>(string name, GameObject parent) where T : Component, new() => Make(name, 0, 0, 0, parent).AddComponent<T>();
}
