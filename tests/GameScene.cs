/*
 * Builds the `_game` scene as a test fixture and exposes its parts as protected handles. Prepare
 * boots the tables once, sets layer collisions and registers the enemy and item prefabs. It must
 * run before Scene, because Scene reads CharacterStats rows and loads the item prefabs with
 * Resources.Load. Load and RegisterGame register a `_game` builder that calls Scene: Load starts
 * it as a stage, and RegisterGame hides it under an inactive root. Unit, Bar, Button, Sound and
 * Clips assemble characters and UI. They fill the component fields by name through reflection, and
 * Set skips any name a class lacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SmoothMoves;
using UnityEngine;

// The `_game` scene as the stage scene holds it, on the booted tables, with every enemy prefab
// registered under Prefabs/Char/Enemy/<class name> and the five ally prefabs for PlayerRespawner.
public abstract class GameScene : GameTest
{
	protected GameDataManager data;
	protected GameInterface game;
	protected Player hero;
	protected EnemyRespawner enemies;
	protected PlayerRespawner allies;
	protected PlayerGateManager gate;
	protected BackGate backGate;
	protected PointTimer points;
	protected TutorialManager tuto;
	protected Tutorial_0 tuto0;
	protected Tutorial_1 tuto1;
	protected Tutorial_2 tuto2;
	protected Tutorial_3 tuto3;
	protected RespawnButton[] buttons;
	protected BloodEffect blood;
	protected WinEffect win;
	protected RevivePopup revive;
	protected Skill_Immotal immortal;
	protected WaveGauge wave;
	protected StageBGMManager bgm;
	protected CameraMove cam;
	protected CloudMove clouds;
	protected BackgroundManager back;
	protected _GameUIManager gameUI;
	protected GaugeRotation spin;
	protected HandShake shake;
	protected SysFontBase font;
	protected GameObject ui, popups, pause;

	/// <summary>
	/// One 0.5 s clip array is shared by every AudioClip[] field that Sound fills and by the hero's
	/// dying clip.
	/// </summary>
	protected static readonly AudioClip[] Sounds = { new AudioClip("sound", 0.5f) };
	/// <summary>
	/// Each type's integer value is used as an index into the cost array and into the
	/// CharacterStats.player row 1 + value, so the five values must run 0 to 4.
	/// </summary>
	protected static readonly Dictionary<RespawnButton.TYPE, Type> AllyTypes = new Dictionary<RespawnButton.TYPE, Type>
	{
		[RespawnButton.TYPE.dog] = typeof(PlayerDog), [RespawnButton.TYPE.mummy] = typeof(PlayerMummy),
		[RespawnButton.TYPE.archer] = typeof(PlayerArcher), [RespawnButton.TYPE.healer] = typeof(PlayerHealer),
		[RespawnButton.TYPE.franken] = typeof(PlayerFranken)
	};

	// Boots (once per test), sets the project's layer collision matrix (skills touch enemies and
	// the default layer only) and registers the enemy prefabs, then refreshes RespawnData's name list.
	protected GameDataManager Prepare()
	{
		// A non-null data means this fixture has already booted, so the prefabs are not registered
		// a second time.
		if (data != null) return data;
		data = Boot();
		// The loop covers all 32 layers. Every layer except 0 and Enemy is set to ignore
		// collisions with Skill.
		for (int l = 0; l < 32; l++)
			if (l != 0 && l != LayerMask.NameToLayer("Enemy")) Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Skill"), l);
		Host.Build(() =>
		{
			// IsSubclassOf excludes SkeletonData and SkelArcherData themselves. Each subclass's
			// strType is its class name encrypted, for example Skeleton_Dragon.Encryption().
			foreach (Type t in typeof(SkeletonData).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(SkeletonData)) || t.IsSubclassOf(typeof(SkelArcherData))))
				Host.RegisterPrefab("Prefabs/Char/Enemy/" + t.Name, Asleep(Unit(t, t.Name.Encryption(), true)));
			Host.RegisterPrefab("Prefabs/Item/Money", Item(ItemManager.TYPE.money));
			Host.RegisterPrefab("Prefabs/Item/Point", Item(ItemManager.TYPE.point));
		});
		// This runs after the build step, so the enemy prefabs it looks for are already
		// registered.
		RespawnData.GetGameObjectPrefabs();
		return data;
	}

	// Saves `stage` as the current stage, loads `_game` (extra runs inside the scene build, after
	// the handles are set) and, if run, plays until the stage has started.
	protected void Load(int stage, Action extra = null, bool run = true)
	{
		Prepare();
		// Both the key and the value are encrypted. For example, stage 3 stores "3".Encryption()
		// under "stage".Encryption().
		PlayerPrefs.SetString("stage".Encryption(), stage.ToString().Encryption());
		// extra runs after Scene, so it can read and change any handle Scene has set.
		Host.RegisterScene("_game", () => { Scene(); if (extra != null) extra(); });
		Application.LoadLevel("_game");
		// With run false, the caller gets the scene after only this one step.
		Host.Step();
		// The wait is up to 5 s of host time for GAMESTATE.game, after which it throws.
		if (run && !Host.RunUntil(() => game.gameState == GAMESTATE.game, 5)) throw new Exception("stage did not start");
	}

	// `_game` as the menu and shop load it: the scene under one inactive root that
	// SceneLoadManager.gameStart switches on.
	protected void RegisterGame() => Host.RegisterScene("_game", () =>
	{
		// Taking a snapshot before Scene lets only the new objects be moved. Only roots are
		// reparented, because their children follow them, and play is skipped so it is not
		// parented to itself.
		var before = UnityEngine.Object.FindObjectsOfType<Transform>();
		Scene();
		var play = new GameObject("Play");
		foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>().Except(before))
			if (t.parent == null && t != play.transform) t.parent = play.transform;
		// The whole scene stays inactive until SceneLoadManager, holding play as onGameObject,
		// turns it on.
		play.SetActive(false);
		Make<SceneLoadManager>("SceneLoad").onGameObject = play;
	});

	// A live enemy of class T made from its registered prefab, as a pool makes it.
	protected T Spawn<T>() where T : Component
	{
		// The registered prefab is inactive, so the clone stays asleep until it has been placed
		// under parent_Enemy. Live<T>(enemies.parent_Enemy) will find it once it is activated.
		var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Char/Enemy/" + typeof(T).Name));
		go.transform.parent = enemies.parent_Enemy;
		go.SetActive(true);
		return go.GetComponent<T>();
	}

	// A tracker under parent that finds targetables on layer within range.
	protected static TargetTracker Tracker(GameObject parent, float range, string layer = "Enemy")
	{
		var t = Make<TargetTracker>("tracker", parent);
		t.range = range;
		t.targetLayers = LayerMask.GetMask(layer);
		return t;
	}

	/// <summary>
	/// Objects that are inactive in the hierarchy, such as pooled units waiting to be summoned, are
	/// left out of the list.
	/// </summary>
	protected static List<T> Live<T>(Transform parent) where T : Component =>
		parent.GetComponentsInChildren<T>().Where(c => c.gameObject.activeInHierarchy).ToList();

	/// <summary>
	/// GetField finds only public fields, and the null-conditional turns a missing field into a
	/// no-op. This lets Unit set the same names on every character class.
	/// </summary>
	protected static void Set(object o, string field, object value) => o.GetType().GetField(field)?.SetValue(o, value);

	// Every AudioClip[] field left empty gets a clip, as the inspector would give it.
	protected static T Sound<T>(T c) where T : Component
	{
		// Fields that already hold clips are kept as they are.
		foreach (var f in c.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip[]) && f.GetValue(c) == null))
			f.SetValue(c, Sounds);
		return c;
	}

	protected static tk2dUIItem Button(string name, GameObject parent, bool active = true)
	{
		var b = Make<tk2dUIItem>(name, parent);
		b.gameObject.SetActive(active);
		return b;
	}

	protected static tk2dUIProgressBar Bar(string name, GameObject parent, bool active = true, float value = 1)
	{
		var bar = Make<tk2dUIProgressBar>(name, parent);
		bar.clippedSpriteBar = bar.gameObject.AddComponent<tk2dClippedSprite>();
		// The Value setter clamps to [0, 1], and the object is deactivated last, after HpViewer
		// has been added.
		bar.Value = value;
		bar.gameObject.AddComponent<HpViewer>();
		bar.gameObject.SetActive(active);
		return bar;
	}

	// The clips every character carries (seconds at 30 fps); dir is the way it faces (+1 right).
	protected static List<BoneAnimationClip> Clips(float dir)
	{
		// The attack box is centred 7 units ahead of the character, at x -7 for an enemy facing
		// left, and is 14 by 20 by 20 in size.
		Vector3 c = new Vector3(7 * dir, 0, 0), s = new Vector3(14, 20, 20);
		return new List<BoneAnimationClip>
		{
			new BoneAnimationClip("Idle", 1, true), new BoneAnimationClip("Walk", 1, true),
			new BoneAnimationClip("Attack", 0.6f, false).AddUserTrigger(0.1f, "AttackStart").AddUserTrigger(0.2f, "Attack")
				.AddColliderTrigger(0.2f, 0.4f, "Attack", c, s).AddUserTrigger(0.5f, "AttackEnd"),
			new BoneAnimationClip("Spear", 0.6f, false).AddUserTrigger(0.2f, "Spear").AddColliderTrigger(0.2f, 0.4f, "Spear", c, s),
			new BoneAnimationClip("Shot", 0.4f, false).AddUserTrigger(0.2f, "Shot"),
			new BoneAnimationClip("Arrow", 0.4f, false).AddUserTrigger(0.2f, "Arrow"),
			new BoneAnimationClip("Heal", 0.6f, false).AddUserTrigger(0.5f, "HealEnd"),
			new BoneAnimationClip("Skill", 0.5f, false), new BoneAnimationClip("Die", 0.5f, false), new BoneAnimationClip("Win", 1, true)
		};
	}

	// A character of class t (an enemy, an ally or the hero): bones, tracker, targetable capsule,
	// HP bar with HpViewer, hit and heal effects, its arrow or fire, and its sounds.
	protected static GameObject Unit(Type t, string strType, bool enemy)
	{
		var go = new GameObject(t.Name) { layer = LayerMask.NameToLayer(enemy ? "Enemy" : "Player") };
		var c = Sound((MonoBehaviour)go.AddComponent(t));
		var anim = go.AddComponent<BoneAnimation>();
		anim.clips = Clips(enemy ? -1 : 1);
		bool archer = c is SkelArcherData || c is PlayerArcher, healer = c is PlayerHealer;
		// Example ranges: the hero gets 35, archers 30, the healer 20 and everyone else 8. Enemies
		// and the healer track the Player layer, so the healer finds its allies.
		var tracker = Tracker(go, c is Player ? 35 : archer ? 30 : healer ? 20 : 8, enemy || healer ? "Player" : "Enemy");
		var col = go.AddComponent<CapsuleCollider>();
		col.radius = 1; col.height = 10;
		Set(c, "boneAnim", anim); Set(c, "tTracker", tracker); Set(c, "strType", strType);
		Set(c, "tTargetable", go.AddComponent<Targetable>());
		Set(c, "pgb_HP", Bar("hp", go, false));
		Set(c, "fMoveSpeed", enemy ? 0.2f : 0.3f);
		// Every public GameObject field still null gets an inactive child named after the field.
		foreach (var f in t.GetFields().Where(f => f.FieldType == typeof(GameObject) && f.GetValue(c) == null))
			f.SetValue(c, Child(f.Name, go, false));
		// The type of weapawn_Arrow is used as the component type for the arrow. The arrow child
		// starts inactive, and its tParent is the unit.
		var arrow = t.GetField("weapawn_Arrow");
		if (arrow != null)
		{
			var a = (MonoBehaviour)Child("arrow", go, false).AddComponent(arrow.FieldType);
			Set(a, "tParent", go.transform); Set(a, "fSpeed", 2f);
			arrow.SetValue(c, a);
		}
		if (c is Skeleton_Dragon d)
		{
			// The dragon's fire gets a 4 by 20 by 20 box, and FireEffect moves it from local x -5
			// to -25, in front of a left-facing enemy.
			d.fireEffect.AddComponent<tk2dSprite>();
			d.fireEffect.AddComponent<BoxCollider>().size = new Vector3(4, 20, 20);
			var fire = d.fireEffect.AddComponent<FireEffect>();
			fire.vStartLocalPosition = new Vector3(-5, 0, 0); fire.vEndLocalPosition = new Vector3(-25, 0, 0);
		}
		// Allies and the hero respawn at x -25, in front of the gate at -32.
		if (!enemy) Set(c, "respawnPosition", new Vector3(-25, 0, 0));
		return go;
	}

	// Unit prefabs are kept inactive, so a pool's first instance wakes once, when it is summoned.
	static GameObject Asleep(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static GameObject Item(ItemManager.TYPE type)
	{
		var item = Make<ItemManager>(type.ToString(), null);
		item.type = type;
		item.btn_Item = item.gameObject.AddComponent<tk2dUIItem>();
		return item.gameObject;
	}

	static tk2dButton MoveButton(string name, GameObject parent)
	{
		var b = Make<tk2dButton>(name, parent);
		// tk2dButton counts as pressable only while its collider is enabled, so this box lets a
		// test release a held move button by disabling it.
		b.gameObject.AddComponent<BoxCollider>();
		return b;
	}

	// The scene: camera with parallax layers, clouds and background; the gates; the hero; the
	// respawners (allies first, so they unload before GameInterface, which their OnDisable reads);
	// the UI (move and summon buttons, points, wave gauge, speed and pause, a spinning gauge, a
	// pulsing hand, a system-font label), shown when the stage is loaded; the tutorial; the win,
	// defeat and revive screens.
	void Scene()
	{
		Make<PlayerCheck>("PlayerCheck");
		Make<EnemyCheck>("EnemyCheck");
		allies = Make<PlayerRespawner>("PlayerRespawner");
		bgm = Sound(new GameObject("StageBGM").AddComponent<StageBGMManager>());

		back = Make<BackgroundManager>("Background");
		back.sprBack = Make<tk2dTiledSprite>("bg", back.gameObject);
		back.sprRoad = Make<tk2dTiledSprite>("road", back.gameObject);
		back.sprOutSide = Make<tk2dTiledSprite>("outside", back.gameObject);
		back.sprStatic = new[] { Make<tk2dSprite>("static", back.gameObject) };
		back.sprTree0 = new[] { Make<tk2dSprite>("tree0", back.gameObject) };
		// The three unused tree layers share one empty array.
		back.sprTree1 = back.sprTree2 = back.sprTree3 = new tk2dSprite[0];
		var camera = Make<Camera>("Main Camera");
		camera.tag = "MainCamera";
		// An orthographic size of 20 gives a view 40 units high, which matches the box's height of
		// 40. The box is 72 units wide.
		camera.orthographicSize = 20;
		camera.transform.position = new Vector3(0, 0, -200);
		camera.gameObject.AddComponent<BoxCollider>().size = new Vector3(72, 40, 1000);
		camera.gameObject.AddComponent<RenderArea>();
		cam = camera.gameObject.AddComponent<CameraMove>();
		cam.myCam = camera;
		cam.backImage = Child("back1", back.gameObject).transform;
		cam.back2Image = Child("back2", back.gameObject).transform;
		cam.back3Image = Child("back3", back.gameObject).transform;
		cam.back4Image = Child("back4", back.gameObject).transform;
		cam.frontImage = Child("front", back.gameObject).transform;
		clouds = Make<CloudMove>("Clouds");
		clouds.fSpeed = 0.05f;
		clouds.cloud = new[] { Child("cloud0", clouds.gameObject).transform, Child("cloud1", clouds.gameObject).transform };
		// The second cloud starts at x 100, y 10.
		clouds.cloud[1].position = new Vector3(100, 10, 0);

		gate = Make<PlayerGateManager>("PlayerGate");
		gate.gameObject.layer = LayerMask.NameToLayer("Player");
		// Along x, the layout runs: gate at -32, ally respawn at -25, hero at -10, back gate at
		// 47, enemy spawn at 60.
		gate.transform.position = new Vector3(-32, -6, 0);
		gate.gameObject.AddComponent<Targetable>();
		var gc = gate.gameObject.AddComponent<CapsuleCollider>();
		gc.radius = 2; gc.height = 20;
		gate.pgb_HP = Bar("hp", gate.gameObject, false);
		backGate = Make<BackGate>("BackGate");
		backGate.transform.position = new Vector3(47, 0, 0);

		// Because the move buttons sit under the inactive ui, they cannot be pressed until the UI
		// is shown.
		ui = new GameObject("UI");
		ui.SetActive(false);
		popups = new GameObject("Popups");
		game = Sound(Make<GameInterface>("GameInterface"));
		game.mainCam = camera;
		game.managerBack = back;
		game.managerUI = ui;
		game.gate_Back = backGate;

		// The hero's type is player[0][0], the same id BootTests levels up.
		hero = Unit(typeof(Player), CharacterStats.player[0][0], false).GetComponent<Player>();
		hero.transform.position = new Vector3(-10, -6, 0);
		hero.fMoveSpeed = 0.5f;
		hero.fHPGrownValue = 1.1f;
		hero.iHpRegenPerSecondsInitValue = 2;
		hero.clip_Dying = Sounds[0];
		hero.MoveLeft = MoveButton("Left", ui);
		hero.MoveRight = MoveButton("Right", ui);
		// The skill tracker reaches 60, beyond the hero's attack tracker range of 35.
		hero.tSkillTracker = Tracker(hero.gameObject, 60);
		game.managerPlayer = hero;
		cam.tTarget = hero.transform;
		// The immortal skill sits inactive under the hero, and its type is the id of skill row 6.
		immortal = Make<Skill_Immotal>("Immortal", hero.gameObject);
		immortal.type = SkillDataStats.skill[6][0];
		immortal.player = hero;
		immortal.txt_Timer = Make<tk2dTextMesh>("timer", immortal.gameObject);
		immortal.gameObject.SetActive(false);
		hero.go_ImmortalTimer = immortal.transform;

		enemies = game.managerEnemyRespawner = Make<EnemyRespawner>("EnemyRespawner");
		enemies.respawnPosition = new Vector3(60, 0, 0);
		enemies.parent_Enemy = Child("Enemies", enemies.gameObject).transform;
		enemies.parent_item = Child("Items", enemies.gameObject).transform;
		// These loads need the item prefabs that Prepare registered.
		enemies.pf_Money = (GameObject)Resources.Load("Prefabs/Item/Money");
		enemies.pf_Point = (GameObject)Resources.Load("Prefabs/Item/Point");
		enemies.txt_Wave = Make<tk2dTextMesh>("txt_Wave", ui);
		game.managerPlayerRespawner = allies;
		allies.poolCount = 2;
		allies.pf_Dog = Ally(RespawnButton.TYPE.dog);
		allies.pf_Mummy = Ally(RespawnButton.TYPE.mummy);
		allies.pf_Archer = Ally(RespawnButton.TYPE.archer);
		allies.pf_Healer = Ally(RespawnButton.TYPE.healer);
		allies.pf_Franken = Ally(RespawnButton.TYPE.franken);

		points = game.managerPoint = Make<PointTimer>("PointTimer", ui);
		points.enabled = false;
		points.pgb_Point = Bar("gauge", points.gameObject, true, 0);
		points.txt_Point = Make<tk2dTextMesh>("txt", points.gameObject);
		spin = Make<GaugeRotation>("spin", points.gameObject);
		shake = Make<HandShake>("hand", ui);
		font = Make<SysFontBase>("label", ui);
		// Example: a type with value 2 costs cost[2] = 40 points.
		int[] cost = { 20, 30, 40, 50, 60 };
		buttons = AllyTypes.Keys.Select(type =>
		{
			var b = Sound(Make<RespawnButton>("Respawn_" + type, ui));
			b.type = type;
			b.iPoint = cost[(int)type];
			b.fDelay = 2;
			b.pgb_Gauge = Bar("gauge", b.gameObject);
			// The gauge's tk2dUIItem sits on the bar object, so clicking the gauge is clicking the
			// button.
			b.btn_Gauge = b.pgb_Gauge.gameObject.AddComponent<tk2dUIItem>();
			b.txt_Point = Make<tk2dTextMesh>("txt", b.gameObject);
			return b;
		}).ToArray();
		wave = Make<WaveGauge>("WaveGauge", ui);
		wave.pgb_Gauge = Bar("gauge", wave.gameObject, true, 0);
		gameUI = Make<_GameUIManager>("GameUI", ui);
		gameUI.btn_Pause = Button("pause", ui);
		gameUI.btn_Speed = Button("speed", ui);
		gameUI.text_Speed = Make<tk2dSprite>("speedText", ui);
		gameUI.go_Pause = pause = Child("Pause", popups, false);

		tuto = game.managerTuto = Make<TutorialManager>("Tutorial");
		tuto0 = Make<Tutorial_0>("Tutorial_0", tuto.gameObject);
		tuto0.go_Hand = Child("hand", tuto0.gameObject);
		tuto0.btn_Next = Button("next", tuto0.gameObject);
		tuto1 = Make<Tutorial_1>("Tutorial_1", tuto.gameObject);
		tuto1.btn_Left = hero.MoveLeft;
		tuto1.btn_Right = hero.MoveRight;
		tuto1.go_Left = Child("left", tuto1.gameObject);
		tuto1.go_Right = Child("right", tuto1.gameObject);
		tuto1.go_LeftHand = Child("hand", tuto1.gameObject);
		tuto2 = Make<Tutorial_2>("Tutorial_2", tuto.gameObject);
		tuto3 = Make<Tutorial_3>("Tutorial_3", tuto.gameObject);
		tuto3.go_Skill = Child("skill", tuto3.gameObject);
		tuto3.go_Unit = Child("unit", tuto3.gameObject);
		tuto3.btn_Skill = Button("btn", tuto3.go_Skill);
		tuto3.btn_Unit = Button("btn", tuto3.go_Unit);
		tuto3.go_SkillCollider = Child("skillCollider", tuto3.gameObject);
		tuto3.go_UnitCollider = Child("unitCollider", tuto3.gameObject);
		tuto.go_Steps = new[] { tuto0.gameObject, tuto1.gameObject, tuto2.gameObject, tuto3.gameObject };
		// Every step starts inactive.
		foreach (var step in tuto.go_Steps) step.SetActive(false);

		blood = Sound(Make<BloodEffect>("Blood", popups));
		blood.sprite = blood.gameObject.AddComponent<tk2dSprite>();
		blood.go_Lose = Child("lose", blood.gameObject, false);
		blood.txt_Point = Make<tk2dTextMesh>("point", blood.go_Lose);
		blood.txt_Score = Make<tk2dTextMesh>("score", blood.go_Lose);
		blood.btn_Regame = Button("regame", blood.go_Lose);
		blood.btn_Quit = Button("quit", blood.go_Lose);
		blood.gameObject.SetActive(false);
		// The hero and the revive popup share one blood effect.
		hero.eff_Blood = blood;

		win = Sound(Make<WinEffect>("Win", popups));
		win.txt_Point = Make<tk2dTextMesh>("point", win.gameObject);
		win.btn_Next = Button("next", win.gameObject);
		win.btn_Quit = Button("quit", win.gameObject);
		win.gameObject.SetActive(false);
		enemies.go_Win = win.gameObject;

		revive = Make<RevivePopup>("Revive", popups);
		revive.txt_Count = Make<tk2dTextMesh>("count", revive.gameObject);
		revive.btn_OK = Button("ok", revive.gameObject);
		revive.btn_NO = Button("no", revive.gameObject);
		revive.go_BuyBlood = Child("BuyBlood", popups, false);
		revive.PackagePopup = Child("Package", revive.gameObject, false);
		revive.BuyPackage = Button("buy", revive.PackagePopup);
		revive.ClosePackage = Button("close", revive.PackagePopup);
		revive.eff_Blood = blood;
		revive.player = hero;
		revive.skill = immortal;
		revive.go_Win = win.gameObject;
		// There are no skill bars. The unit bars are the summon buttons' gauges, in the same order
		// as those buttons.
		revive.pgb_Skill = new tk2dUIProgressBar[0];
		revive.pgb_Unit = buttons.Select(b => b.pgb_Gauge).ToArray();
		revive.gameObject.SetActive(false);
		hero.go_bloodPopup = game.go_RevivePop = revive.gameObject;
	}

	GameObject Ally(RespawnButton.TYPE type)
	{
		// Ally rows start at player[1], after the hero's row 0. Each prefab is registered inactive
		// under Prefabs/Char/Player/<type>.
		GameObject prefab = Asleep(Unit(AllyTypes[type], CharacterStats.player[1 + (int)type][0], false));
		Host.RegisterPrefab("Prefabs/Char/Player/" + type, prefab);
		return prefab;
	}
}
