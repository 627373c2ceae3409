// The endless sniper scenes as their scene files would hold them: the map's endless panel, "endless_sniper" (the player
// "EndlessSniperController" with its camera and rifles, "Story" with its zombie generators, the HUD
// "EndlessSniperUIManager", the zombie prefabs under Resources/Zombies, the decoy and the grenades) and "endlessSniperScore".
// Shared by the example and the tests.
using System;
using UnityEngine;
using UnityHost;
using static MapScene;

/// <summary>
/// Builds the endless sniper scenes and the map's endless panel. Each builder works in the same
/// order: it makes objects, mostly inactive, adds components, fills their inspector fields, and
/// only then activates them, so the scripts wake with their fields already set.
/// </summary>
public static class EndlessScene
{
	// Where the scene's zombie generators stand: in an arc in front of the player.
	public static readonly Vector3[] Spots = { new Vector3(0, 0, 25), new Vector3(-10, 0, 25), new Vector3(10, 0, 25),
		new Vector3(-18, 0, 20), new Vector3(18, 0, 20), new Vector3(5, 0, 30) };

	/// <summary>
	/// Returns false for any scene it does not build. MapScene.Build chains this with the shop and
	/// battle builders through ||, and for a false result it falls through to the top-bar-only
	/// screen.
	/// </summary>
	public static bool Build(string scene)
	{
		// Uses the default zombies, with hp 100 and attack 10.
		if (scene == "endless_sniper") Endless(Spots);
		else if (scene == "endlessSniperScore") Score();
		else return false;
		return true;
	}

	// The map's endless panel (a prefab the map opens where its spot is) and the map's button that opens it.
	public static void MapPanel(GameEntry e, Transform map)
	{
		EndlessSniperMissionViewController v = Prefab<EndlessSniperMissionViewController>("EndlessSniperMission");
		e.endlessSniperMissionGameObject = v.gameObject;
		v.transform.localPosition = new Vector3(0, -230, 0);
		v.rewards = new EndlessSniperMissionWaveRewardViewController[3];
		// Wire gives each reward a child for each of its unset object and widget fields.
		for (int i = 0; i < 3; i++) v.rewards[i] = Wire(Add<EndlessSniperMissionWaveRewardViewController>(v.transform, "reward" + i));
		// Wire must come before the next lines: it creates the helper, startBtn and weapon-info
		// sprites those lines use, and adds the SelectSniper, SelectSVD and Close buttons.
		Wire(v, "OnSelectSniper", "OnSelectSVD", "OnClose");
		v.helper.SetActive(false);
		Message(v.startBtn, v.gameObject, "OnStart");
		Message(v.leftWeaponInfoSprite.gameObject, v.gameObject, "OnLeftWeaponInfo");
		Message(v.rightWeaponInfoSprite.gameObject, v.gameObject, "OnRightWeaponInfo");
		// The map button sits at (0, -230), the same local position given to the panel.
		Button(map, "endlessBtn", e.gameObject, "OnEndlessSniper", 0, -230);
	}

	// A zombie prefab as Resources/Zombies/<name> holds it: the battle's plain zombie as a shambler (speed 0: it walks at
	// 0.1 to 0.5 m/s).
	static GameObject Zombie(string name, float hp, float attack)
	{
		GameObject z = BattleScene.Zombie(typeof(FSMZombieAI), hp, attack, 0);
		// The name must match the asset key it is registered under.
		z.name = name;
		return z;
	}

