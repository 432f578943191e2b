// The example host's scenes: the menu (scene 0) and the two level scenes, built in code and wired
// into the scripts' fields the way the game's scenes would be.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code and fills the scripts' fields directly; the build action
/// runs when a load is applied at the end of a frame, after the old scene's objects are destroyed.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// The array index is the build index, so LoadScene("Level2") resolves to 2, and
		// GetActiveScene reports the name at that index.
		SceneManager.scenes = new[] { "Menu", "Level1", "Level2" };
		SceneManager.build = index =>
		{
			// Index 0 is the menu; every other index, so both Level1 and Level2, gets the same
			// level layout.
			if (index == 0)
				Menu();
			else
				Level();
		};
	}

	/// <summary>
	/// An object made inactive, or placed under an inactive parent, is skipped by the finds and by
	/// the frame loop, so its scripts get no Awake, Start or Update until it is activated.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		// With worldPositionStays false, the child keeps its zero local pose and so sits at its
		// parent's position.
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Each label is a child object of its own that holds one Text.
	/// </summary>
	static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

	static void Menu()
	{
		var menu = Make("Menu");
		menu.AddComponent<Animator>();
		menu.AddComponent<AudioSource>();
		// The controller's fields are all filled before the next frame, which is when its Awake
		// and Start run.
		var m = menu.AddComponent<MenuController>();
		m.cameraAnim = Make("Main Camera").AddComponent<Animator>();
		m.explosion = Make("Explosion", null, false);
		m.androidBtns = Make("AndroidButtons");
		m.coinsLayer = Make("CoinsLayer");
		m.coinText = Label("CoinText", m.coinsLayer);
		m.MainLayer = Make("MainLayer");
		m.RateLayer = Make("RateLayer", null, false);
		m.QuestLayer = Make("QuestLayer", null, false);

		m.ChangeLevelLayer = Make("ChangeLevelLayer", null, false);
		m.standartBtn = Make("StandartButton", m.ChangeLevelLayer);
		m.standartBtn.AddComponent<RectTransform>();
		m.createdBtn = Make("CreatedButton", m.ChangeLevelLayer);
		m.createdBtn.AddComponent<RectTransform>();
		m.standartLayer = Make("StandartLayer", m.ChangeLevelLayer);
		m.createdLayer = Make("CreatedLayer", m.ChangeLevelLayer, false);
		// There are seven level toggles: 0 to 4 go under StandartLayer, and 5 and 6 go under the
		// inactive CreatedLayer, so those two stay inactive until it is shown.
		m.levels = new Toggle[7];
		for (int i = 0; i < 7; i++)
			m.levels[i] = Make("Level" + i, i < 5 ? m.standartLayer : m.createdLayer).AddComponent<Toggle>();
		// The two level buy icons are children of toggles 5 and 6, in that order.
		m.buyLevelIcon = new[] { Make("BuyLevelIcon5", m.levels[5].gameObject), Make("BuyLevelIcon6", m.levels[6].gameObject) };
		m.BuyLayerLevel = Make("BuyLayerLevel", null, false);
		m.buyTextLevel = Label("BuyTextLevel", m.BuyLayerLevel);
		m.BuyBtnsLevel = Make("BuyButtonsLevel", m.BuyLayerLevel, false);

		m.ChangeCharacterLayer = Make("ChangeCharacterLayer", null, false);
		var names = new[] { "Joe", "MikeAlex", "Frank", "Norman", "Garry" };
		m.characters = new Toggle[5];
		for (int i = 0; i < 5; i++)
			m.characters[i] = Make(names[i], m.ChangeCharacterLayer).AddComponent<Toggle>();
		// The character buy icons belong to toggles 3 and 4, Norman and Garry.
		m.buyIcon = new[] { Make("BuyIconNorman", m.characters[3].gameObject), Make("BuyIconGarry", m.characters[4].gameObject) };
		m.BuyLayer = Make("BuyLayer", null, false);
		m.buyText = Label("BuyText", m.BuyLayer);
		m.BuyBtns = Make("BuyButtons", m.BuyLayer, false);

		var database = Make("QuestDatabase").AddComponent<QuestDatabase>();
		// There are five level names and three character names, the same counts as
		// PlayerController's id % 5 level test and (id - 15) % 3 character test.
		database.levelNames = new[] { "Hills", "Docks", "Canyon", "Farm", "Bridge" };
		database.characterNames = new[] { "Joe", "Mike & Alex", "Frank" };
		database.mcontroller = m;
		database.slots = new QuestSlot[3];
		for (int i = 0; i < 3; i++)
		{
			// The slotid values 0 to 2 match the Quest{i} keys that PlayerController reads; the
			// slot's labels are its children, under the inactive QuestLayer.
			var slot = database.slots[i] = Make("QuestSlot" + i, m.QuestLayer).AddComponent<QuestSlot>();
			slot.slotid = i;
			slot.questText = Label("Quest" + i + "Text", slot.gameObject);
			slot.priceText = Label("Quest" + i + "Price", slot.gameObject);
			slot.finishCountText = Label("Quest" + i + "Finish", slot.gameObject);
			slot.currCountText = Label("Quest" + i + "Count", slot.gameObject);
		}
	}

	static void Level()
	{
		var canvas = Make("Canvas");
		canvas.AddComponent<Animator>();
		var c = canvas.AddComponent<CanvasController>();
		c.rccCanvas = Make("RCCCanvas").AddComponent<Canvas>();
		c.pauseBtn = Make("PauseButton", canvas);
		c.screenBtn = Make("ScreenButton", canvas).AddComponent<Button>();
		c.blur = Make("Blur", canvas, false);
		c.loadingLayer = Make("LoadingLayer", canvas, false);
		c.endLayer = Make("EndLayer", canvas, false);
		c.WinText = Label("WinText", c.endLayer);
		c.nextBtn = Make("NextButton", c.endLayer, false);
		c.QuestLayer = Make("QuestLayer", canvas, false);
		c.currText = Label("CurrText", c.QuestLayer);
		c.finishText = Label("FinishText", c.QuestLayer);
		// The PlayerController sits on the MainCamera-tagged camera and is handed the canvas
		// directly.
		Make("Main Camera", null, true, "MainCamera").AddComponent<PlayerController>().canvas = c;
		Make("Dashboard", null, true, "RCC").AddComponent<RCCDashboardInputs>();

		var vehicle = Make("Vehicle");
		// The host's break command passes this 5000 as OnJointBreak's argument; it finds the joint
		// here because the vehicle is the man's parent.
		vehicle.AddComponent<FixedJoint>().breakForce = 5000;
		vehicle.AddComponent<JointBraker>();
		var motorcycle = vehicle.AddComponent<RMCRealisticMotorcycleController>();
		var pedal = Make("Pedal", vehicle).AddComponent<PedalRotatotr>();
		pedal.pedal = true;
		pedal.troller = motorcycle;
		// The pedal starts turned 30 degrees about Z; the plain wheel keeps pedal false.
		pedal.transform.eulerAngles = new Vector3(0, 0, 30);
		Make("Wheel", vehicle).AddComponent<PedalRotatotr>().troller = motorcycle;
		var frontWheel = Make("FrontWheel", vehicle).AddComponent<FrontWheel>();
		frontWheel.motorcycle = motorcycle;
		var chair = Make("ChairWheelRotator", vehicle).AddComponent<ChairWheelRotator>();
		chair.frontWheel = frontWheel.transform;
		Make("ChairWheel", chair.gameObject);
		// One unit above the vehicle's origin, this Player-tagged man is what the touch and leave
		// commands send to, and his Body child is hit's default other side.
		var man = Make("Man", vehicle, true, "Player");
		man.transform.localPosition = new Vector3(0, 1, 0);
		man.AddComponent<ManControlle>();
		Make("Body", man, true, "PlayerBody").AddComponent<Collider>();
		Make("COM", vehicle, true, "COM").AddComponent<Collider>();

		var mine = Make("Mine", null, true, "Mine");
		mine.transform.position = new Vector3(0, 0, 20);
		mine.AddComponent<Collider>();
		// Engine.Prefab takes the explosion out of the live objects, so it gets no frame calls and
		// none of the finds can return it.
		mine.AddComponent<MineController>().explosion = Engine.Prefab(new GameObject("MineExplosion"));
		Make("Point", null, true, "Point").AddComponent<Collider>().transform.position = new Vector3(0, 0, 100);
		var barrel = Make("Barrel").AddComponent<BarrelController>();
		// Once started, speed 5 moves the barrel 0.1 units a frame at 50 frames a second.
		barrel.speed = 5;
		barrel.transform.position = new Vector3(5, 0, 30);
		Make("BarrelTrigger", barrel.gameObject, true, "Barrel").AddComponent<Collider>();
		var bob = Make("BobRotator").AddComponent<BobRotator>();
		bob.speed = 20;
		bob.transform.position = new Vector3(0, 10, 60);
		var rope = Make("Rope", bob.gameObject);
		// Turning about Y leaves this straight-down offset unchanged, so the rope stays at world
		// (0, 5, 60) and only turns with its holder.
		rope.transform.localPosition = new Vector3(0, -5, 0);
		rope.AddComponent<RopeController>();
		rope.AddComponent<Rigidbody>();
		rope.AddComponent<Collider>();
		Make("Ground").AddComponent<Collider>();
		foreach (var name in new[] { "Spear", "Spear2" })
		{
			var spear = Make(name, null, true, "Spear");
			spear.AddComponent<Spear>();
			spear.AddComponent<Rigidbody>();
			spear.AddComponent<TrailRenderer>();
			spear.AddComponent<Collider>();
		}
		var trailer = Make("Trailer").AddComponent<TrailerMove>();
		trailer.speed = 2;
		trailer.transform.position = new Vector3(-5, 0, 10);

		var cannon = Make("Cannon").AddComponent<CannonController>();
		cannon.gameObject.AddComponent<AudioSource>();
		cannon.transform.position = new Vector3(10, 5, 40);
		// A yaw of 180 turns the cannon's forward to -Z, and the gun's local (0, 0, 2) lands at
		// world (10, 5, 38).
		cannon.transform.eulerAngles = new Vector3(0, 180, 0);
		// YRotator, XRotator and Gun form a parent chain, so turning a rotator carries everything
		// below it.
		cannon.YRotator = Make("YRotator", cannon.gameObject).transform;
		cannon.XRotator = Make("XRotator", cannon.YRotator.gameObject).transform;
		cannon.gun = Make("Gun", cannon.XRotator.gameObject).transform;
		cannon.gun.localPosition = new Vector3(0, 0, 2);
		cannon.attackSpeed = 2;
		var ball = Engine.Prefab(new GameObject("Cannonball"));
		// With a mass of 1000, AddForce gives this ball a velocity of force / 1000.
		ball.AddComponent<Rigidbody>().mass = 1000;
		ball.AddComponent<YardDestroyer>();
		ball.AddComponent<Collider>();
		cannon.yard = ball;
	}
}

// The vehicle's physics, which the host does not otherwise play: the front wheel rolls with the
// motorcycle's speed.
public class FrontWheel : MonoBehaviour
{
	/// <summary>
	/// Level sets this before the first frame, and Update reads it on each frame.
	/// </summary>
	public RMCRealisticMotorcycleController motorcycle;

	void Update()
	{
		// Turns about local X by Speed × deltaTime degrees each frame: at Speed 50 and 50 frames a
		// second, that is 1 degree a frame.
		transform.Rotate(new Vector3(motorcycle.Speed * Time.deltaTime, 0, 0));
	}
}
