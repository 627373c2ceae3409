// The story battle scene "street" as its scene file would hold it: "!!!FPS Player Main" (the player, the camera, the
// equipped weapons), the HUD and the score screen under "UI Root", "StoryController" with a story for each mission type,
// "PlayerTutorials" and the tutorial step prefabs. Also what the map holds for its tutorials. Shared by the example and
// the tests (a test may pass its own stories).
using System.Reflection;
using UnityEngine;
using UnityHost;
using static MapScene;
using Object = UnityEngine.Object;

public static class BattleScene
{
	public const string Name = "street";

	public static bool Build(string scene)
	{
		// For any scene but "street" this builds nothing and returns false.
		if (scene != Name) return false;
		Street();
		return true;
	}

	// The scene; with no stories given, the scene's own: one for each mission type.
	public static PlayerPropsManager Street(params SFSM_Sniper_Zombie[] stories)
	{
		Assets();
		GameObject ground = Go("Ground", null);
		ground.layer = 10;
		ground.transform.position = new Vector3(0f, -0.5f, 0f);
		// The box is centred half a unit down and is 1 unit thick, so its top is at y = 0, where
		// the NPC and most generators stand.
		ground.AddComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);

		GameObject main = Hidden("!!!FPS Player Main", null);
		PlayerPropsManager props = main.AddComponent<PlayerPropsManager>();
		props.audioSource = main.AddComponent<AudioSource>();
		props.musicSource = Add<AudioSource>(main.transform, "music");
		props.missionEffectSource = Add<AudioSource>(main.transform, "missionEffect");
		props.headShootSource = Add<AudioSource>(main.transform, "headShoot");
		props.headShootSource.clip = Host.Sound("headshot_voice", 1f);
		props.scenMusic = new[] { Host.Sound("battle_music", 60f) };
		props.addHpAudio = Host.Sound("add_hp", 1f);
		props.timeFreezeAudio = Host.Sound("time_freeze", 1f);
		props.headLargenAudio = Host.Sound("head_largen", 1f);
		props.zombieAttractTargetAudio = Host.Sound("attract", 1f);

		GameObject fps = Go("FPS Player", main.transform);
		fps.tag = "Player";
		FPSPlayer player = props.fPSPlayer = fps.AddComponent<FPSPlayer>();
		player.levelLoadFadeObj = Host.Prefab("LevelLoadFade");
		player.levelLoadFadeObj.AddComponent<LevelLoadFade>();
		player.heartSource = Add<AudioSource>(fps.transform, "heart");
		player.heartSource.clip = Host.Sound("heart", 1f);
		player.heartSource.loop = true;
		player.shadow = Add<Projector>(fps.transform, "shadow");
		player.painLittle = Host.Sound("pain_little", 0.5f);
		player.painBig = Host.Sound("pain_big", 0.5f);
		player.die = Host.Sound("die", 1f);
		Ironsights sights = fps.AddComponent<Ironsights>();
		FPSRigidBodyWalker walker = fps.AddComponent<FPSRigidBodyWalker>();

		GameObject fpsCamera = Go("FPS Camera", main.transform);
		fpsCamera.transform.localPosition = new Vector3(0f, 1.7f, 0f);
		SmoothMouseLook look = props.smoothMouseLook = fpsCamera.AddComponent<SmoothMouseLook>();
		look.playerPropsManager = props;
		Camera cam = Add<Camera>(fpsCamera.transform, "Main Camera");
		// Camera.main finds this camera by its "MainCamera" tag.
		cam.tag = "MainCamera";
		cam.transform.localPosition = Vector3.zero;
		cam.gameObject.AddComponent<CameraKick>();
		cam.gameObject.AddComponent<CameraBoom>().weaponCamera = cam.gameObject;