	// The "endless_sniper" scene with zombies of hp and attack; a generator stands at each of spots, facing the player.
	public static EndlessSniperController Endless(Vector3[] spots, float hp = 100, float attack = 10)
	{
		// Only idle and walk loop. The attack clip carries the "attackTarget" entry at 0.5 s of
		// its 1 s.
		foreach (string loop in new[] { "idle", "walk" }) Host.RegisterClip(loop, 1f).wrapMode = WrapMode.Loop;
		Host.RegisterClip("die", 0.5f);
		Host.RegisterClip("hit", 0.3f);
		Host.RegisterClip("attack", 1f, (0.5f, "attackTarget"));
		// Every zombie name of all four tiers gets a prefab with the same hp and attack, so the
		// tiers differ here only by name.
		foreach (string[] kind in new[] { Const.t1, Const.t2, Const.t3, Const.t4 })
			foreach (string name in kind) Host.RegisterAsset("Zombies/" + name, Zombie(name, hp, attack));
		BattleScene.Decoy();
		BattleScene.Grenades();

		// The box is 1 high and centred at -0.5, so its top is at y = 0 and it spans -100 to 100
		// on x and z.
		GameObject ground = Go("Ground", null);
		ground.layer = 10;
		ground.transform.position = new Vector3(0, -0.5f, 0);
		ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
		// Unity defers Awake on inactive objects, so these three stay hidden while they are wired.
		// The player and HUD are activated at the end; Story is not activated here.
		GameObject me = Hidden("EndlessSniperController", null), hud = Hidden("EndlessSniperUIManager", null), storyGo = Hidden("Story", null);
		me.tag = "Player";
		me.transform.position = new Vector3(0, 1.7f, 0);
		me.AddComponent<AudioSource>();
		EndlessSniperController player = me.AddComponent<EndlessSniperController>();
		EndlessSniperCameraController look = me.AddComponent<EndlessSniperCameraController>();
		// The camera sits at the player's origin, 1.7 m up, so the view is at eye height.
		Camera cam = Add<Camera>(me.transform, "Main Camera");
		cam.tag = "MainCamera";
		cam.transform.localPosition = Vector3.zero;
		player.endlessSniperCameraKickBack = cam.gameObject.AddComponent<EndlessSniperCameraKickBack>();
		player.nonScopeFV = 60;
		player.fadeTime = 0.5f;
		// Music and mission effects share one AudioSource.
		player.musicSource = player.missionEffectSource = Add<AudioSource>(me.transform, "music");
		player.headShootSource = Add<AudioSource>(me.transform, "headshot");
		player.heartSource = Add<AudioSource>(me.transform, "heart");
		player.heartSource.clip = Host.Sound("heartbeat", 1f);
		player.heartSource.playOnAwake = false;
		player.scenMusic = new[] { Host.Sound("battle", 60f) };
		player.painLittle = Host.Sound("painLittle", 0.5f);
		player.painBig = Host.Sound("painBig", 0.5f);
		player.die = Host.Sound("die", 1f);
		player.levelLoadFadeObj = Prefab<LevelLoadFade>("LevelLoadFade").gameObject;
		Transform rifles = Go("FPS Weapons", cam.transform).transform;
		// The order is Sniper then SVD. The scope's guns list below uses the same order.
		player.endlessSniperWeaponBehaviors = new[] { Rifle("Sniper", rifles, player), Rifle("SVD", rifles, player) };

		// The chained assignment hands one manager to both the player and its own controller
		// field.
		EndlessSniperUIManager ui = player.endlessSniperUIManager = hud.AddComponent<EndlessSniperUIManager>();
		ui.endlessSniperController = player;
		ui.itemMessageReciever = me;
		Camera uiCam = Add<Camera>(hud.transform, "UI Camera");
		uiCam.gameObject.AddComponent<UICamera>();
		uiCam.gameObject.layer = 8;
		uiCam.orthographic = true;
		uiCam.orthographicSize = 1;
		// The UI camera is placed at y = 100, well above the ground at y = 0.
		uiCam.transform.position = new Vector3(0, 100, 0);
		look.ignoreCamera = uiCam;
		// the scope: its reticle, the fire button (lower right) and the zoom slider
		ui.endlessSniper = Go("endlessSniper", uiCam.transform);
		Add<UISprite>(ui.endlessSniper.transform, "reticle");
		GameObject fire = Button(ui.endlessSniper.transform, "FireBtn", hud, "OnStartFire");
		fire.layer = 8;
		// With orthographicSize 1 the view spans -1 to 1 vertically, so y = -0.5 is halfway down.
		// On a 16:9 screen the half-width is about 1.78, so x = 1 lies a little past halfway to
		// the right edge.
		fire.transform.localPosition = new Vector3(1f, -0.5f, 1f);
		// The 0.4 by 0.4 collider takes taps within 0.2 of the button's centre.
		fire.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.1f);
		UISlider slider = Add<UISlider>(ui.endlessSniper.transform, "zoom");
		slider.sliderValue = 0;
		slider.eventReceiver = hud;
		slider.functionName = "OnUpdateFV";
		// The default unit-size collider is what MapScene.SliderPoint reads to turn a value from 0
		// to 1 into a screen point.
		slider.gameObject.AddComponent<BoxCollider>();
		ui.muzzleFlashSniper = Add<MeshRenderer>(hud.transform, "flashSniper");
		ui.muzzleFlashSVD = Add<MeshRenderer>(hud.transform, "flashSVD");
		ui.warningObject = Wire(Prefab<MissionWarningWord>("warning")).gameObject;
		ui.flyingDamage = Wire(Prefab<FlyingDamageViewController>("damage")).gameObject;
		ui.flyGoldOriginal = Wire(Prefab<FlyingGoldController>("flyGold")).gameObject;
		EndlessSniperBestWaveViewController best = Prefab<EndlessSniperBestWaveViewController>("bestWave");
		best.originalItem = Item();
		ui.bestWave = Wire(best, "OnClose").gameObject;
		// This must follow Wire(best), which creates itemParent.
		best.itemParent.gameObject.AddComponent<UIGridMid>();
		ui.pauseUI = BattleScene.PauseUI().transform;
		ui.hurtFadeController = hud.AddComponent<HurtFadeController>();
		ui.hurtFadeController.hurtFadeSprites = new[] { Add<UISprite>(hud.transform, "hurtFade") };
		hud.AddComponent<SplashBloodController>().bloods = new SplashBlood[0];
		Wire(hud.AddComponent<OutFovViewController>());
		ui.hurtDirectorController = Add<HurtDirectorController>(hud.transform, "hurtDirector");
		ui.hurtDirectorController.sprite = ui.hurtDirectorController.gameObject.AddComponent<UISprite>();
		// The alpha rises at four times the rate it falls, capped at maxAlpha 1.
		ui.hurtDirectorController.upAlphaSpeed = 4;
		ui.hurtDirectorController.downAlphaSpeed = -1;
		ui.hurtDirectorController.maxAlpha = 1;
		ui.headShotUIController = Add<HeadShotUIController>(hud.transform, "headShot");
		// Headshot gold flies with the same prefab as the HUD's gold.
		ui.headShotUIController.gold = ui.flyGoldOriginal;
		Wire(ui.headShotUIController);
		// Wire creates g and bg. Both start hidden, and g gets the sprite.
		ui.endlessSniperReloadViewController = Wire(Add<EndlessSniperReloadViewController>(hud.transform, "reload"));
		ui.endlessSniperReloadViewController.g.AddComponent<UISprite>();
		ui.endlessSniperReloadViewController.g.SetActive(false);
		ui.endlessSniperReloadViewController.bg.SetActive(false);
		ui.endlessSniperScopeViewController = Add<EndlessSniperScopeViewController>(ui.endlessSniper.transform, "scope");
		ui.endlessSniperScopeViewController.guns = new[] { Go("Sniper", ui.endlessSniperScopeViewController.transform), Go("SVD", ui.endlessSniperScopeViewController.transform) };
		// Substring(2) names the buttons AimBtn, ReloadBtn, BuyAmmoBtn and PauseBtn; each sends
		// its full function name to the HUD.
		foreach (string b in new[] { "OnAim", "OnReload", "OnBuyAmmo", "OnPause" }) Button(uiCam.transform, b.Substring(2) + "Btn", hud, b);
		ui.itemSlots = new SnipUIItemSlot[0];
		ui.hideUIs = new GameObject[0];
		// Wire skips fields that are already set, so it fills only the remaining ones, such as
		// grenadeBtnObject, luckOfAmmoNotify and ammoBg. The lines after it depend on those
		// fields.
		Wire(ui);
		ui.grenadeBtnObject.AddComponent<UIButtonMessage>();
		ui.luckOfAmmoNotify.SetActive(false);
		EndlessSnipUIAmmoShake shake = ui.ammoBg.gameObject.AddComponent<EndlessSnipUIAmmoShake>();
		shake.widget = ui.ammoBg;
		shake.endlessSniperUIManager = ui;

