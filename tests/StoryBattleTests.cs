// Issue 7, the story battle's world: zombies of each FSM kind against the player and the decoy (job 2), and the
// mission's state machine from its first event to the score screen or back to the map (job 4).
using System.Reflection;
using UnityEngine;
using UnityHost;
using Xunit;
using static TestScene;

public class StoryBattleTests
{
	static PlayerPropsManager props;
	static FPSPlayer player;
	static SnipUIManager ui;
	static ScoreViewController score;
	static StoryController storyController;

	static GameSetting Fresh()
	{
		GameSetting gs = NewGame();
		gs.playerConfiguration.tutorialsState = 49;
		gs.playerConfiguration.grenade.itemId = gs.weaponConfiguration.normalGrenade.id;
		foreach (string loop in new[] { "idle", "walk", "shamble", "zombieRun" }) Host.RegisterClip(loop, 1f).wrapMode = WrapMode.Loop;
		foreach (string once in new[] { "hit", "hit1", "hit2", "die", "fallBack", "fallToFace", "roar" }) Host.RegisterClip(once, 0.5f);
		// the claw lands half way through an attack clip: attack hits ahead, attack1 from the left, attack2 from the right
		string[] attacks = { "attack", "attack1", "attack2", "throw" };
		for (int i = 0; i < attacks.Length; i++)
			Host.RegisterClip(attacks[i], 1f).AddEvent(new AnimationEvent { time = 0.5f, functionName = "attackTarget", intParameter = i % 3 });
		Host.errors.Clear();
		return gs;
	}

	// The story scene: "!!!FPS Player Main" with the FPS player, its camera and weapons, the HUD, the score screen and
	// "StoryController" with its stories (each story's events given as built).
	static void Scene(params SFSM_Sniper_Zombie[] stories)
	{
		GameObject main = Go("!!!FPS Player Main");
		props = main.AddComponent<PlayerPropsManager>();
		props.audioSource = props.musicSource = props.missionEffectSource = props.headShootSource = main.AddComponent<AudioSource>();
		props.scenMusic = new[] { Host.Sound("street", 60f) };
		GameObject fps = Go("FPS Player", main.transform, "Player");
		fps.SetActive(false);
		player = props.fPSPlayer = fps.AddComponent<FPSPlayer>();
		player.heartSource = fps.AddComponent<AudioSource>();
		player.levelLoadFadeObj = Host.Prefab("LevelLoadFade");
		player.levelLoadFadeObj.AddComponent<LevelLoadFade>();
		player.shadow = Add<Projector>(fps.transform, "shadow");
		props.smoothMouseLook = Add<SmoothMouseLook>(main.transform, "FPS Camera");
		props.smoothMouseLook.playerPropsManager = props;
		Camera camera = Add<Camera>(props.smoothMouseLook.transform, "Main Camera");
		camera.tag = "MainCamera";
		camera.gameObject.AddComponent<CameraKick>();
		camera.gameObject.AddComponent<CameraBoom>().weaponCamera = camera.gameObject;
		camera.transform.position = new Vector3(0, 1.7f, 0);
		GameObject weapons = Go("FPS Weapons", camera.transform);
		player.weaponObj = weapons;
		PlayerWeapons pw = props.playerWeapons = weapons.AddComponent<PlayerWeapons>();
		GameObject gun = Go(GameSetting.GetInstance().mainWeapon.name, weapons.transform);
		gun.SetActive(false);
		gun.AddComponent<WeaponBehavior>().playerPropsManager = props;
		pw.weaponOrder = new[] { gun };
		fps.AddComponent<Ironsights>().playerWeapons = pw;

		GameObject hud = Go("SnipUIManager");
		hud.SetActive(false);
		ui = props.snipUIManager = hud.AddComponent<SnipUIManager>();
		hud.AddComponent<HurtFadeController>().hurtFadeSprites = new UISprite[0];
		ui.hurtFadeController = hud.GetComponent<HurtFadeController>();
		hud.AddComponent<SplashBloodController>().bloods = new SplashBlood[0];
		Add<UICamera>(hud.transform, "UI Camera").gameObject.AddComponent<Camera>();
		ui.playerPropsManager = props;
		ui.itemMessageReciever = main;
		foreach (FieldInfo f in typeof(SnipUIManager).GetFields())
		{
			if (f.GetValue(ui) != null) continue;
			if (f.FieldType == typeof(GameObject)) f.SetValue(ui, Go(f.Name, hud.transform));
			else if (f.FieldType == typeof(Transform)) f.SetValue(ui, Go(f.Name, hud.transform).transform);
			else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(StoryController)) f.SetValue(ui, Go(f.Name, hud.transform).AddComponent(f.FieldType));
		}
		ui.grenadeBtnObject.AddComponent<UIButtonMessage>();
		ui.hideUIs = new GameObject[0];
		ui.successSignObject.SetActive(false);
		ui.failedSignObject.SetActive(false);
		ui.itemSlots = new SnipUIItemSlot[4];
		for (int i = 0; i < 4; i++)
		{
			ui.itemSlots[i] = Add<SnipUIItemSlot>(hud.transform, "slot" + i);
			ui.itemSlots[i].label = Add<UILabel>(ui.itemSlots[i].transform, "num");
			ui.itemSlots[i].sprite = ui.itemSlots[i].gameObject.AddComponent<UISprite>();
		}
		ui.hurtDirectorController.sprite = ui.hurtDirectorController.gameObject.AddComponent<UISprite>();
		ui.dogBitController.sprite = ui.dogBitController.gameObject.AddComponent<UISprite>();
		ui.clawController.sprite = ui.clawController.gameObject.AddComponent<UISprite>();
		ui.crossHairManager.bars = new CrossHairBar[0];
		fps.AddComponent<FPSRigidBodyWalker>().crossHairManager = ui.crossHairManager;
		HeadShotUIController headshot = ui.headShotUIController;
		KillStreakUIController streak = ui.killStreakUIController;
		headshot.headshot = streak.num = Go("num", headshot.transform);
		Add<UILabel>(streak.num.transform, "label");
		headshot.word = streak.word = Go("word", headshot.transform);
		headshot.gold = streak.gold = Host.Prefab("gold");
		FlyingGoldController flyingGold = headshot.gold.AddComponent<FlyingGoldController>();
		flyingGold.label = Add<UILabel>(headshot.gold.transform, "label");
		flyingGold.sprite = headshot.gold.AddComponent<UISprite>();