		// the equipped weapons, each named as its UserWeapon
		GameObject fpsWeapons = Go("FPS Weapons", fpsCamera.transform);
		fpsWeapons.transform.localPosition = Vector3.zero;
		PlayerWeapons weapons = props.playerWeapons = sights.playerWeapons = fpsWeapons.AddComponent<PlayerWeapons>();
		player.weaponObj = fpsWeapons;
		GameSetting gs = GameSetting.GetInstance();
		System.Collections.Generic.List<GameObject> order = new System.Collections.Generic.List<GameObject>();
		foreach (UserWeapon w in new[] { gs.mainWeapon, gs.secondWeapon })
		{
			// An empty weapon slot is skipped, so weaponOrder holds zero, one or two weapons, with
			// the main one first.
			if (w == null) continue;
			GameObject g = Hidden(w.name, fpsWeapons.transform);
			WeaponBehavior b = g.AddComponent<WeaponBehavior>();
			b.playerPropsManager = props;
			b.bulletSpeed = 300f;
			// Layer 21 holds the zombies' head and body parts (set in Part) and layer 10 the
			// ground, so a bullet stops on either. The mask is 1 << 21 | 1 << 10 = 2097152 + 1024
			// = 2098176.
			b.bulletMask = 1 << 21 | 1 << 10;
			// Only these two names fire semi-auto, and they zoom to a field of view of 15 against
			// 35 for the rest.
			b.semiAuto = w.name == "Sniper" || w.name == "SVD";
			b.zoomFOV = b.semiAuto ? 15f : 35f;
			b.fireSnd = Host.Sound("fire_" + w.name, 0.2f);
			b.reloadSnd = Host.Sound("reload_" + w.name, 1f);
			b.noammoSnd = Host.Sound("no_ammo", 0.2f);
			order.Add(g);
		}
		weapons.weaponOrder = order.ToArray();

		GameObject storyRoot = Hidden("StoryController", null);
		StoryController storyController = storyRoot.AddComponent<StoryController>();
		GameObject uiRoot = Hidden("UI Root", null);
		uiRoot.AddComponent<UIRoot>();
		Camera uiCam = Add<Camera>(uiRoot.transform, "Camera");
		uiCam.orthographic = true; // NGUI's UI cameras: orthographic, one unit up from the middle
		uiCam.orthographicSize = 1;
		uiCam.gameObject.AddComponent<UICamera>();
		uiCam.gameObject.layer = 8;
		look.ignoreCamera = uiCam;
		SnipUIManager ui = props.snipUIManager = Hud(uiRoot.transform, props, storyController);
		// Hud must run first, since it makes the crosshair.
		walker.crossHairManager = ui.crossHairManager;
		props.scoreViewController = Score(uiRoot.transform, storyController);
		// This needs ui.pauseUI, which Hud sets from PauseUI().
		SliderMask(ui.pauseUI);
		Tutorials(null);

