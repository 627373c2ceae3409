// Issue 7, the story battle's world: zombies of each FSM kind against the player and the decoy (job 2), and the
// mission's state machine from its first event to the score screen or back to the map (job 4).
using UnityEngine;
using UnityHost;
using Xunit;
using static TestScene;
using static BattleScene;

/// <summary>
/// Every test shares the scene handles in these static fields. Each test calls Fresh and then Scene
/// before it reads them, so no test sees handles left over from an earlier scene.
/// </summary>
public class StoryBattleTests
{
	/// <summary>
	/// Scene sets this from the props manager that Street returns. The other four fields are read
	/// from it, so none of them is valid before Scene runs.
	/// </summary>
	static PlayerPropsManager props;
	static FPSPlayer player;
	static SnipUIManager ui;
	static ScoreViewController score;
	static StoryController storyController;

	/// <summary>
	/// Builds a new game setting for each test and fixes the random seed at 7, so zombie behaviour
	/// repeats from run to run. It also empties Host.errors, so errors logged by an earlier test
	/// don't carry into this one.
	/// </summary>
	static GameSetting Fresh()
	{
		GameSetting gs = NewGame();
		gs.playerConfiguration.tutorialsState = 49;
		// Puts the normal grenade in the player's grenade slot.
		gs.playerConfiguration.grenade.itemId = gs.weaponConfiguration.normalGrenade.id;
		UnityEngine.Random.seed = 7;
		Host.errors.Clear();
		return gs;
	}

	// The story scene with the given stories.
	static void Scene(params SFSM_Sniper_Zombie[] stories)
	{
		props = Street(stories);
		player = props.fPSPlayer;
		ui = props.snipUIManager;
		score = props.scoreViewController;
		storyController = ui.storyController;
	}