		EndlessSniperSFSM story = player.endlessSniperSFSM = storyGo.AddComponent<EndlessSniperSFSM>();
		// The state is created before the loop because the loop appends the generators to its
		// eventList.
		story.state = new EndlessSniperSFSM.State { deltaTime = 0.5, warningFrontWord = true };
		foreach (Vector3 at in spots)
		{
			GameObject g = Hidden("Generator", storyGo.transform);
			g.transform.position = at;
			// LookRotation(-at) points back at the origin column where the player stands. For
			// example, a generator at (10, 0, 25) faces (-10, 0, -25).
			g.transform.rotation = Quaternion.LookRotation(-at);
			g.AddComponent<EndlessSniperZombieGenerator>();
			// The event list keeps the order of spots; Spots holds six.
			story.state.eventList.Add(g);
		}
		Add<EndlessSniperStoryController>(null, "EndlessSniperStoryController").storyObject = storyGo;
		// For a player new to the scope: its tutorial ("PlayerTutorials" in endless mode), which locks the look for its
		// first step; its second, taken by the fire button, starts the waves through "StartEndlessSniperSFSM".
		Add<StartEndlessSniperSFSM>(null, "StartEndlessSniperSFSM").storyObject = storyGo;
		BattleScene.Universal("Tutorials_Endless_1", 1, true, "Drag the screen to look for zombies.").gameObject.AddComponent<DisableEndlessSniperMove>();
		TutorialsStateUniversallyController fireStep = BattleScene.Universal("Tutorials_Endless_2", 2, false, "Tap FIRE to shoot through the scope.", "FireBtn", false, false);
		// Finishing the fire step calls endEndlessSniperTutorials on the StartEndlessSniperSFSM
		// object.
		fireStep.eventObjectName = "StartEndlessSniperSFSM";
		fireStep.eventFuncName = "endEndlessSniperTutorials";
		fireStep.gameObject.AddComponent<EnableEndlessSniperMove>();
		// Activation comes last, after every field is set.
		me.SetActive(true);
		hud.SetActive(true);
		BattleScene.Tutorials(null, true);
		return player;
	}

	// A reward line of the best-wave and level-up popups.
	static GameObject Item()
	{
		LevelupItemController item = Wire(Prefab<LevelupItemController>("item"));
		item.itemSprite.gameObject.AddComponent<ScaleToFitBound>();
		return item.gameObject;
	}

	static EndlessSniperWeaponBehavior Rifle(string name, Transform parent, EndlessSniperController player)
	{
		// The rifle object stays inactive under the camera's "FPS Weapons".
		EndlessSniperWeaponBehavior w = Hidden(name, parent).AddComponent<EndlessSniperWeaponBehavior>();
		w.endlessSniperController = player;
		w.bulletSpeed = 100;
		// The bit mask selects layer 21 only, a value of 2097152.
		w.bulletMask = 1 << 21;
		// minFV is 40 and maxFV is 10, both narrower than the unscoped 60.
		w.minFV = 40;
		w.maxFV = 10;
		// The fire sound is named after the rifle: "SniperFire" or "SVDFire".
		w.fireSnd = Host.Sound(name + "Fire", 0.5f);
		w.noammoSnd = Host.Sound("noammo", 0.2f);
		w.reloadSnd = Host.Sound("reload", 1f);
		w.bigBloodObject = Host.Prefab("blood");
		return w;
	}

	// The "endlessSniperScore" scene under its UIRoot: the counters first (the screen writes through them), the rank, the
	// xp bar, the resource slots, the level-up popup and a full-screen "tap" that closes.
	static void Score()
	{
		UIRoot root = Go("UI Root", null).AddComponent<UIRoot>();
		GameObject s = Hidden("Score", root.transform);
		// Each counter label gets a 0.5 s WordCountAnimation with its own AudioSource, and a
		// TweenAlpha left disabled.
		Func<string, UILabel> counter = name =>
		{
			UILabel l = Add<UILabel>(s.transform, name);
			l.gameObject.AddComponent<WordCountAnimation>().duration = 0.5f;
			l.GetComponent<WordCountAnimation>().audioSource = l.gameObject.AddComponent<AudioSource>();
			l.gameObject.AddComponent<TweenAlpha>().enabled = false;
			return l;
		};
		// The counters are created first, in this order, so they come before the other children of
		// the Score object.
		UILabel time = counter("time"), kills = counter("kills"), headshots = counter("headshots"), gold = counter("gold"), cash = counter("cash");
		EndlessScoreViewController score = s.AddComponent<EndlessScoreViewController>();
		score.root = root;
		score.missionTime = time;
		score.kills = kills;
		score.headshots = headshots;
		(score.goldSlot = Add<ScoreSlotItem>(s.transform, "goldSlot")).label = gold;
		(score.cashSlot = Add<ScoreSlotItem>(s.transform, "cashSlot")).label = cash;
		// Unlike the gold and cash slots, the item slot gets no label.
		score.itemSlot = Add<ScoreSlotItem>(s.transform, "itemSlot");
		score.xpBar = Add<UISlider>(s.transform, "xp");
		score.xpBar.gameObject.AddComponent<SlideBarValueAnimation>();
		score.slotGrid = Add<UIGrid>(s.transform, "slots");
		score.levelUpNotificationObject = Hidden("levelUp", s.transform);
		LevelupController up = score.levelUpNotificationObject.AddComponent<LevelupController>();
		// The level-up popup needs itemParent and originalItem set before it is used. The ok
		// button sends OnClose to the popup itself.
		up.itemParent = Go("items", up.transform).transform;
		up.originalItem = Item();
		Button(up.transform, "ok", up.gameObject, "OnClose");
		score.gloveSignObject = Add<UISprite>(s.transform, "glove").gameObject;
		// Wire creates the remaining fields, including rankGameObject, dividerObject and
		// touchToContinueSprite, and a Close button. Those three are hidden after it.
		Wire(score, "OnClose");
		score.rankGameObject.SetActive(false);
		score.dividerObject.SetActive(false);
		score.touchToContinueSprite.SetActive(false);
		// Activation comes last, so the score controller wakes with every field filled.
		s.SetActive(true);
	}
}