		storyController.stories = stories.Length > 0 ? stories : Stories();
		// The stories are made with no parent, and this gathers them under StoryController.
		foreach (SFSM_Sniper_Zombie s in storyController.stories) s.transform.parent = storyRoot.transform;
		// The roots go active only here, after every field and story is set, so their components
		// first run fully wired.
		foreach (GameObject r in new[] { main, uiRoot, storyRoot }) r.SetActive(true);
		return props;
	}

	// The clips, sounds and prefabs the battle loads by name.
	static void Assets()
	{
		foreach (string loop in new[] { "idle", "walk", "shamble", "zombieRun", "run" }) Host.RegisterClip(loop, 1f).wrapMode = WrapMode.Loop;
		foreach (string once in new[] { "hit", "hit1", "hit2", "die", "fallBack", "fallToFace", "roar" }) Host.RegisterClip(once, 0.5f);
		// the claw lands half way through an attack clip: attack hits ahead, attack1 from the left, attack2 from the right
		string[] attacks = { "attack", "attack1", "attack2", "throw" };
		for (int i = 0; i < attacks.Length; i++)
			Host.RegisterClip(attacks[i], 1f).AddEvent(new AnimationEvent { time = 0.5f, functionName = "attackTarget", intParameter = i % 3 });
		foreach (string s in new[] { "buy_bullet", "head_shot", "hit_body", "fail" }) Host.RegisterAsset("audio/" + s, Host.Sound(s, 0.5f));
		Grenades();
		Decoy();
		TutorialSteps();
	}
	// The grenades and the burn they set. The masses for which PlayerPropsManager's forces (over one 0.01 s physics step)
	// bring each grenade down on the zombie it is thrown at: sqrt(24 / g) for grenades_1, sqrt(10 / g) (about 1) for the others.
	public static void Grenades()
	{
		// With g = 9.81, sqrt(24 / 9.81) ≈ 1.56 and sqrt(10 / 9.81) ≈ 1.01.
		Thrown<Grenade>("Prefabs/grenades_1", 1.56f);
		Thrown<HighGrenade>("Prefabs/grenades_2", 1f);
		Thrown<BurnGrenade>("Prefabs/grenades_3", 1f);
		GameObject fire = Host.Prefab("buff_fire");
		fire.AddComponent<ParticleSystem>();
		Host.RegisterAsset("Prefabs/buff_fire", fire);
	}
	// The decoy the player throws.
	public static void Decoy()
	{
		GameObject decoy = Host.Prefab("ZombieAttractTarget");
		decoy.tag = "npc_follow_target";
		decoy.AddComponent<ZombieAttractTarget>();
		Host.RegisterAsset("Prefabs/ZombieAttractTarget", decoy);
	}
	static void Thrown<T>(string path, float mass) where T : Component
	{
		// The prefab is registered under the full path but named after the text past the first
		// '/', so "Prefabs/grenades_1" gives "grenades_1". A path with no '/' is used whole, since
		// IndexOf gives -1.
		GameObject g = Host.Prefab(path.Substring(path.IndexOf('/') + 1));
		g.AddComponent<T>();
		g.AddComponent<Rigidbody>().mass = mass;
		g.AddComponent<SphereCollider>().radius = 0.05f;
		Host.RegisterAsset(path, g);
	}

	// The HUD: SnipUIManager with its parts, the buttons (fire, aim, reload, swap, grenade, pause, buy ammo), the item
	// slots and the pause menu prefab.
	static SnipUIManager Hud(Transform uiRoot, PlayerPropsManager props, StoryController storyController)
	{
		SnipUIManager ui = Add<SnipUIManager>(uiRoot, "SnipUIManager");
		GameObject hud = ui.gameObject;
		ui.playerPropsManager = props;
		ui.storyController = storyController;
		ui.itemMessageReciever = props.gameObject;
		ui.hurtFadeController = hud.AddComponent<HurtFadeController>();
		ui.hurtFadeController.hurtFadeSprites = new[] { Add<UISprite>(ui.transform, "hurtFade") };
		hud.AddComponent<SplashBloodController>().bloods = new SplashBlood[0];
		hud.AddComponent<TimeFreezeFXController>().sprites = new[] { Add<UISprite>(ui.transform, "freezeFX") };
		LeftRightUIController sides = hud.AddComponent<LeftRightUIController>();
		sides.fireBtn = HudButton(ui, "fireBtn", "OnStartFire", UIButtonMessage.Trigger.OnPress);
		// This adds a second message to the fire button: press starts firing and release stops it.
		Message(sides.fireBtn.gameObject, hud, "OnStopFire").trigger = UIButtonMessage.Trigger.OnRelease;
		sides.aimBtn = HudButton(ui, "aimBtn", "OnAim");
		sides.reloadBtn = HudButton(ui, "reloadBtn", "OnReload");
		sides.switchBtn = HudButton(ui, "switchBtn", "OnSwipWeapon");
		ui.switchBtn = sides.switchBtn.gameObject;
		sides.generadeBtn = HudButton(ui, "grenadeBtn", null);
		ui.grenadeBtnObject = sides.generadeBtn.gameObject;
		sides.generadeLabel = Add<UICalcExpression>(ui.transform, "grenadeNum");
		ui.grenadeNumLabel = sides.generadeLabel.gameObject.AddComponent<UILabel>();
		sides.itemAnchor = Add<UICalcExpression>(ui.transform, "items");
		HudButton(ui, "pauseBtn", "OnPause");
		ui.luckOfAmmoNotify = Hidden("luckOfAmmoNotify", ui.transform);
		Add<UILabel>(ui.luckOfAmmoNotify.transform, "Label").text = "Out of ammo!";
		Button(ui.luckOfAmmoNotify.transform, "BuyAmmo", hud, "OnBuyAmmo");
		// There is one slot per configured item slot, named "slot0", "slot1" and so on, and none
		// when the configuration has none. Tutorials_19 triggers on "slot0", so it needs at least
		// one.
		ui.itemSlots = new SnipUIItemSlot[GameSetting.GetInstance().playerConfiguration.itemSlots.Length];
		for (int i = 0; i < ui.itemSlots.Length; i++)
		{
			SnipUIItemSlot slot = ui.itemSlots[i] = Add<SnipUIItemSlot>(sides.itemAnchor.transform, "slot" + i);
			slot.label = Add<UILabel>(slot.transform, "num");
			slot.sprite = slot.gameObject.AddComponent<UISprite>();
			Message(slot.gameObject, null, "OnItemClick");
		}
		ui.crossHairManager = Add<CrossHairManager>(ui.transform, "crossHair");
		ui.crossHairManager.bars = new CrossHairBar[0];
		ui.flyGoldOriginal = FlyingGold("FlyGold");
		ui.pauseUI = PauseUI().transform;
		ui.headShotUIController = Parts(Add<HeadShotUIController>(ui.transform, "headShot"));
		ui.headShotUIController.gold = FlyingGold("HeadShotGold");
		ui.killStreakUIController = Parts(Add<KillStreakUIController>(ui.transform, "killStreak"));
		// num was created by Parts on the line above.
		Add<UILabel>(ui.killStreakUIController.num.transform, "label");
		ui.killStreakUIController.gold = FlyingGold("StreakGold");
		ui.warningObject = Host.Prefab("warning");
		NewZombieTypeController newZombies = ui.newZombieTypeController = Add<NewZombieTypeController>(ui.transform, "newZombieType");
		newZombies.grid = Add<UIGridMid>(newZombies.transform, "grid");
		newZombies.originalItem = Host.Prefab("zombie");
		newZombies.originalItem.AddComponent<UISprite>();
		newZombies.snipUIManager = ui;
		ui.redNumFont = Add<UIFont>(ui.transform, "redNumFont");
		Parts(newZombies, "OnContinue");
		// This must come after the fields set by hand above, which it leaves alone. It must also
		// come before the lines below, which use the hurt director, ammo, kill count and sign
		// objects it fills.
		Parts(ui);
		ui.hurtDirectorController.upAlphaSpeed = 5f;
		ui.hurtDirectorController.downAlphaSpeed = -2f;
		ui.hurtDirectorController.maxAlpha = 1f;
		ui.hideUIs = new[] { ui.ammoObject, ui.killNumObject };
		foreach (GameObject g in new[] { ui.successSignObject, ui.failedSignObject, newZombies.gameObject }) g.SetActive(false);
		Add<UILabel>(ui.successSignObject.transform, "Label").text = "Mission complete!";
		Add<UILabel>(ui.failedSignObject.transform, "Label").text = "Mission failed";
		return ui;
	}
	/// <summary>
	/// Layer 8 is the UI camera's layer, set in Street. Buttons react on OnClick unless told
	/// otherwise.
	/// </summary>
	static UICalcExpression HudButton(SnipUIManager ui, string name, string function, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick)
	{
		UICalcExpression b = Add<UICalcExpression>(ui.transform, name);
		b.gameObject.layer = 8;
		b.gameObject.AddComponent<UISprite>();
		Message(b.gameObject, ui.gameObject, function).trigger = trigger;
		return b;
	}
	static GameObject FlyingGold(string name)
	{
		GameObject g = Host.Prefab(name);
		Parts(g.AddComponent<FlyingGoldController>());
		return g;
	}

	// The pause menu prefab (SnipUIManager.OnPause instantiates it as "PauseUI_C"): sensitivity, music, sound and
	// left-hand aim, continue and exit.
	public static GameObject PauseUI()
	{
		GameObject p = Host.Prefab("PauseUI");
		SnipUIPauseManager m = p.AddComponent<SnipUIPauseManager>();
		m.sensitivitySlider = Add<UISlider>(p.transform, "sensitivity");
		m.sensitivitySlider.eventReceiver = p;
		m.sensitivitySlider.functionName = "OnUpdateSensitivity";
		m.sensitivitySlider.thumb = Go("thumb", m.sensitivitySlider.transform).transform;
		m.sensitivitySlider.gameObject.AddComponent<BoxCollider>().size = new Vector3(300, 40, 1);
		m.musicSwitcher = Switcher(m, "music", "OnUpdateMusicState");
		m.soundSwitcher = Switcher(m, "sound", "OnUpdateSoundState");
		m.leftAimSwitcher = Switcher(m, "leftAim", "OnUpdateLeftHandAimState");
		// Tutorials_26 triggers on "PauseUI_C/Close" and Tutorials_25 lifts
		// "PauseUI_C/sensitivity". The OnClose button and the slider child must keep those names.
		Wire(m, "OnClose", "OnExit");
		return p;
	}
	// The score screen, shown once a mission is won; its close button goes back to the map.
	static ScoreViewController Score(Transform uiRoot, StoryController storyController)
	{
		ScoreViewController score = Parts(Hidden("Score", uiRoot).AddComponent<ScoreViewController>());
		Button(score.transform, "Close", storyController.gameObject, "OnClose");
		return score;
	}

	// The inspector fields left empty get a child named as the field holding the widget or the game's own part (filled
	// the same way, two levels deep); each function gets a button (named without its "On") that calls it there.
	public static T Parts<T>(T c, params string[] buttons) where T : Component { return Parts(c, 2, buttons); }
	static T Parts<T>(T c, int depth, params string[] buttons) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			System.Type t = f.FieldType;
			// A field that already holds a Unity object, or is marked HideInInspector, is left as
			// it is, so set fields by hand before calling Parts. The test uses Unity's null, so a
			// destroyed object counts as empty and is replaced.
			if ((f.GetValue(c) as Object) != null || f.IsDefined(typeof(HideInInspector), false)) continue;
			if (t == typeof(GameObject)) f.SetValue(c, Go(f.Name, c.transform));
			else if (t == typeof(Transform)) f.SetValue(c, Go(f.Name, c.transform).transform);
			else if ((typeof(UIWidget).IsAssignableFrom(t) && !t.IsAbstract) || t == typeof(UISlider) || t == typeof(UICalcExpression)) f.SetValue(c, Go(f.Name, c.transform).AddComponent(t));
			else if (depth > 0 && typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly == typeof(SnipUIManager).Assembly && !t.IsAbstract)
				f.SetValue(c, Parts(Go(f.Name, c.transform).AddComponent(t), depth - 1));
		}
		return Wire(c, buttons);
	}

	// The scene's stories, one for each mission type in its plainest form.
	static SFSM_Sniper_Zombie[] Stories()
	{
		SFSM_Sniper_Zombie killAll = Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(Zombie(typeof(FSMZombieAI), 100, 10, 2), new Vector3(0, 0, 30)) },
			new[] { Spawn(Zombie(typeof(FSMRunAI), 100, 10, 3), new Vector3(-8, 0, 35)), Spawn(Zombie(typeof(FSMCrawlZombieAI), 100, 10, 1.5f), new Vector3(8, 0, 30)) });
		// This matches the three generators across the two states. The protect and boss stories
		// likewise set 2 for their two.
		killAll.sumZombie = 3;
		killAll.stateList[0].eventList[0].AddComponent<Tutorials0_ZombieGenerator>(); // the first tutorial's zombie
		SFSM_Sniper_Zombie protect = Story("protect", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Protect,
			new[] { Spawn(Zombie(typeof(FSMZombieAI), 100, 10, 2), new Vector3(5, 0, 30)), Spawn(Zombie(typeof(FSMDogAI), 60, 5, 3), new Vector3(-5, 0, 35)) });
		protect.sumZombie = 2;
		// The NPC is parented under the story root so it goes with the story when the story is
		// moved under StoryController.
		Npc(200, new Vector3(2, 0, 6)).transform.parent = protect.transform;
		SFSM_Sniper_Zombie timeLimit = Story("timeLimit", SFSM_Sniper_Zombie.StoryType.KillAll, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(Zombie(typeof(FSMFemaleZombieAI), 100, 10, 2), new Vector3(-4, 0, 30)), Spawn(Zombie(typeof(FSMFlyZombieAI), 80, 10, 2), new Vector3(4, 3, 35)) });
		timeLimit.missionTime = 90;
		GameObject remote = Zombie(typeof(FSMRemoteZombieAI), 100, 10, 2);
		GameObject boss = Zombie(typeof(FSMBossAI), 500, 30, 1.5f);
		foreach (GameObject thrower in new[] { remote, boss })
		{
			// GetComponent<FSMZombieAI> finds the AI subclass added in Zombie, and GetType gives
			// that concrete type.
			System.Type kind = thrower.GetComponent<FSMZombieAI>().GetType();
			// GetField looks up a public field on the concrete AI type. Both remote and boss need
			// fields named throwObject and throwTransform, or GetField returns null and SetValue
			// throws.
			kind.GetField("throwObject").SetValue(thrower.GetComponent(kind), Bomb());
			// Part names its child with the lower-cased part name, so the "Head" part is found as
			// "head". Renaming it makes Find return null for throwTransform.
			kind.GetField("throwTransform").SetValue(thrower.GetComponent(kind), thrower.transform.Find("head"));
		}
		SFSM_Sniper_Zombie bossStory = Story("boss", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(remote, new Vector3(6, 0, 35)) }, new[] { Spawn(boss, new Vector3(0, 0, 40)) });
		bossStory.sumZombie = 2;
		bossStory.newZombieTypes = new[] { "boss" };
		return new[] { killAll, protect, timeLimit, bossStory };
	}
	static GameObject Bomb()
	{
		GameObject bomb = Host.Prefab("bomb");
		bomb.AddComponent<SphereCollider>().radius = 0.2f;
		return bomb;
	}

	// A story: its mission type, target, and one state per array of events.
	public static SFSM_Sniper_Zombie Story(string missionType, SFSM_Sniper_Zombie.StoryType type, SFSM_Sniper_Zombie.StoryEnemyType enemy, params GameObject[][] states)
	{
		GameObject go = Hidden("Story_" + missionType, null);
		SFSM_Sniper_Zombie story = go.AddComponent<SFSM_Sniper_Zombie>();
		story.missionType = missionType;
		story.storyType = type;
		story.storyEnemyType = enemy;
		foreach (GameObject[] events in states)
		{
			SFSM_Sniper_Zombie.State state = new SFSM_Sniper_Zombie.State();
			// Every state gets deltaTime 1, and its events keep their array order in eventList.
			state.deltaTime = 1;
			foreach (GameObject ev in events) { ev.transform.parent = go.transform; state.eventList.Add(ev); }
			story.stateList.Add(state);
		}
		return story;
	}

	// A generator that sends one zombie from where it stands, facing the player, once its event starts.
	public static GameObject Spawn(GameObject zombie, Vector3 at)
	{
		GameObject go = Hidden("Generator", null);
		go.transform.position = at;
		// This faces the generator toward the world origin across the ground plane: at (0, 0, 30)
		// it looks along (0, 0, -30). A generator at x = z = 0 gets a zero direction, for which
		// LookRotation gives the identity rotation.
		go.transform.rotation = Quaternion.LookRotation(new Vector3(-at.x, 0, -at.z));
		go.AddComponent<ZombieBossGenerator>().boss = zombie.transform;
		return go;
	}

	// A zombie prefab: the AI and its animation on the root (tag "Zombie"), a head and a body collider (layer "Zombie").
	public static GameObject Zombie(System.Type kind, float hp = 100, float attack = 10, float speed = 4)
	{
		GameObject z = Host.Prefab(kind.Name);
		z.tag = "Zombie";
		FSMZombieAI ai = (FSMZombieAI)z.AddComponent(kind);
		ai.hp = hp;
		ai.attackPoint = attack;
		ai.speed = speed;
		ai.exp = 5;
		ai.gold = 10;
		ai.attackPrepareTime = ai.attackReloadTime = 0.2f;
		ai.mRenderers = new Renderer[] { Add<MeshRenderer>(z.transform, "mesh") };
		z.AddComponent<Animation>();
		Part<ZombieHead>(z, "Head", new Vector3(0, 1.7f, 0)).AddComponent<SphereCollider>().radius = 0.15f;
		Part<ZombieBody>(z, "Body", new Vector3(0, 1f, 0)).AddComponent<BoxCollider>().size = new Vector3(0.6f, 1.2f, 0.4f);
		return z;
	}
	// A part a shot can hit (tag "ZombieHead" or "ZombieBody", layer "Zombie"), passing hits on to the zombie's AI.
	static GameObject Part<T>(GameObject z, string name, Vector3 at) where T : MonoBehaviour
	{
		// The child is named in lower case ("head", "body"), while the tag keeps the case
		// ("ZombieHead").
		GameObject part = Go(name.ToLower(), z.transform);
		part.tag = "Zombie" + name;
		part.layer = 21;
		part.transform.localPosition = at;
		// ZombieHead and ZombieBody each need a public field named zombieAI that takes a
		// GameObject. It is given the zombie root, not its AI component.
		typeof(T).GetField("zombieAI").SetValue(part.AddComponent<T>(), z);
		return part;
	}

	// The NPC of a protect mission (tag "NPC") with its hp sign.
	public static ProtectTarget Npc(float hp, Vector3 at)
	{
		GameObject go = Go("NPC", null);
		go.tag = "NPC";
		go.transform.position = at;
		ProtectTarget npc = go.AddComponent<ProtectTarget>();
		npc.hp = hp;
		npc.numGroupSign = Add<NumGroupSign>(go.transform, "hp");
		// Every public NumSign field of NumGroupSign gets a child named after that field.
		foreach (FieldInfo f in typeof(NumGroupSign).GetFields())
			if (f.FieldType == typeof(NumSign))
			{
				NumSign n = Add<NumSign>(npc.numGroupSign.transform, f.Name);
				n.material = n.gameObject.AddComponent<MeshRenderer>().material;
				f.SetValue(npc.numGroupSign, n);
			}
		return npc;
	}

	// What the map scene holds for its tutorials ("PlayerTutorials", with the steps' prefabs).
	public static void MapTutorials(GameEntry e, Transform ui)
	{
		TutorialSteps();
		Tutorials(null);
	}

	// "PlayerTutorials": the controller, its own UI camera as child 0 and the anchor the steps go under.
	public static PlayerTutorialsController Tutorials(Transform parent, bool endless = false, bool chris = false, int debugIndex = 0)
	{
		GameObject root = Hidden("PlayerTutorials", parent);
		root.AddComponent<UIRoot>();
		// The camera is made before the Anchor, so it stays child 0.
		Camera cam = Add<UICamera>(root.transform, "Camera").gameObject.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 1;
		PlayerTutorialsController t = root.AddComponent<PlayerTutorialsController>();
		t.parent = Go("Anchor", root.transform).transform;
		t.isEndlessSniper = endless;
		t.isChrisMode = chris;
		t.debugIndex = debugIndex;
		root.SetActive(true);
		return t;
	}

	// The story tutorial's steps, in the parts GameSetting's checkpoints border (a new start goes back to 1, 15 or 28):
	// 1-14, the map and the first battle: the words, the mission and its start button; the look, the fire and aim
	// buttons, and the fight, handed on to 16 so that the map then offers the second tutorial mission.
	// 15-27, the second battle: the map offers its mission (after a new start at 15 it offers the first one, so that
	// step shows the second one's info); in the battle the low health, the decoy, the pause menu's sensitivity and the
	// fight. 28-47: the equipment screen's grenade slot and back. 48, on the map: the last words.
	// The Christmas tutorial's steps.
	static void TutorialSteps()
	{
		Step<Tutorials_1_Controller>("Tutorials_1");
		Universal("Tutorials_2", 2, false, "Tap the mission on the map.", "Tutorials_Story_0", true, false);
		Universal("Tutorials_3", 3, false, "Tap START to go into battle.", "MissionInfo_C/Start", false, false);
		Universal("Tutorials_4", 4, true, "Drag the screen to turn and aim at the zombies.").gameObject.AddComponent<SetSensitivityHelper>();
		Hole(Universal("Tutorials_5", 5, false, "Tap FIRE to shoot.", "fireBtn"));
		Hole(Universal("Tutorials_6", 6, false, "Tap AIM to zoom in: headshots kill faster.", "aimBtn", true, false)).gameObject.AddComponent<EnableAimHelper>();
		Release(Universal("Tutorials_7", 15, true, "Kill every zombie to win the mission!", "", false));
		TutorialsStateUniversallyController again = Universal("Tutorials_15", 16, true, "The next mission is harder. Tap to see it.");
		again.eventObjectName = "PanelLogic";
		again.eventFuncName = "OnShowTutorials1MissionInfo";
		Universal("Tutorials_16", 16, false, "Well done! Tap the next mission.", "Tutorials_Story_1", true, false);
		Universal("Tutorials_17", 17, false, "Tap START.", "MissionInfo_C/Start", false, false);
		GameObject hurt = Step<Tutorials_18_Controller>("Tutorials_18", "You are badly hurt: one more claw or two and you die!").gameObject;
		hurt.AddComponent<DisableSmoothMouseMove>();
		hurt.AddComponent<TutorialsStory1Helper>();
		Universal("Tutorials_19", 23, false, "Throw a decoy: the zombies go for it, not for you.", "slot0", true, false).gameObject.AddComponent<EnableZombieAttractHelper>();
		TutorialsStateUniversallyController pause = Universal("Tutorials_24", 24, true, "The view turns too fast or too slow? Set it in the pause menu.");
		pause.eventObjectName = "SnipUIManager";
		// This matches the name Hud gives the SnipUIManager object.
		pause.eventFuncName = "OnTutorialsPause";
		Step<Tutorials_25_Controller>("Tutorials_25", "Drag the sensitivity slider.", "", true, "PauseUI_C/sensitivity");
		Release(Universal("Tutorials_26", 27, false, "Close the menu and kill every zombie!", "PauseUI_C/Close", false, false)).gameObject.AddComponent<EnableSmoothMouseMove>();
		Universal("Tutorials_28", 28, false, "Tap EQUIP to see your gear.", "BottomPanel/EquipBtn", false, false);
		Hole(Universal("Tutorials_29", 29, false, "Tap the grenade slot.", "grenadeSlot", true, false));
		Universal("Tutorials_30", 47, false, "Buy grenades here with the cash you win. Tap BACK.", "TopBar/Back", false, false);
		Release(Universal("Tutorials_48", 48, true, "You are ready: the missions wait on the map. Good luck!", "", false));
		Universal("Chris_Tutorials_1", 1, true, "Merry Christmas! Festive weapons are in town.");
		Universal("Chris_Tutorials_2", 2, true, "Christmas presents wait for you every day of the season.");
		Universal("Chris_Tutorials_3", 3, false, "Tap the Christmas tree to see them.", "chrisObject", false, false);
	}
	// A step that ends the tutorial for now, giving the other UI cameras their input back.
	static TutorialsStateUniversallyController Release(TutorialsStateUniversallyController s)
	{
		s.eventObjectName = "PlayerTutorials";
		// "PlayerTutorials" is the root name Tutorials gives the controller, so renaming either
		// breaks the call these steps make.
		s.eventFuncName = "enableEventMask";
		return s;
	}
	// The mask's window over the step's trigger, which MaskHelper keeps on it.
	static TutorialsStateUniversallyController Hole(TutorialsStateUniversallyController s)
	{
		// The helper anchors to the step's trigger path, so Hole is only given steps that have a
		// trigger (fireBtn, aimBtn, grenadeSlot).
		GameObject helper = Go("maskHelper", s.controller.transform);
		helper.AddComponent<MaskHelper>().anchorPath = s.controller.triggerPath;
		s.controller.mask.GetComponent<TutorialsMaskController>().maskHelper = helper.transform;
		return s;
	}
	// Step 25's slider: an area over the pause menu's sensitivity slider that drags it.
	static void SliderMask(Transform pauseUI)
	{
		UISlider slider = pauseUI.GetComponent<SnipUIPauseManager>().sensitivitySlider;
		Add<Tutorials_25_MaskHelper>(slider.transform, "mask").slider = slider;
	}

	// A step prefab under "Tutorials/<name>": its words typed on the panel, a mask button that sends OnMaskRelease, the
	// objects it lifts above the mask and the one whose click ends it (the trigger's own message kept or not).
	public static T Step<T>(string name, string words = "", string trigger = "", bool disableOriginal = true, params string[] uiPaths) where T : TutorialsBase
	{
		GameObject root = Host.Prefab(name);
		T step = root.AddComponent<T>();
		GameObject panel = Go("Panel", root.transform);
		panel.AddComponent<UIPanel>();
		TutorialsUIController ui = step.controller = panel.AddComponent<TutorialsUIController>();
		ui.description = Add<TypewriterEffect>(panel.transform, "Words");
		ui.description.GetComponent<UILabel>().text = words;
		ui.description.gameObject.AddComponent<TutorialsFixDescriptionWidth>();
		ui.mask = Add<UIPanel>(panel.transform, "Mask");
		ui.mask.gameObject.AddComponent<MeshRenderer>();
		ui.mask.gameObject.AddComponent<TutorialsMaskController>();
		Message(ui.mask.gameObject, panel, "OnMaskRelease").trigger = UIButtonMessage.Trigger.OnRelease;
		ui.triggerPath = trigger;
		// The trigger's own message is only disabled when there is a trigger, so Tutorials_25,
		// with none, never disables one.
		ui.disableOriginalMessage = trigger.Length > 0 && disableOriginal;
		ui.uiPaths = uiPaths;
		Host.RegisterAsset("Tutorials/" + name, root);
		return step;
	}
	public static TutorialsStateUniversallyController Universal(string name, int state, bool mask, string words = "", string trigger = "", bool next = true, bool disableOriginal = true)
	{
		// The trigger is also the only path lifted above the mask, so a step with no trigger
		// passes a single empty path.
		TutorialsStateUniversallyController s = Step<TutorialsStateUniversallyController>(name, words, trigger, disableOriginal, trigger);
		s.state = state;
		s.isMaskEvent = mask;
		s.shouldLoadNextState = next;
		return s;
	}
}