	/// <summary>
	/// Takes the FSMZombieAI of every object tagged Zombie. A tagged object without that component
	/// gives a null entry, and an empty array means no zombie is left in the scene.
	/// </summary>
	static FSMZombieAI[] Zombies() { return System.Array.ConvertAll(GameObject.FindGameObjectsWithTag("Zombie"), z => z.GetComponent<FSMZombieAI>()); }
	/// <summary>
	/// Reads the story component from the object the controller holds as its current story.
	/// </summary>
	static SFSM_Sniper_Zombie Current() { return storyController.currentStoryGameObject.GetComponent<SFSM_Sniper_Zombie>(); }
	/// <summary>
	/// Steps the host 0.1 s at a time until done holds or about `seconds` have passed, so 30 means
	/// at most about 300 steps. It checks done once more after the loop, so a condition met on the
	/// last step still counts.
	/// </summary>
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
		// The cash is read before the scene starts so the reward can be checked as a difference.
		int cash = gs.playerConfiguration.cash;
		Scene(Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(Zombie(typeof(FSMZombieAI)), new Vector3(0, 0, 20)) }));
		Host.RunSeconds(2.5f);
		FSMZombieAI z = Zombies()[0];
		// The zombie spawned 20 units away must close at least 2 units within one second, then
		// reach its attack range and hurt the player within the next 8 seconds.
		float far = z.getDistance();
		Host.RunSeconds(1f);
		Assert.True(z.getDistance() < far - 2f);
		Host.RunSeconds(8f);
		Assert.True(z.getDistance() < z.attackRange);
		Assert.True(player.hitPoints < 100);
		float hp = player.hitPoints;

		// From 100 hp, a 40 body hit leaves 60. A 20 head hit then leaves 20, so a head hit takes
		// twice the damage passed, and the next head hit kills the zombie.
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
		// The kill pays 10 cash plus 5 for the headshot. The next assert shows the 15 reaches the
		// player's cash at once, not only at the mission's end.
		Assert.Equal(10 + 5, Current().cashRewards + Current().headshotCashRewards);
		Assert.Equal(cash + 15, gs.playerConfiguration.cash);
		// The dead zombie's body must be gone within 5 seconds.
		Host.RunSeconds(5f);
		Assert.Empty(Zombies());
		NoErrors();
	}

	/// <summary>
	/// `thrower` marks the kinds checked by their bomb rather than by damage to the player.
	/// </summary>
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
			// The kind is only known as a Type here, so the throw fields are set by reflection on
			// the prefab's component before the scene spawns it.
			kind.GetField("throwObject").SetValue(prefab.GetComponent(kind), bomb);
			kind.GetField("throwTransform").SetValue(prefab.GetComponent(kind), prefab.transform.Find("head"));
		}
		Scene(Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(prefab, new Vector3(0, kind == typeof(FSMFlyZombieAI) ? 2 : 0, 15)) }));
		Host.RunSeconds(2.5f);
		FSMZombieAI z = Zombies()[0];
		float far = z.getDistance();
		// A thrower passes once a bomb clone exists; any other kind passes once the player has
		// lost health. Either way there is a 30 s cap, and the zombie must have come closer than
		// when first seen.
		Assert.True(Until(() => thrower ? GameObject.Find("bomb(Clone)") != null : player.hitPoints < 100, 30));
		Assert.True(z.getDistance() < far);
		if (thrower) Assert.NotNull(GameObject.Find("bomb(Clone)").GetComponent<Rigidbody>());

		// 1000 body damage kills any kind in one hit, and the story pays the plain 10 kill cash.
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
		// Gives the player one decoy item to throw.
		gs.rewardItems(gs.weaponConfiguration.zombieAttractTarget, 1);
		Scene(Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(Zombie(typeof(FSMZombieAI), 100, 60), new Vector3(0, 0, 25)) }));
		Host.RunSeconds(2.5f);
		props.throwZombieAttracTarget();
		ZombieAttractTarget target = props.zombieAttractTarget;
		Assert.Equal(300, target.hp);
		// The decoy lands 8 units in front of the player, with 300 hp.
		Assert.Equal(new Vector3(0, 0.1f, 8), target.transform.position);
		Assert.True(Until(() => target.hp < 300, 30));
		Assert.True(Vector3.Distance(Zombies()[0].transform.position, target.transform.position) < 3);
		// `!target` turns true once the decoy has been destroyed. Until then the player must still
		// have 100 hp, and after it the zombie turns to claw him.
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
		Scene(Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(Zombie(typeof(FSMZombieAI)), new Vector3(0, 0, 30)), Spawn(Zombie(typeof(FSMZombieAI)), new Vector3(0, 0, 60)) }));
		Host.RunSeconds(2.5f);
		// The near zombie stands 30 units away and the far one 60, so a blast 4 units beside the
		// near one is inside the 5-unit range for the near zombie and about 30 units from the far
		// one.
		FSMZombieAI near = Zombies()[0], far = Zombies()[1];
		Assert.Equal(5f, (float)gs.weaponConfiguration.normalGrenade.range);
		Throw(Host.Prefab("grenades_1").AddComponent<Grenade>(), near.transform.position + new Vector3(4, 0, 0), 100);
		Host.RunSeconds(0.2f);
		// A camera iTween shortly after the blast is taken as the screen shake.
		Assert.NotNull(Camera.main.GetComponent<iTween>());
		Host.RunSeconds(0.8f);
		Assert.False(near.isLive);
		Assert.Equal(100, far.hp);
		Assert.Equal(1, Current().killZombieNum);

		// Checks the burn grenade with 60 damage at a 100 hp zombie. After 0.5 s the zombie has
		// lost 15; after 5 more seconds it has lost all 60 and stands at 40. Then the fire stops
		// emitting, the fire object goes, and the zombie lives.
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
	/// <summary>
	/// The delay is set on the prefab component itself, so the copy starts with 0.1 s. Later uses
	/// of that same prefab component keep this delay.
	/// </summary>
	static void Throw(Grenade prefab, Vector3 at, int damage)
	{
		prefab.delay = 0.1f;
		Grenade g = ((GameObject)UnityEngine.Object.Instantiate(prefab.gameObject, at, Quaternion.identity)).GetComponent<Grenade>();
		g.damage = damage;
		// The copy is activated explicitly after its damage is set.
		g.gameObject.SetActive(true);
	}

	// Job 4
	[Fact]
	public void AKillAllMissionRunsItsStatesThenCompletesPaysSavesAndShowsTheScoreScreen()
	{
		GameSetting gs = Fresh();
		LevelController.nextMission = gs.staticMissionContent.missions[2];
		int cash = gs.playerConfiguration.cash;
		// This zombie goes in as the story's second group. The asserts below expect it to stay
		// inactive until about 3 s after the first kill.
		GameObject second = Spawn(Zombie(typeof(FSMZombieAI)), new Vector3(0, 0, 40));
		SFSM_Sniper_Zombie story = Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(Zombie(typeof(FSMZombieAI)), new Vector3(0, 0, 40)) }, new[] { second });
		// sumZombie drives the HUD count, which starts at "2/2" and drops by one with each kill.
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
		// These four extra shots feed the headshot ratio that the score screen shows as 25% for
		// the one headshot.
		for (int i = 0; i < 4; i++) story.addShot();
		Hit(Zombies()[0], "body", 100);
		Host.RunSeconds(1.5f);
		Assert.True(story.isOver && story.isSuccess);
		Assert.True(ui.successSignObject.activeSelf);
		Assert.False(score.gameObject.activeSelf);

		// Reload reads back what the mission saved. Experience is 5 per kill, and cash is 10 per
		// kill plus 5 for the headshot, 25 in all.
		gs = Reload();
		Assert.True(gs.playerConfiguration.missionPrecess[2]);
		Assert.Equal(10, gs.playerConfiguration.experience);
		Assert.Equal(2, gs.playerConfiguration.killZombieCount);
		Assert.Equal(1, gs.playerConfiguration.shootHeadCount);
		Assert.Equal(cash + 10 + 10 + 5, gs.playerConfiguration.cash);
		Host.RunSeconds(4f);
		// The score screen comes up only about 4 s after the success sign. Its cash label shows
		// the 20 of kill cash, without the headshot cash.
		Assert.True(score.gameObject.activeSelf);
		Assert.Equal("2", score.killLabel.text);
		Assert.Equal("25%", score.headShotsLabel.text);
		Assert.Equal("20", score.cashRewardsLabel.text);
		// Closing the score screen loads Loading and then GamePanel within three frames.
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
		// A health item is placed in slot 0 so the test can check that protect mode disables it.
		gs.playerConfiguration.itemSlots[0].itemId = gs.weaponConfiguration.healthRecover.id;
		Scene(Story("protect", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Protect,
			new[] { Spawn(Zombie(typeof(FSMZombieAI), 100, 20), new Vector3(0, 0, 30)) }));
		// The NPC has 50 hp and stands off the player's line, 5 units to the side and 5 ahead.
		ProtectTarget npc = Npc(50, new Vector3(5, 0, 5));
		Host.RunSeconds(2.5f);
		Assert.True(storyController.isProtectMode);
		Assert.Equal("NPC", props.enemyTag);
		Assert.False(ui.itemSlots[0].itemEable);
		Assert.True(Until(() => npc.hp < 50, 30));
		Assert.True(Until(() => !npc, 10));
		Assert.True(storyController.isOver);
		Assert.False(Current().isSuccess);
		Assert.True(ui.failedSignObject.activeSelf);
		// The failure counts once in failTimes and leaves mission 4 unmarked. The player is never
		// hurt, and the game returns to the map.
		Assert.Equal(1, gs.failTimes);
		Assert.False(gs.playerConfiguration.missionPrecess[4]);
		Host.RunSeconds(4f);
		Assert.Equal(100, player.hitPoints);
		Assert.Equal(new[] { "Loading", "GamePanel" }, Host.loadedLevels.ToArray());
		NoErrors();
	}
	[Fact]
	public void ThePlayersDeathFailsTheMissionCountsADeathAndStopsTheZombies()
	{
		GameSetting gs = Fresh();
		Scene(Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(Zombie(typeof(FSMZombieAI), 100, 60), new Vector3(0, 0, 20)) }));
		// The zombie has up to 40 s to kill the player.
		Assert.True(Until(() => player.hitPoints <= 0, 40));
		Assert.True(storyController.isOver);
		Assert.True(ui.failedSignObject.activeSelf);
		Assert.Equal(1, gs.playerConfiguration.deaths);
		Assert.Equal(1, gs.failTimes);
		// After the death the zombie has no target.
		Assert.Null(Zombies()[0].GetTargetObject());
		// A second OnPlayerDie call must not count another death.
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
		// With 20 s allowed, the label reads 0:15 after 5.05 s and 0:09 after 11.05 s, so the
		// countdown runs from the scene's start. The font turns red somewhere between those two
		// readings. The zombie at 300 units never reaches the player.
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
		// Running out of time fails the mission without counting a player death.
		Assert.Equal(0, gs.playerConfiguration.deaths);
		NoErrors();
	}

	[Fact]
	public void TheScenesStoryForTheMissionsTypeIsChosenItsNewZombiesShownFirstAndItsBossEndsIt()
	{
		GameSetting gs = Fresh();
		LevelController.nextMission = gs.staticMissionContent.missions[11];
		Assert.Equal("boss", LevelController.nextMission.type);
		// With no stories passed, the scene's own four stories are used, and only the one matching
		// the mission type "boss" is left active.
		Scene();
		Host.RunSeconds(3f);
		SFSM_Sniper_Zombie boss = Current();
		Assert.Equal("boss", boss.missionType);
		Assert.Equal(new[] { "killAll", "protect", "timeLimit", "boss" }, System.Array.ConvertAll(storyController.stories, st => st.missionType));
		Assert.Equal(1, System.Array.FindAll(storyController.stories, st => st.gameObject.activeSelf).Length);
		Assert.True(ui.newZombieTypeController.gameObject.activeSelf);
		Assert.Equal("boss", ui.newZombieTypeController.GetComponentInChildren<UISprite>().spriteName);
		// The new-zombie panel stops time and holds back spawning until OnContinue sets the time
		// scale back to 1.
		Assert.Equal(0, Time.timeScale);
		Assert.Empty(Zombies());

		ui.newZombieTypeController.OnContinue();
		Assert.Equal(1, Time.timeScale);
		Host.RunSeconds(2.5f);
		Assert.IsType<FSMRemoteZombieAI>(Zombies()[0]);
		Hit(Zombies()[0], "head", 10000);
		// Killing the remote zombie brings the boss within 5 s. Its hp is 500 scaled by the
		// mission's hp_rate, compared to 3 decimals.
		Assert.True(Until(() => System.Array.Exists(Zombies(), z => z is FSMBossAI), 5));
		Host.RunFrames(2);
		FSMZombieAI bossZombie = System.Array.Find(Zombies(), z => z is FSMBossAI);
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
		// A looping one-second walk clip fires OnStep at its midpoint.
		AnimationClip walk = Host.RegisterClip("bossWalk", 1f, (0.5f, "OnStep"));
		walk.wrapMode = WrapMode.Loop;
		prefab.GetComponent<Animation>().AddClip(walk, "walk");
		Scene(Story("boss", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(prefab, new Vector3(0, 0, 30)) }));
		float shake = 0;
		// Over 120 frames the camera's highest rise above 1.7 is taken as the ground shake from
		// those steps.
		for (int i = 0; i < 120; i++, Host.RunFrames(1)) shake = Mathf.Max(shake, Camera.main.transform.position.y - 1.7f);
		Assert.True(shake > 0.01f);
		Assert.True(Until(() => GameObject.Find("bomb(Clone)") != null, 20));
		FSMZombieAI z = Zombies()[0];
		// The boss throws its bomb from 3 to 10 units away and leaves the player unhurt.
		Assert.InRange(z.getDistance(), 3, 10);
		Assert.Equal(100, player.hitPoints);

		// After 150 damage the boss roars, drops its attack range to 3 and comes in to claw.
		Hit(z, "body", 150);
		Assert.True(z.animation["roar"].enabled);
		Assert.Equal(3, z.attackRange);
		Assert.True(Until(() => player.hitPoints < 100, 30));
		Assert.True(z.getDistance() < 3);
		NoErrors();
	}

	// attack2 lasts 2 s, attack1 1 s: each attack2 the zombie starts plays to its end
	[Fact]
	public void ALeftOrRightClawLastsAsLongAsTheClipItPlays()
	{
		Fresh();
		GameObject prefab = Zombie(typeof(FSMRunAI), 100, 1);
		prefab.GetComponent<Animation>().AddClip(Host.RegisterClip("attackLong", 2f), "attack2");
		Scene(Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(prefab, new Vector3(0, 0, 5)) }));
		Host.RunSeconds(2.5f);
		AnimationState claw = Zombies()[0].animation["attack2"];
		int claws = 0, cut = 0;
		// `last` holds the clip time from the last frame the claw was playing. When the clip
		// stops, one claw is counted, and it counts as cut if it stopped before 1.9 of its 2 s.
		// `last` then resets, so each claw is counted once.
		for (float t = 0, last = 0; t < 20; t += Host.frameTime, Host.RunFrames(1))
		{
			if (claw.enabled) last = claw.time;
			else if (last > 0) { claws++; if (last < 1.9f) cut++; last = 0; }
		}
		Assert.True(claws > 2);
		Assert.Equal(0, cut);
	}

	// A zombie with one of the older AI scripts, as its prefab holds it, at z before the player and facing him.
	static MonoBehaviour Older(System.Type kind, float z)
	{
		// An FSM zombie is placed 300 units away before the older AI object is built.
		Fresh();
		Scene(Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player,
			new[] { Spawn(Zombie(typeof(FSMZombieAI)), new Vector3(0, 0, 300)) }));
		GameObject g = Go(kind.Name);
		g.transform.position = new Vector3(0, 0, z);
		// The object faces -z, toward the player at the origin.
		g.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
		g.AddComponent<Animation>();
		// The "hand" child sits 1.7 up and serves as the throw point in the bomb test.
		Go("hand", g.transform).transform.localPosition = new Vector3(0, 1.7f, 0);
		return (MonoBehaviour)g.AddComponent(kind);
	}

	[Fact]
	public void AZombieAIInReachAndFacingThePlayerAttacks()
	{
		ZombieAI z = (ZombieAI)Older(typeof(ZombieAI), 1.5f);
		Host.RunFrames(1);
		Assert.Equal(ZombieAI.Action.attack, z.action);
	}

	[Theory]
	[InlineData(typeof(ZombieBossAI))]
	[InlineData(typeof(ZombieAIV2))]
	public void AnOlderZombieStandsIdleOnceThePlayerIsGone(System.Type kind)
	{
		MonoBehaviour z = Older(kind, 30);
		// After one frame the zombie is moved to 1.5 units away and the player is destroyed. Its
		// state and action are then read by reflection, as the older kinds share no base shown
		// here.
		Host.RunFrames(1);
		z.transform.position = new Vector3(0, 0, 1.5f);
		UnityEngine.Object.DestroyImmediate(player.gameObject);
		Host.RunFrames(1);
		Assert.Equal("Idle", kind.GetField("state").GetValue(z).ToString());
		Assert.Equal("none", kind.GetField("action").GetValue(z).ToString());
	}

	[Theory]
	[InlineData(typeof(ZombieBossAI))]
	[InlineData(typeof(ZombieAIV2))]
	public void AnOlderZombieThrowsItsBombUpAndOverAtThePlayer(System.Type kind)
	{
		MonoBehaviour z = Older(kind, 6);
		kind.GetField("throwObject").SetValue(z, Host.Prefab("bomb"));
		kind.GetField("throwTransform").SetValue(z, z.transform.Find("hand"));
		// The V2 zombie is set to its remote sort with a melee range of 10.
		if (z is ZombieAIV2) { ((ZombieAIV2)z).zombieSort = ZombieAIV2.ZombieSort.remote_jiangshi; ((ZombieAIV2)z).meleeAttackRange = 10; }
		Assert.True(Until(() => GameObject.Find("bomb(Clone)") != null, 5));
		Vector3 v = GameObject.Find("bomb(Clone)").GetComponent<Rigidbody>().velocity;
		// The bomb must fly upward and toward -z, that is, toward the player at the origin.
		Assert.True(v.y > 0 && v.z < 0, v.ToString());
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
		// Time freeze sets the walk speed to 0.4. Over one second the zombie must then cover under
		// 60% of its earlier distance, and the speed is back to 1 by 10.5 s.
		Assert.Equal(0.4f, z.animation["walk"].speed);
		Host.RunSeconds(1.5f);
		Assert.True(Walked(z) < walked * 0.6f);
		Host.RunSeconds(9f);
		Assert.Equal(1f, z.animation["walk"].speed);

		Assert.False(HeadShot(z));
		props.useHeadLargen();
		Host.RunSeconds(1f);
		// Head largen scales the head to 1.7, so the high shot hits it. After 12 s in all the same
		// shot misses again.
		Assert.Equal(new Vector3(1.7f, 1.7f, 1.7f), z.transform.Find("head").localScale);
		Assert.True(HeadShot(z));
		Host.RunSeconds(11f);
		Assert.False(HeadShot(z));
		NoErrors();
	}
	static float Walked(FSMZombieAI z)
	{
		// Advances the host one second and returns how far the zombie moved in it.
		Vector3 from = z.transform.position;
		Host.RunSeconds(1f);
		return Vector3.Distance(from, z.transform.position);
	}
	// A shot from the camera passing 0.22 above the centre of the zombie's head.
	static bool HeadShot(FSMZombieAI z)
	{
		Vector3 eye = Camera.main.transform.position, aim = z.transform.Find("head").position + new Vector3(0, 0.22f, 0);
		RaycastHit hit;
		// The ray reaches at most 100 units, only layer 21 is hit (1 << 21), and only a collider
		// tagged ZombieHead counts. At normal scale the ray passes over the head and misses.
		return Physics.Raycast(eye, aim - eye, out hit, 100, 1 << 21) && hit.collider.tag == "ZombieHead";
	}
}