		GameObject scoreScreen = Go("Score");
		scoreScreen.SetActive(false);
		score = props.scoreViewController = scoreScreen.AddComponent<ScoreViewController>();
		score.killLabel = Add<UILabel>(scoreScreen.transform, "kills");
		score.headShotsLabel = Add<UILabel>(scoreScreen.transform, "headshots");
		score.cashRewardsLabel = Add<UILabel>(scoreScreen.transform, "cash");
		score.levelLabel = Add<UILabel>(scoreScreen.transform, "level");

		storyController = Go("StoryController").AddComponent<StoryController>();
		storyController.stories = stories;
		ui.storyController = storyController;
		fps.SetActive(true);
		hud.SetActive(true);
	}

	// A story: its type, target, and one state per array of events.
	static SFSM_Sniper_Zombie Story(string missionType, SFSM_Sniper_Zombie.StoryType type, SFSM_Sniper_Zombie.StoryEnemyType enemy, params GameObject[][] states)
	{
		GameObject go = Go("Story_" + missionType);
		go.SetActive(false);
		SFSM_Sniper_Zombie story = go.AddComponent<SFSM_Sniper_Zombie>();
		story.missionType = missionType;
		story.storyType = type;
		story.storyEnemyType = enemy;
		foreach (GameObject[] events in states)
		{
			SFSM_Sniper_Zombie.State state = new SFSM_Sniper_Zombie.State();
			state.deltaTime = 1;
			foreach (GameObject ev in events) { ev.transform.parent = go.transform; state.eventList.Add(ev); }
			story.stateList.Add(state);
		}
		return story;
	}

	// A generator that sends one zombie from where it stands once its event starts.
	static GameObject Spawn(GameObject zombie, Vector3 at)
	{
		GameObject go = Go("Generator");
		go.SetActive(false);
		go.transform.position = at;
		go.transform.rotation = Quaternion.LookRotation(-at);
		go.AddComponent<ZombieBossGenerator>().boss = zombie.transform;
		return go;
	}

	// A zombie prefab: the AI and its animation on the root (tag "Zombie"), a head and a body collider (layer "Zombie").
	static GameObject Zombie(System.Type kind, float hp = 100, float attack = 10)
	{
		GameObject z = Host.Prefab(kind.Name);
		z.tag = "Zombie";
		FSMZombieAI ai = (FSMZombieAI)z.AddComponent(kind);
		ai.hp = hp;
		ai.attackPoint = attack;
		ai.speed = 4;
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
		GameObject part = Go(name.ToLower(), z.transform, "Zombie" + name);
		part.layer = 21;
		part.transform.localPosition = at;
		typeof(T).GetField("zombieAI").SetValue(part.AddComponent<T>(), z);
		return part;
	}

	static FSMZombieAI[] Zombies() { return System.Array.ConvertAll(GameObject.FindGameObjectsWithTag("Zombie"), z => z.GetComponent<FSMZombieAI>()); }
	static SFSM_Sniper_Zombie Current() { return storyController.currentStoryGameObject.GetComponent<SFSM_Sniper_Zombie>(); }
	static bool Until(System.Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.1f) Host.RunSeconds(0.1f);
		return done();
	}

	// Job 2
	[Fact]
	public void AZombieWalksToThePlayerClawsHimOnItsClipAndDiesOfHeadshotsForCashAndExperience()
	{
		GameSetting gs = Fresh();
		int cash = gs.playerConfiguration.cash;
		Scene(Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(Zombie(typeof(FSMZombieAI)), new Vector3(0, 0, 20)) }));
		Host.RunSeconds(2.5f);
		FSMZombieAI z = Zombies()[0];
		float far = z.getDistance();
		Host.RunSeconds(1f);
		Assert.True(z.getDistance() < far - 2f);
		Host.RunSeconds(8f);
		Assert.True(z.getDistance() < z.attackRange);
		Assert.True(player.hitPoints < 100);
		float hp = player.hitPoints;

		Hit(z, "body", 40);
		Assert.Equal(60, z.hp);
		Hit(z, "head", 20);
		Assert.Equal(20, z.hp);
		Assert.Equal(1, Current().headShotsNum);
		Hit(z, "head", 20);
		Assert.False(z.isLive);
		Assert.Equal(2, Current().headShotsNum);
		Assert.Equal(1, Current().killZombieNum);
		Assert.Equal(5, Current().exp);
		Assert.Equal(10 + 5, Current().cashRewards + Current().headshotCashRewards);
		Assert.Equal(cash + 15, gs.playerConfiguration.cash);
		Host.RunSeconds(5f);
		Assert.Empty(Zombies());
		NoErrors();
	}

	[Theory]
	[InlineData(typeof(FSMFemaleZombieAI), false)]
	[InlineData(typeof(FSMRunAI), false)]
	[InlineData(typeof(FSMCrawlZombieAI), false)]
	[InlineData(typeof(FSMDogAI), false)]
	[InlineData(typeof(FSMFlyZombieAI), false)]
	[InlineData(typeof(FSMRemoteZombieAI), true)]
	[InlineData(typeof(FSMBossAI), true)]
	public void EachKindOfZombieComesAttacksAndDiesForTheStory(System.Type kind, bool thrower)
	{
		Fresh();
		GameObject prefab = Zombie(kind);
		GameObject bomb = Host.Prefab("bomb");
		if (thrower)
		{
			kind.GetField("throwObject").SetValue(prefab.GetComponent(kind), bomb);
			kind.GetField("throwTransform").SetValue(prefab.GetComponent(kind), prefab.transform.Find("head"));
		}
		Scene(Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(prefab, new Vector3(0, kind == typeof(FSMFlyZombieAI) ? 2 : 0, 15)) }));
		Host.RunSeconds(2.5f);
		FSMZombieAI z = Zombies()[0];
		float far = z.getDistance();
		Assert.True(Until(() => thrower ? GameObject.Find("bomb(Clone)") != null : player.hitPoints < 100, 30));
		Assert.True(z.getDistance() < far);
		if (thrower) Assert.NotNull(GameObject.Find("bomb(Clone)").GetComponent<Rigidbody>());

		Hit(z, "body", 1000);
		Assert.Equal(1, Current().killZombieNum);
		Assert.Equal(10, Current().cashRewards);
		Host.RunSeconds(5f);
		Assert.Empty(Zombies());
		NoErrors();
	}

	[Fact]
	public void ZombiesGoForTheDecoyBreakItAndThenTurnBackOnThePlayer()
	{
		GameSetting gs = Fresh();
		gs.rewardItems(gs.weaponConfiguration.zombieAttractTarget, 1);
		GameObject decoy = Host.Prefab("ZombieAttractTarget");
		decoy.tag = "npc_follow_target";
		decoy.AddComponent<ZombieAttractTarget>();
		Host.RegisterAsset("Prefabs/ZombieAttractTarget", decoy);
		Scene(Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(Zombie(typeof(FSMZombieAI), 100, 60), new Vector3(0, 0, 25)) }));
		Host.RunSeconds(2.5f);
		props.throwZombieAttracTarget();
		ZombieAttractTarget target = props.zombieAttractTarget;
		Assert.Equal(300, target.hp);
		Assert.Equal(new Vector3(0, 0, 8), target.transform.position);
		Assert.True(Until(() => target.hp < 300, 30));
		Assert.True(Vector3.Distance(Zombies()[0].transform.position, target.transform.position) < 3);
		Assert.True(Until(() => !target, 30));
		Assert.Equal(100, player.hitPoints);
		Assert.Null(props.zombieAttractTarget);
		Assert.True(Until(() => player.hitPoints < 100, 30));
		NoErrors();
	}

	[Fact]
	public void AGrenadeBlastsTheZombiesInItsRangeAndABurnGrenadeBurnsThemDownOverFourSeconds()
	{
		GameSetting gs = Fresh();
		GameObject fire = Host.Prefab("buff_fire");
		fire.AddComponent<ParticleSystem>();
		Host.RegisterAsset("Prefabs/buff_fire", fire);
		Scene(Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(Zombie(typeof(FSMZombieAI)), new Vector3(0, 0, 30)), Spawn(Zombie(typeof(FSMZombieAI)), new Vector3(0, 0, 60)) }));
		Host.RunSeconds(2.5f);
		FSMZombieAI near = Zombies()[0], far = Zombies()[1];
		Assert.Equal(5f, (float)gs.weaponConfiguration.normalGrenade.range);
		Throw(Host.Prefab("grenades_1").AddComponent<Grenade>(), near.transform.position + new Vector3(4, 0, 0), 100);
		Host.RunSeconds(0.2f);
		Assert.NotNull(Camera.main.GetComponent<iTween>());
		Host.RunSeconds(0.8f);
		Assert.False(near.isLive);
		Assert.Equal(100, far.hp);
		Assert.Equal(1, Current().killZombieNum);

		Throw(Host.Prefab("grenades_3").AddComponent<BurnGrenade>(), far.transform.position, 60);
		Host.RunSeconds(0.5f);
		Assert.Equal(85, far.hp);
		Assert.NotNull(far.fireObject.GetComponent<ParticleSystem>());
		Host.RunSeconds(5f);
		Assert.Equal(40, far.hp);
		Assert.False(far.fireObject.GetComponent<ParticleSystem>().enableEmission);
		Host.RunSeconds(3f);
		Assert.False(far.fireObject);
		Assert.True(far.isLive);
		NoErrors();
	}
	static void Throw(Grenade prefab, Vector3 at, int damage)
	{
		prefab.delay = 0.1f;
		Grenade g = ((GameObject)UnityEngine.Object.Instantiate(prefab.gameObject, at, Quaternion.identity)).GetComponent<Grenade>();
		g.damage = damage;
		g.gameObject.SetActive(true);
	}

	// Job 4
	[Fact]
	public void AKillAllMissionRunsItsStatesThenCompletesPaysSavesAndShowsTheScoreScreen()
	{
		GameSetting gs = Fresh();
		LevelController.nextMission = gs.staticMissionContent.missions[2];
		int cash = gs.playerConfiguration.cash;
		GameObject second = Spawn(Zombie(typeof(FSMZombieAI)), new Vector3(0, 0, 40));
		SFSM_Sniper_Zombie story = Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(Zombie(typeof(FSMZombieAI)), new Vector3(0, 0, 40)) }, new[] { second });
		story.sumZombie = 2;
		Scene(story);
		Host.RunSeconds(2.5f);
		Assert.Equal("2/2", ui.killNumLabel.text);
		Hit(Zombies()[0], "head", 100);
		Assert.Equal("1/2", ui.killNumLabel.text);
		Host.RunSeconds(1.5f);
		Assert.False(second.activeSelf);
		Host.RunSeconds(1.5f);
		Assert.True(second.activeSelf);
		Assert.False(storyController.isOver);
		for (int i = 0; i < 4; i++) story.addShot();
		Hit(Zombies()[0], "body", 100);
		Host.RunSeconds(1.5f);
		Assert.True(story.isOver && story.isSuccess);
		Assert.True(ui.successSignObject.activeSelf);
		Assert.False(score.gameObject.activeSelf);

		gs = Reload();
		Assert.True(gs.playerConfiguration.missionPrecess[2]);
		Assert.Equal(10, gs.playerConfiguration.experience);
		Assert.Equal(2, gs.playerConfiguration.killZombieCount);
		Assert.Equal(1, gs.playerConfiguration.shootHeadCount);
		Assert.Equal(cash + 10 + 10 + 5, gs.playerConfiguration.cash);
		Host.RunSeconds(4f);
		Assert.True(score.gameObject.activeSelf);
		Assert.Equal("2", score.killLabel.text);
		Assert.Equal("25%", score.headShotsLabel.text);
		Assert.Equal("20", score.cashRewardsLabel.text);
		storyController.OnClose();
		Host.RunFrames(3);
		Assert.Equal(new[] { "Loading", "GamePanel" }, Host.loadedLevels.ToArray());
		NoErrors();
	}

	[Fact]
	public void InAProtectMissionZombiesGoForTheNpcAndItsDeathFailsTheMission()
	{
		GameSetting gs = Fresh();
		LevelController.nextMission = gs.staticMissionContent.missions[4];
		gs.rewardItems(gs.weaponConfiguration.healthRecover, 1);
		gs.playerConfiguration.itemSlots[0].itemId = gs.weaponConfiguration.healthRecover.id;
		Scene(Story("protect", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Protect,
			new[] { Spawn(Zombie(typeof(FSMZombieAI), 100, 20), new Vector3(0, 0, 30)) }));
		ProtectTarget npc = Npc(50, new Vector3(5, 0, 5));
		Host.RunSeconds(2.5f);
		Assert.True(storyController.isProtectMode);
		Assert.Equal("NPC", props.enemyTag);
		Assert.False(ui.itemSlots[0].itemEable);
		Assert.True(Until(() => npc.hp < 50, 30));
		Assert.Equal(npc.hp / 50, storyController.npcHpRate);
		Assert.True(Until(() => !npc, 10));
		Assert.True(storyController.isOver);
		Assert.False(Current().isSuccess);
		Assert.True(ui.failedSignObject.activeSelf);
		Assert.Equal(1, gs.failTimes);
		Assert.False(gs.playerConfiguration.missionPrecess[4]);
		Host.RunSeconds(4f);
		Assert.Equal(100, player.hitPoints);
		Assert.Equal(new[] { "Loading", "GamePanel" }, Host.loadedLevels.ToArray());
		NoErrors();
	}
	static ProtectTarget Npc(float hp, Vector3 at)
	{
		GameObject go = Go("NPC", null, "NPC");
		go.transform.position = at;
		ProtectTarget npc = go.AddComponent<ProtectTarget>();
		npc.hp = hp;
		npc.numGroupSign = Add<NumGroupSign>(go.transform, "hp");
		foreach (FieldInfo f in typeof(NumGroupSign).GetFields())
			if (f.FieldType == typeof(NumSign))
			{
				NumSign n = Add<NumSign>(npc.numGroupSign.transform, f.Name);
				n.material = n.gameObject.AddComponent<MeshRenderer>().material;
				f.SetValue(npc.numGroupSign, n);
			}
		return npc;
	}

	[Fact]
	public void ThePlayersDeathFailsTheMissionCountsADeathAndStopsTheZombies()
	{
		GameSetting gs = Fresh();
		Scene(Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(Zombie(typeof(FSMZombieAI), 100, 60), new Vector3(0, 0, 20)) }));
		Assert.True(Until(() => player.hitPoints <= 0, 40));
		Assert.True(storyController.isOver);
		Assert.True(ui.failedSignObject.activeSelf);
		Assert.Equal(1, gs.playerConfiguration.deaths);
		Assert.Equal(1, gs.failTimes);
		Assert.Null(Zombies()[0].GetTargetObject());
		storyController.OnPlayerDie();
		Assert.Equal(1, gs.playerConfiguration.deaths);
		Host.RunSeconds(4f);
		Assert.Equal("GamePanel", Host.loadedLevels[Host.loadedLevels.Count - 1]);
		NoErrors();
	}

	[Fact]
	public void ATimedMissionCountsDownOnTheHudAndFailsWhenTimeRunsOut()
	{
		GameSetting gs = Fresh();
		SFSM_Sniper_Zombie story = Story("timeLimit", SFSM_Sniper_Zombie.StoryType.KillAll, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(Zombie(typeof(FSMZombieAI)), new Vector3(0, 0, 300)) });
		story.missionTime = 20;
		Scene(story);
		Host.RunSeconds(5.05f);
		Assert.False(ui.killNumObject.activeSelf);
		Assert.Equal("0:15", ui.missionTimeLabel.text);
		Assert.NotEqual(ui.redNumFont, ui.missionTimeLabel.font);
		Host.RunSeconds(6f);
		Assert.Equal("0:09", ui.missionTimeLabel.text);
		Assert.Equal(ui.redNumFont, ui.missionTimeLabel.font);
		Assert.False(story.isOver);
		Host.RunSeconds(10f);
		Assert.True(story.isOver);
		Assert.False(story.isSuccess);
		Assert.Equal(1, gs.failTimes);
		Assert.Equal(0, gs.playerConfiguration.deaths);
		NoErrors();
	}

	[Fact]
	public void TheStoryForTheMissionsTypeIsChosenItsNewZombiesShownFirstAndItsBossEndsIt()
	{
		GameSetting gs = Fresh();
		LevelController.nextMission = gs.staticMissionContent.missions[11];
		Assert.Equal("boss", LevelController.nextMission.type);
		SFSM_Sniper_Zombie killAll = Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(Zombie(typeof(FSMZombieAI)), new Vector3(0, 0, 30)) });
		SFSM_Sniper_Zombie boss = Story("boss", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(Zombie(typeof(FSMBossAI), 500), new Vector3(0, 0, 30)) });
		boss.newZombieTypes = new[] { "boss" };
		Scene(killAll, boss);
		ui.newZombieTypeController.gameObject.SetActive(false);
		ui.newZombieTypeController.grid = Add<UIGridMid>(ui.newZombieTypeController.transform, "grid");
		ui.newZombieTypeController.originalItem = Host.Prefab("zombie");
		ui.newZombieTypeController.originalItem.AddComponent<UISprite>();
		Host.RunSeconds(3f);
		Assert.Same(boss.gameObject, storyController.currentStoryGameObject);
		Assert.False(killAll.gameObject.activeSelf);
		Assert.True(ui.newZombieTypeController.gameObject.activeSelf);
		Assert.Equal("boss", ui.newZombieTypeController.GetComponentInChildren<UISprite>().spriteName);
		Assert.Equal(0, Time.timeScale);
		Assert.Empty(Zombies());

		ui.newZombieTypeController.OnContinue();
		Assert.Equal(1, Time.timeScale);
		Host.RunSeconds(2.5f);
		FSMZombieAI bossZombie = Zombies()[0];
		Assert.IsType<FSMBossAI>(bossZombie);
		Assert.Equal(500 * LevelController.nextMission.hp_rate, bossZombie.hp, 3);
		Hit(bossZombie, "body", 10000);
		Host.RunSeconds(1.5f);
		Assert.True(boss.isSuccess);
		Assert.True(Reload().playerConfiguration.missionPrecess[11]);
		NoErrors();
	}

	[Fact]
	public void TheBossShakesTheGroundThrowsFromAfarRoarsWhenWoundedAndThenClaws()
	{
		Fresh();
		GameObject prefab = Zombie(typeof(FSMBossAI), 1000, 30);
		FSMBossAI boss = prefab.GetComponent<FSMBossAI>();
		boss.throwObject = Host.Prefab("bomb");
		boss.throwTransform = prefab.transform.Find("head");
		AnimationClip walk = Host.RegisterClip("bossWalk", 1f, (0.5f, "OnStep"));
		walk.wrapMode = WrapMode.Loop;
		prefab.GetComponent<Animation>().AddClip(walk, "walk");
		Scene(Story("boss", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(prefab, new Vector3(0, 0, 30)) }));
		float shake = 0;
		for (int i = 0; i < 120; i++, Host.RunFrames(1)) shake = Mathf.Max(shake, Camera.main.transform.position.y - 1.7f);
		Assert.True(shake > 0.01f);
		Assert.True(Until(() => GameObject.Find("bomb(Clone)") != null, 20));
		FSMZombieAI z = Zombies()[0];
		Assert.InRange(z.getDistance(), 3, 10);
		Assert.Equal(100, player.hitPoints);

		Hit(z, "body", 150);
		Assert.True(z.animation["roar"].enabled);
		Assert.Equal(3, z.attackRange);
		Assert.True(Until(() => player.hitPoints < 100, 30));
		Assert.True(z.getDistance() < 3);
		NoErrors();
	}

	[Fact]
	public void TimeFreezeSlowsTheZombiesForItsDurationAndHeadLargenGrowsTheirHeadsForShots()
	{
		GameSetting gs = Fresh();
		gs.rewardItems(gs.weaponConfiguration.timeFreeze, 1);
		gs.rewardItems(gs.weaponConfiguration.headLargen, 1);
		Scene(Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(Zombie(typeof(FSMZombieAI)), new Vector3(0, 0, 60)) }));
		Host.RunSeconds(4f);
		FSMZombieAI z = Zombies()[0];
		float walked = Walked(z);
		props.timeFreeze();
		Assert.Equal(0.4f, z.animation["walk"].speed);
		Host.RunSeconds(1.5f);
		Assert.True(Walked(z) < walked * 0.6f);
		Host.RunSeconds(9f);
		Assert.Equal(1f, z.animation["walk"].speed);

		Assert.False(HeadShot(z));
		props.useHeadLargen();
		Host.RunSeconds(1f);
		Assert.Equal(new Vector3(1.7f, 1.7f, 1.7f), z.transform.Find("head").localScale);
		Assert.True(HeadShot(z));
		Host.RunSeconds(11f);
		Assert.False(HeadShot(z));
		NoErrors();
	}
	static float Walked(FSMZombieAI z)
	{
		Vector3 from = z.transform.position;
		Host.RunSeconds(1f);
		return Vector3.Distance(from, z.transform.position);
	}
	// A shot from the camera passing 0.22 above the centre of the zombie's head.
	static bool HeadShot(FSMZombieAI z)
	{
		Vector3 eye = Camera.main.transform.position, aim = z.transform.Find("head").position + new Vector3(0, 0.22f, 0);
		RaycastHit hit;
		return Physics.Raycast(eye, aim - eye, out hit, 100, 1 << 21) && hit.collider.tag == "ZombieHead";
	}
}
