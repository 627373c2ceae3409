// Issue 8, the endless sniper mode: the map's panel, the "endless_sniper" scene and the "endlessSniperScore" scene, built
// as example/EndlessScene.cs builds them and driven by frames, NGUI messages, touches and keys.
using System;
using UnityEngine;
using UnityHost;
using Xunit;
using static TestScene;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Each test starts with Player, which saves a game and reloads it, then builds a run through the
/// map's panel or through Endless. The properties from ui to zoom all read through player, so they
/// can only be used once Endless has run or a test has found the controller itself.
/// </summary>
public class EndlessTests
{
	/// <summary>
	/// Set by Endless, or looked up after the level loads, as in Job 1.
	/// </summary>
	EndlessSniperController player;
	EndlessSniperUIManager ui { get { return player.endlessSniperUIManager; } }
	EndlessSniperSFSM story { get { return player.endlessSniperSFSM; } }
	/// <summary>
	/// Looked up again on every read, so it finds the score screen's controller only after
	/// "endlessSniperScore" has loaded, and gives null before that.
	/// </summary>
	EndlessScoreViewController score { get { return (EndlessScoreViewController)Object.FindObjectOfType(typeof(EndlessScoreViewController)); } }
	Camera cam { get { return Camera.main; } }
	/// <summary>
	/// The HUD's own camera, used to turn the fire button's world position into the screen pixels a
	/// touch needs.
	/// </summary>
	Camera uiCam { get { return ui.transform.Find("UI Camera").GetComponent<Camera>(); } }
	GameObject fireBtn { get { return ui.endlessSniper.transform.Find("FireBtn").gameObject; } }
	GameObject zoom { get { return ui.endlessSniper.transform.Find("zoom").gameObject; } }
	/// <summary>
	/// Handed to EndlessScene.Endless. Tests replace the points before calling Endless: three
	/// points ten units apart for the waves of three, one point beside the player, or none.
	/// </summary>
	Vector3[] spots = { new Vector3(0, 0, 25) };
	/// <summary>
	/// Zombie hit points and attack kept by Player for the next Endless; each wave then scales
	/// them, as Job 2 works out.
	/// </summary>
	float hp, attack;

	// A saved player past both tutorials with exp experience and cash, normal grenades equipped and the rifles owned (ammo
	// rounds each, the Sniper chosen); zombies of the given hp and attack.
	void Player(int exp = 600, int cash = 1000, int ammo = 20, float hp = 100, float attack = 10, params string[] owned)
	{
		// Everything set before gs.save goes through a save and a Reload, so the run reads it as
		// loaded data; values a test changes after Player are not part of that save.
		NewGame();
		pc.tutorialsState = 49;
		pc.isNotNewToScopeMode = true;
		pc.experience = exp;
		pc.resource = new Resource(0, cash);
		pc.grenade.itemId = cfg.normalGrenade.id;
		// Each owned rifle gets a pack item holding ammo rounds; with ammo 7, Job 3 sees a clip of
		// 5 and 2 spare.
		foreach (string w in owned) gs.addPackItem(new UserPack.PackItem(gs.weaponWithName(w).id, ammo, 0));
		// Index 1 is the Sniper and index 0 the SVD, as Job 1's SelectSniper and SelectSVD clicks
		// show.
		pc.endlessSniperWeaponIndex = 1;
		gs.save();
		// A fixed seed, so random rolls repeat from run to run.
		Random.seed = 7;
		Reload();
		Host.errors.Clear(); // a first start logs "RESET" as an error
		// From here on, any level the tests cause to load, such as "endless_sniper" or
		// "endlessSniperScore", is built by EndlessScene.Build.
		Host.sceneBuilder = level => EndlessScene.Build(level);
		// Kept on the test rather than applied at once; Endless reads them, so Player must come
		// before Endless.
		this.hp = hp;
		this.attack = attack;
	}
	/// <summary>
	/// Calls EndlessScene.Endless with the current spots, hp and attack instead of going through
	/// the map's panel, and keeps the controller it returns.
	/// </summary>
	void Endless() { player = EndlessScene.Endless(spots, hp, attack); }

	// The map scene; returns the map's endless button.
	static GameObject Map()
	{
		MapScene.Open();
		// Errors logged while the map opens are dropped, so each test's closing
		// Assert.Empty(Host.errors) covers only what follows.
		Host.errors.Clear();
		return GameObject.Find("endlessBtn");
	}
	/// <summary>
	/// Assert.False(Panel()) relies on Unity's bool conversion, which is false for a missing or
	/// destroyed object.
	/// </summary>
	static EndlessSniperMissionViewController Panel() { return (EndlessSniperMissionViewController)Object.FindObjectOfType(typeof(EndlessSniperMissionViewController)); }

	/// <summary>
	/// Sends the message an NGUI button gets on a click, with no touch or raycast involved.
	/// </summary>
	static void Click(GameObject button) { button.SendMessage("OnClick"); }
	static void RunUntil(Func<bool> done, float most = 60f)
	{
		// done is checked before each frame, so a condition that already holds runs no frame. The
		// limit is measured in Time.time, that is game seconds counted from the call.
		for (float end = Time.time + most; !done(); Host.Frame()) Assert.True(Time.time < end, "timed out");
	}
	// The zombies of a wave once all n are out and awake.
	static FSMZombieAI[] Wave(int n)
	{
		// Only live zombies count, so a wave is complete once n live ones exist, even while dead
		// ones of the last wave still carry the tag.
		RunUntil(() => Live().Length == n);
		Host.Frame();
		return Live();
	}
	static FSMZombieAI[] Live() { return Array.FindAll(Array.ConvertAll(GameObject.FindGameObjectsWithTag("Zombie"), z => z.GetComponent<FSMZombieAI>()), z => z.isLive); }
	/// <summary>
	/// The texts of all warning words shown at the moment, such as "wave 3" at the start of a wave.
	/// </summary>
	static string[] Words() { return Array.ConvertAll(Object.FindObjectsOfType(typeof(MissionWarningWord)), w => ((MissionWarningWord)w).label.text); }
	// A finger put down at from, moved to to and held there for frames frames, then lifted.
	static void Drag(int finger, Vector2 from, Vector2 to, int frames)
	{
		Host.SetTouches(new Touch { fingerId = finger, position = from });
		Host.Frame();
		Host.SetTouches(new Touch { fingerId = finger, position = to });
		// The finger stays at to for the given frames. In Job 4 the turn grows with those frames,
		// so the frame count sets how far the view turns, not the distance alone.
		Host.RunFrames(frames);
		Host.SetTouches();
		Host.Frame();
	}
	// The HUD's button of that name; a shot and the rifle's time to the next; the ammo as shown.
	static GameObject Btn(string name) { return GameObject.Find(name); }
	/// <summary>
	/// Waits 1.25 s after the click, so the next Fire is not refused as too soon; two bare Clicks
	/// in a row fire only once, as Job 3's "4/2" shows.
	/// </summary>
	void Fire() { Click(fireBtn); Host.RunSeconds(1.25f); }
	/// <summary>
	/// Clip label followed by spare label, for example "4/2"; with a golden clip the spare part is
	/// blank, giving "5/".
	/// </summary>
	string Ammo() { return ui.ammoLabel.text + ui.ammo2Label.text; }
	/// <summary>
	/// The score screen's Close object; Job 6 clicks it at each stage of the screen to show what a
	/// tap does there.
	/// </summary>
	GameObject Tap() { return score.transform.Find("Close").gameObject; }

	// Job 1
	[Fact]
	public void ThePanelTakesAnOwnedRifleAtLevelFourShowsTheRecordAndTheNextRewardsAndStartsTheMode()
	{
		Player(owned: "Sniper");
		// Set after Player, so the panel reads these in-memory values: the unowned SVD chosen and
		// a record of 7, from which the rewards shown start at wave 10.
		pc.endlessSniperWeaponIndex = 0;
		pc.maxEndlessSniperWave = 7;
		Click(Map());
		EndlessSniperMissionViewController panel = Panel();
		Assert.Equal("Popups", panel.transform.parent.name);
		Assert.True(panel.startBtn.activeSelf);
		Assert.False(panel.unlockLabel.gameObject.activeSelf);
		Assert.Equal("7", panel.maxEndlessSniperWaveLabel.text);
		string[] shown = Array.ConvertAll(panel.rewards, r => r.waveLabel.text + ":" + r.cashLabel.text + "/" + r.goldLabel.text + "/" + r.expLabel.text);
		Assert.Equal(new[] { "10:1000/2/10", "15:2500/3/15", "20:4000/4/20" }, shown);
		Assert.Equal(Color.white, panel.sniperSprite.color);
		// The left slot is the Sniper (its info button opens the Sniper in the panel-checks test):
		// owned, so it shows four stars and the upgrade sprite. The unowned SVD's slot is hidden
		// and its sprite locked.
		Assert.Equal(4, Array.FindAll(panel.ws1.stars, st => st.gameObject.activeSelf).Length);
		Assert.Equal("endlessUpgrade", panel.leftWeaponInfoSprite.spriteName);
		Assert.False(panel.ws2.gameObject.activeSelf);
		Assert.Equal("endlessLock", panel.rightWeaponInfoSprite.spriteName);

		// With the unowned SVD selected, Start only shows the helper, which hides itself within
		// 3.1 s, and no level loads.
		Click(panel.startBtn);
		Assert.True(panel.helper.activeSelf);
		Host.RunSeconds(3.1f);
		Assert.False(panel.helper.activeSelf);
		// The unowned SVD can still be selected, but its background stays hidden; selecting the
		// Sniper sets index 1 and shows its background.
		Click(panel.transform.Find("SelectSVD").gameObject);
		Assert.Equal(0, pc.endlessSniperWeaponIndex);
		Assert.False(panel.svdBg.gameObject.activeSelf);
		Click(panel.transform.Find("SelectSniper").gameObject);
		Assert.Equal(1, pc.endlessSniperWeaponIndex);
		Assert.True(panel.sniperBg.gameObject.activeSelf);
		Assert.Single(Host.loadedLevels);

		// With the Sniper chosen, Start goes through "Loading" to "endless_sniper" within three
		// frames.
		Click(panel.startBtn);
		Host.RunFrames(3);
		Assert.Equal(new[] { MapScene.Name, "Loading", "endless_sniper" }, Host.loadedLevels);
		player = (EndlessSniperController)Object.FindObjectOfType(typeof(EndlessSniperController));
		// The run equips the chosen rifle and leaves the behavior at index 1 inactive.
		Assert.Equal("Sniper", player.currentEndlessSniperWeaponBehavior.name);
		Assert.False(player.endlessSniperWeaponBehaviors[1].gameObject.activeSelf);
		Assert.Empty(Host.errors);
	}

	// Job 2
	[Fact]
	public void EachWaveSendsMoreZombiesScaledByTheWaveAndEachFifthAboveTheRecordPausesForItsReward()
	{
		Player(owned: "Sniper");
		spots = new[] { new Vector3(-10, 0, 25), new Vector3(0, 0, 25), new Vector3(10, 0, 25) };
		Endless();
		// Zombies sent in waves 1 to 4: 1, 2, 2 and 3, which is 8 in all.
		int[] sent = { 1, 2, 2, 3 };
		for (int wave = 1; wave <= 4; wave++)
		{
			int n = sent[wave - 1];
			FSMZombieAI[] zombies = Wave(n);
			Assert.Equal(wave.ToString(), ui.missionTimeLabel.text);
			Assert.Contains("wave " + wave, Words());
			Assert.Equal(n + "/" + n, ui.killNumLabel.text);
			foreach (FSMZombieAI z in zombies)
			{
				Assert.Contains(z.name, Const.t1);
				// Hit points scale as hp × (wave^1.9 / 30 + 3). Wave 1: 100 × (1/30 + 3) = 303.33.
				// Wave 4: 4^1.9 ≈ 13.93, so 100 × (0.464 + 3) ≈ 346.4.
				Assert.Equal(100 * (Mathf.Pow(wave, 1.9f) / 30f + 3), z.hp, 2);
				// Attack scales as attack × (wave / 50 + 0.5); wave 1 gives 10 × 0.52 = 5.2.
				Assert.Equal(10 * (wave / 50f + 0.5f), z.attackPoint, 3);
				Hit(z, "head", 1000);
			}
			// The kill label counts the wave's live zombies over its size, going from "n/n" down
			// to "0/n".
			Assert.Equal("0/" + n, ui.killNumLabel.text);
		}
		// each kill pays its 10 cash and each headshot kill 5 more
		Assert.Equal(1000 + 8 * 15, pc.resource.cash);
		// The state machine counts the kills too: 1 + 2 + 2 + 3 = 8.
		Assert.Equal(8, story.killZombieNum);

		// wave 5 beats the record of 0: a second later the record is raised and its reward shown, the game paused
		RunUntil(() => GameObject.Find("bestWave_C") != null);
		EndlessSniperBestWaveViewController best = GameObject.Find("bestWave_C").GetComponent<EndlessSniperBestWaveViewController>();
		Assert.Equal(5, pc.maxEndlessSniperWave);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("5 wave reward", best.titleLabel.text);
		// The reward items in order: 500 cash, 1 gold and 5 experience, the amounts added into the
		// totals at the exit below.
		Assert.Equal(new[] { "x500", "x1", "x5" }, Array.ConvertAll(best.itemParent.GetComponentsInChildren<LevelupItemController>(), i => i.numLabel.text));
		// While paused, two seconds bring no zombie of wave 5, and P opens no pause screen over
		// the reward.
		Host.RunSeconds(2);
		Key(KeyCode.P);
		Assert.Empty(Live());
		Assert.False(GameObject.Find("PauseUI_C"));
		Click(best.transform.Find("Close").gameObject);
		Assert.Equal(1f, Time.timeScale);
		// After Close the time scale is back to 1 and wave 5's three zombies come out.
		RunUntil(() => Live().Length == 3);
		Assert.Equal("5", ui.missionTimeLabel.text);
		Assert.False(GameObject.Find("bestWave_C"));
		// the record's reward is paid with the run's at the score screen
		Click(Btn("PauseBtn"));
		Click(GameObject.Find("PauseUI_C/Exit"));
		Host.RunFrames(3);
		// Cash: the 1000 start, 120 from kills, the record reward's 500, and 55 more by the score
		// screen. The gold of 1 is the record reward's.
		Assert.Equal(new Resource(1, 1000 + 120 + 500 + 55), pc.resource);
		// Experience: 600, plus 5 × 3 for the five waves reached, plus the record reward's 5,
		// which is 620.
		Assert.Equal(600 + 5 * 3 + 5, pc.experience);
		Assert.Empty(Host.errors);
	}

	// Job 3
	[Fact]
	public void TheScopeZoomsFiresAtWhatIsInItsCrossReloadsAndBuysAmmoWithCash()
	{
		Player(ammo: 7, owned: "Sniper");
		Endless();
		FSMZombieAI z = Wave(1)[0];
		Assert.True(ui.isShowingSniper);
		// The second click falls inside the rifle's wait and fires nothing. One round leaves a
		// clip of 5, showing "4/2", and the saved rounds drop from 7 to 6.
		Click(fireBtn);
		Click(fireBtn);
		Assert.Equal("4/2", Ammo());
		Assert.Equal(6, gs.weaponWithName("Sniper").restAmmo);
		Host.RunSeconds(0.3f);
		// By 0.3 s the bullet has landed. One shot takes 240 from wave 1's 303.33, and the flying
		// number reads between 240 and 249.
		Assert.Equal(303.33f - 240, z.hp, 1);
		Assert.InRange(int.Parse(((FlyingDamageViewController)Object.FindObjectOfType(typeof(FlyingDamageViewController))).label.text), 240, 249);
		Host.RunSeconds(1f);
		// The second shot kills the 63.33 left, and the kill pays 15.
		Fire();
		Assert.False(z.isLive);
		Assert.Equal("0/1", ui.killNumLabel.text);
		Assert.Equal(1000 + 15, pc.resource.cash);

		// Half the zoom slider gives a field of view of 25; the unscoped view is 60, and aiming
		// again brings back the same 25.
		Slide(zoom.GetComponent<UISlider>(), uiCam, 0.5f);
		Host.RunFrames(2);
		Assert.Equal(25f, cam.fieldOfView, 1);
		Click(Btn("AimBtn"));
		Host.RunSeconds(1f);
		Assert.False(ui.isShowingSniper);
		// Out of the scope the fire button's collider is off, so the Click below fires nothing and
		// the ammo stays "3/2".
		Assert.False(fireBtn.GetComponent<Collider>().enabled);
		Assert.Equal(60f, cam.fieldOfView, 1);
		Click(fireBtn);
		Assert.Equal("3/2", Ammo());
		Click(Btn("AimBtn"));
		Host.RunSeconds(1f);
		Assert.Equal(25f, cam.fieldOfView, 1);

		// the last round of the clip reloads on its own, out of the scope
		for (int i = 0; i < 3; i++) Fire();
		Assert.False(ui.isShowingSniper);
		Assert.True(ui.endlessSniperReloadViewController.bg.activeSelf);
		Host.RunSeconds(2f);
		Assert.Equal("2/0", Ammo());
		Assert.True(ui.isShowingSniper);
		Fire();
		Fire();
		Assert.Equal("0/0", Ammo());
		// Two more shots use up everything, and the out-of-ammo notice shows.
		Assert.True(ui.luckOfAmmoNotify.activeSelf);

		int cash = pc.resource.cash;
		Click(Btn("BuyAmmoBtn"));
		// 240 cash buys enough for 20 saved rounds, shown as a clip of 5 and 15 spare after the 2
		// s reload.
		Assert.Equal(cash - 240, pc.resource.cash);
		Assert.Equal(20, gs.weaponWithName("Sniper").restAmmo);
		Assert.Equal("-240", ((FlyingGoldController)Object.FindObjectOfType(typeof(FlyingGoldController))).label.text);
		Host.RunSeconds(2f);
		Assert.Equal("5/15", Ammo());
		Assert.False(ui.luckOfAmmoNotify.activeSelf);
		Assert.Empty(Host.errors);
	}

	// Job 4
	[Fact]
	public void DraggingTurnsTheViewWithinItsLimitsSlowerWhenZoomedAndAShotKicksTheCameraBack()
	{
		Player(owned: "Sniper");
		spots = new Vector3[0];
		Endless();
		Host.RunSeconds(1f);
		Transform view = player.transform;
		Vector2 onFire = uiCam.WorldToScreenPoint(fireBtn.transform.position);
		// A drag that starts on the fire button does not turn the view.
		Drag(0, onFire, onFire + new Vector2(0, 100), 10);
		Assert.Equal(Quaternion.identity, view.rotation);
		// A 100 px drag to the right, held 10 frames, turns the view 16 degrees in yaw; the same
		// drag held 60 frames brings the yaw to 60.
		Drag(1, new Vector2(300, 320), new Vector2(400, 320), 10);
		Assert.Equal(16f, view.eulerAngles.y, 1);
		Drag(2, new Vector2(300, 320), new Vector2(400, 320), 60);
		Assert.Equal(60f, view.eulerAngles.y, 1);
		// A 100 px upward drag held 60 frames leaves a pitch of 285, that is −75.
		Drag(3, new Vector2(300, 320), new Vector2(300, 420), 60);
		Assert.Equal(285f, view.eulerAngles.x, 1);
		// At full zoom the same 100 px, 10-frame drag back turns only 3 degrees, 60 to 57, against
		// 16 unzoomed.
		zoom.GetComponent<UISlider>().sliderValue = 1f;
		Drag(4, new Vector2(400, 320), new Vector2(300, 320), 10);
		Assert.Equal(57f, view.eulerAngles.y, 1);

		Host.RunSeconds(1f);
		// Full zoom gives a field of view of 10 once it has settled.
		Assert.Equal(10f, cam.fieldOfView, 1);
		Click(fireBtn);
		// Three frames after a shot the camera's local pitch is between 355 and 359, 1 to 5
		// degrees off level, and the field of view has widened to 11–15; after ten seconds both
		// are back.
		Host.RunFrames(3);
		Assert.InRange(cam.transform.localEulerAngles.x, 355f, 359f);
		Assert.InRange(cam.fieldOfView, 11f, 15f);
		Host.RunSeconds(10f);
		Assert.Equal(0f, Quaternion.Angle(cam.transform.localRotation, Quaternion.identity), 1);
		Assert.Equal(10f, cam.fieldOfView, 1);
		Assert.Empty(Host.errors);
	}

	// Job 5
	[Fact]
	public void TheVestTakesTheFirstBlowThenHealthAndDeathEndsTheRunWithItsRewardForTheScoreScreen()
	{
		Player(hp: 10000, attack: 100, owned: "Sniper");
		// The first bullet-proof vest, which the HUD shows at 50 of 200, that is 0.25.
		pc.bulletProof.itemId = cfg.bulletProofs[0].id;
		// A single zombie 4 units to the right, near enough for its blows to land.
		spots = new[] { new Vector3(4, 0, 0) };
		Endless();
		Host.RunSeconds(0.6f);
		Assert.Equal(1f, ui.healthSlider.sliderValue);
		Assert.Equal(50f / 200f, ui.proofSlider.sliderValue);
		// Wave 1's attack is 100 × 0.52 = 52. The first blow empties the vest and leaves the 100
		// hit points whole, though damageHasReceived already counts it.
		RunUntil(() => player.damageHasReceived > 0);
		Assert.Equal(100f, player.hitPoints);
		Assert.Equal(0f, ui.proofSlider.sliderValue);
		Assert.True(ui.hurtFadeController.isIncreasing);
		Assert.Contains("painBig", Host.sounds);
		Assert.InRange(ui.hurtDirectorController.targetAngel.eulerAngles.z, 260f, 270f);
		RunUntil(() => player.hitPoints < 100);
		// The second blow takes health from 100 to 48, which is 0.48 of full.
		Assert.Equal(0.48f, ui.healthSlider.sliderValue, 3);

		// The third blow's 52 is more than the 48 left, and the run ends.
		RunUntil(() => player.isOver);
		Assert.Contains("die", Host.sounds);
		Assert.False(ui.isShowingSniper);
		// After death the controller, the camera controller and the rifle are all disabled.
		Assert.False(player.enabled || player.GetComponent<EndlessSniperCameraController>().enabled || player.currentEndlessSniperWeaponBehavior.enabled);
		Assert.Equal(1, pc.deaths);
		// The run's result waits in transmitObject for the score screen: a failed run at wave 1
		// with 3 experience and 5 cash. lostHP is 156 (three blows of 52) scaled by 100/150, which
		// gives 104.
		MissionReward r = (MissionReward)LevelController.GetInstance().transmitObject;
		Assert.False(r.isSuccess);
		Assert.Equal(1, r.wave);
		Assert.Equal(3, r.exp);
		Assert.Equal(156 * 100 / 150, r.lostHP);
		Assert.Equal(new Resource(0, 5), r.endlessResource);
		// The score level loads between 3 and 3.6 s after the death.
		Host.RunSeconds(3f);
		Assert.Equal(156f, player.damageHasReceived);
		Assert.Empty(Host.loadedLevels);
		Host.RunSeconds(0.6f);
		Assert.Equal(new[] { "endlessSniperScore" }, Host.loadedLevels);
		// The death count is still 1 after a Reload, so it reached the save.
		Reload();
		Assert.Equal(1, pc.deaths);
		Assert.Empty(Host.errors);
	}

	// Job 6
	[Fact]
	public void TheScoreScreenRanksTheWavePaysTheRunAndTheLevelUpAwardOnceAndClosesToTheMap()
	{
		// 598 experience plus wave 1's 3 makes 601, which brings a level-up on the score screen.
		Player(exp: 598, owned: "Sniper");
		Endless();
		Host.RunSeconds(0.7f);
		// One head kill in the first wave is worth 15 cash.
		Hit(Live()[0], "head", 1000);
		// The pause sets the time scale to 0; leaving through Exit loads the score screen and puts
		// the scale back to 1.
		Click(Btn("PauseBtn"));
		Assert.Equal(0f, Time.timeScale);
		Click(GameObject.Find("PauseUI_C/Exit"));
		Host.RunFrames(3);
		Assert.Equal(new[] { "endlessSniperScore" }, Host.loadedLevels);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("score_C", score.rankSprite.spriteName);
		Assert.Equal("wave 1", score.waveLabel.text);
		Assert.Equal(1, pc.maxEndlessSniperWave);
		Assert.Contains(Host.androidCalls, c => c.Contains("ENDLESSSNIPER") && c.Contains("WAVE"));
		// The score screen has paid and saved on load: experience 601, a death for the run, and
		// cash of 1000 + 15 + 5.
		Reload();
		Assert.Equal(601, pc.experience);
		Assert.Equal(1, pc.deaths);
		Assert.Equal(new Resource(0, 1000 + 15 + 5), pc.resource);

		// After 3 s the tally shows 1 kill and the rank.
		Host.RunSeconds(3f);
		Assert.Equal("1", score.kills.text);
		Assert.True(score.rankGameObject.activeSelf);
		// A tap while a level-up is due loads no other level; 1 s later the level-up notice shows.
		Click(Tap());
		Assert.Empty(Host.loadedLevels.FindAll(l => l != "endlessSniperScore"));
		Host.RunSeconds(1f);
		LevelupController up = score.levelUpNotificationObject.GetComponent<LevelupController>();
		Assert.True(up.gameObject.activeSelf);
		// The level-up award is 1 high grenade, 1500 cash and 2 gold, already paid while the
		// notice shows: cash 1020 + 1500 and gold 0 + 2.
		Assert.Equal(new[] { "x1", "x1500", "x2" }, Array.ConvertAll(up.itemParent.GetComponentsInChildren<LevelupItemController>(), i => i.numLabel.text));
		Assert.Equal(1, gs.getPackItemNum(cfg.highGrenade.id));
		Assert.Equal(new Resource(2, 1020 + 1500), pc.resource);
		// A tap while the notice is up loads nothing.
		Click(Tap());
		Host.RunFrames(3);
		Assert.Single(Host.loadedLevels);
		// Its ok button closes the notice without paying again, so the grenade count stays at 1.
		Click(up.transform.Find("ok").gameObject);
		Host.RunSeconds(1f);
		Assert.Equal(1, gs.getPackItemNum(cfg.highGrenade.id));
		// Only now does a tap leave, through "Loading" to "GamePanel".
		Click(Tap());
		Host.RunFrames(3);
		Assert.Equal(new[] { "endlessSniperScore", "Loading", "GamePanel" }, Host.loadedLevels);
		Assert.Empty(Host.errors);
	}

	// The panel's checks
	[Fact]
	public void BelowLevelFourOrWithoutARifleThePanelCannotStartAndItsInfoButtonOpensTheWeaponScreen()
	{
		// 599 experience, one below the 600 that lets Job 1 start, so the panel hides Start and
		// shows the unlock text.
		Player(exp: 599, owned: "Sniper");
		GameObject endless = Map();
		Click(endless);
		EndlessSniperMissionViewController panel = Panel();
		Assert.False(panel.startBtn.activeSelf);
		Assert.True(panel.unlockLabel.gameObject.activeSelf);
		Assert.False(panel.maxEndlessSniperWaveLabel.gameObject.activeSelf);
		Assert.False(panel.leftWeaponInfoSprite.gameObject.activeSelf);
		// Below the level, choosing the Sniper is refused and the index stays 0.
		pc.endlessSniperWeaponIndex = 0;
		Click(panel.transform.Find("SelectSniper").gameObject);
		Assert.Equal(0, pc.endlessSniperWeaponIndex);
		// Start does nothing here, not even show the helper, and no level loads.
		pc.endlessSniperWeaponIndex = 1;
		Click(panel.startBtn);
		Host.RunFrames(3);
		Assert.False(panel.helper.activeSelf);
		Assert.Single(Host.loadedLevels);

		// Close removes the panel after a frame.
		Click(panel.transform.Find("Close").gameObject);
		Host.Frame();
		Assert.False(Panel());

		// At 600 but with no rifle owned, Start stays hidden and both weapons show as locked.
		Player(exp: 600);
		Click(Map());
		panel = Panel();
		Assert.False(panel.startBtn.activeSelf);
		Assert.Equal(new[] { "endlessLock", "endlessLock" }, new[] { panel.leftWeaponInfoSprite.spriteName, panel.rightWeaponInfoSprite.spriteName });
		// The locked Sniper's info button hands the weapon to the weapon screen through
		// transmitObject, shows the top bar's loading object and loads "weapon".
		Click(panel.leftWeaponInfoSprite.gameObject);
		Assert.Equal("Sniper", ((UserWeapon)LevelController.GetInstance().transmitObject).name);
		Assert.True(GameObject.Find("TopBar/loadingObject").activeSelf);
		Host.RunFrames(2);
		Assert.Equal(new[] { MapScene.Name, "weapon" }, Host.loadedLevels);
		Assert.Empty(Host.errors);
	}

	// The ammo's checks
	[Fact]
	public void TheOutOfAmmoNoticeShowsAtMostTwiceAmmoCostsItsCashAndRReloadsAPartClip()
	{
		// 239 cash is one short of the 240 a purchase costs, and the rifle has a single round.
		Player(cash: 239, ammo: 1, owned: "Sniper");
		// The notice has been shown once already, so this run's showing is the last one.
		pc.luckOfAmmoNotifyShowedTimes = 1;
		spots = new Vector3[0];
		Endless();
		Host.RunSeconds(0.7f);
		Assert.Equal("1/0", Ammo());
		Fire();
		Assert.Equal("0/0", Ammo());
		Assert.True(ui.luckOfAmmoNotify.activeSelf);
		// Showing the notice raises the count to 2.
		Assert.Equal(2, pc.luckOfAmmoNotifyShowedTimes);
		Host.sounds.Clear();
		// Firing with no ammo plays only the "noammo" sound.
		Click(fireBtn);
		Assert.Equal(new[] { "noammo" }, Host.sounds);
		// Buying with 239 fails, and both cash and rounds stay as they were.
		Click(Btn("BuyAmmoBtn"));
		Assert.Equal(239, pc.resource.cash);
		Assert.Equal(0, gs.weaponWithName("Sniper").restAmmo);
		// With exactly 240, the A key buys: cash drops to 0 and, after the reload, the ammo reads
		// "5/15".
		pc.resource = new Resource(0, 240);
		Key(KeyCode.A);
		Host.RunSeconds(2f);
		Assert.Equal(0, pc.resource.cash);
		Assert.Equal("5/15", Ammo());
		Assert.False(ui.luckOfAmmoNotify.activeSelf);
		// R on a full clip starts no reload.
		Key(KeyCode.R);
		Assert.False(ui.endlessSniperReloadViewController.bg.activeSelf);
		// After one shot, R reloads a single round from the spares, turning "4/15" into "5/14".
		Fire();
		Key(KeyCode.R);
		Assert.True(ui.endlessSniperReloadViewController.bg.activeSelf);
		Host.RunSeconds(2f);
		Assert.Equal("5/14", Ammo());

		// a third time out of ammo shows no notice
		Player(ammo: 1, owned: "Sniper");
		// The notice has already been shown twice, so none shows this time.
		pc.luckOfAmmoNotifyShowedTimes = 2;
		spots = new Vector3[0];
		Endless();
		Host.RunSeconds(0.7f);
		Fire();
		Assert.Equal("0/0", Ammo());
		Assert.False(ui.luckOfAmmoNotify.activeSelf);
		Assert.Empty(Host.errors);
	}

	// A golden clip never runs dry and leaves the rifle's own rounds alone; a golden bullet hits 1.3 times as hard.
	[Fact]
	public void AGoldenClipNeverRunsDryNorBuysAmmoAndAGoldenBulletHitsHarder()
	{
		Player(ammo: 7, owned: "Sniper");
		pc.goldenClip.itemId = cfg.goldenClip.id;
		pc.goldenBullet.itemId = cfg.goldenBullet.id;
		Endless();
		Host.RunSeconds(0.7f);
		// With a golden clip the spare count is blank.
		Assert.Equal("5/", Ammo());
		Assert.True(ui.hasGoldenClipSign.gameObject.activeSelf);
		FSMZombieAI z = Live()[0];
		Fire();
		// One golden shot does 240 × 1.3 = 312, more than wave 1's 303.33, leaving −8.67.
		Assert.Equal(303.33f - 2 * 120 * 1.3f, z.hp, 1);
		int cash = pc.resource.cash;
		// While the golden clip is on, the buy button charges no cash.
		Click(Btn("BuyAmmoBtn"));
		Assert.Equal(cash, pc.resource.cash);
		// Five more shots and a reload leave the clip at 5.
		for (int i = 0; i < 5; i++) Fire();
		Host.RunSeconds(2f);
		Assert.Equal("5/", Ammo());
		Click(Btn("PauseBtn"));
		Click(GameObject.Find("PauseUI_C/Exit"));
		Host.RunFrames(3);
		// The Sniper's saved rounds are still 7 after the run and a Reload.
		Reload();
		Assert.Equal(7, gs.weaponWithName("Sniper").restAmmo);
		Assert.Empty(Host.errors);
	}

	// The out-of-view arrows and the pause
	[Fact]
	public void AnArrowPointsAtAZombieOnlyWhileNoneIsInViewAndThePauseStopsTheGameUntilClosed()
	{
		Player(owned: "Sniper");
		// One zombie 25 units to the right, outside the starting view.
		spots = new[] { new Vector3(25, 0, 0) };
		Endless();
		Host.RunSeconds(1f);
		OutFovViewController arrows = ui.GetComponent<OutFovViewController>();
		Assert.True(arrows.outFovRight.activeSelf);
		Assert.False(arrows.outFovLeft.activeSelf);
		// The 60-frame drag turns the view 60 degrees to the right, as in Job 4; the zombie is
		// then in view and both arrows hide.
		Drag(0, new Vector2(300, 320), new Vector2(400, 320), 60);
		Assert.False(arrows.outFovRight.activeSelf || arrows.outFovLeft.activeSelf);

		// P followed by Escape leaves a single pause screen, not two.
		Key(KeyCode.P);
		Key(KeyCode.Escape);
		Assert.Single(Array.FindAll(Object.FindObjectsOfType(typeof(SnipUIPauseManager)), m => m.name == "PauseUI_C"));
		Assert.Equal(0f, Time.timeScale);
		// Music is muted while paused and back at 0.8 after Close.
		Assert.Equal(0f, player.musicSource.volume);
		Quaternion view = player.transform.rotation;
		// Drags during the pause leave the view where it was.
		Drag(1, new Vector2(400, 320), new Vector2(300, 320), 30);
		Assert.Equal(view, player.transform.rotation);
		Click(GameObject.Find("PauseUI_C/Close"));
		Host.Frame();
		Assert.False(GameObject.Find("PauseUI_C"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.8f, player.musicSource.volume);
		// Escape on its own opens the pause again.
		Key(KeyCode.Escape);
		Assert.True(GameObject.Find("PauseUI_C"));
		Assert.Empty(Host.errors);
	}

	// The item keys
	[Fact]
	public void TheItemKeysHealSlowTheZombiesAndGrowTheirHeadsForAnItemEachAndThrowTheDecoy()
	{
		// Zombie health is huge, so the one at 4 units keeps attacking, each blow 20 × 0.52 =
		// 10.4.
		Player(hp: 10000, attack: 20, owned: "Sniper");
		WeaponConfiguration.ShopItem[] items = { cfg.healthRecover, cfg.timeFreeze, cfg.headLargen, cfg.zombieAttractTarget };
		foreach (WeaponConfiguration.ShopItem item in items) gs.rewardItems(item, 1);
		spots = new[] { new Vector3(0, 0, 4) };
		Endless();
		RunUntil(() => player.hitPoints < 100);
		FSMZombieAI z = Live()[0];
		Transform head = z.transform.Find("head");
		// N heals back to the full 100.
		Key(KeyCode.N);
		Assert.Equal(100f, player.hitPoints);
		Host.RunSeconds(0.6f);
		// L slows the zombie's attack animation to 0.4.
		Key(KeyCode.L);
		Assert.Equal(0.4f, z.animation["attack"].speed, 3);
		Host.RunSeconds(0.6f);
		// B grows the zombie's head to 1.7 times its size within a second.
		Key(KeyCode.B);
		Host.RunSeconds(1f);
		Assert.Equal(1.7f, head.localScale.x, 2);
		// K throws the decoy, and the zombie takes it as its target.
		Key(KeyCode.K);
		Assert.Equal(player.zombieAttractTarget.gameObject, z.GetTargetObject());
		// Within 10 s the slowdown and the larger head have both ended.
		Host.RunSeconds(10f);
		Assert.Equal(1f, z.animation["attack"].speed, 3);
		Assert.Equal(1f, head.localScale.x, 2);
		// Each item was used once, so all four counts are 0 after a Reload.
		Reload();
		Assert.Equal(new[] { 0, 0, 0, 0 }, Array.ConvertAll(items, i => gs.getPackItemNum(i.id)));
		// With no healing item left, N changes nothing.
		float hp = player.hitPoints;
		Key(KeyCode.N);
		Assert.Equal(hp, player.hitPoints);
		Assert.Empty(Host.errors);
	}

	// High and burn grenades carry their own damage.
	[Fact]
	public void HighAndBurnGrenadesCarryTheirOwnDamage()
	{
		Player(owned: "Sniper");
		gs.rewardItems(cfg.highGrenade, 1);
		gs.rewardItems(cfg.burnGrenade, 1);
		Endless();
		Host.RunSeconds(0.7f);
		// The items go through ui.OnUserItem directly, 0.6 s apart.
		ui.OnUserItem(cfg.highGrenade);
		Host.RunSeconds(0.6f);
		ui.OnUserItem(cfg.burnGrenade);
		// The high grenade carries 250 damage and the burn grenade 60.
		Assert.Equal(250f, ((Grenade)Object.FindObjectOfType(typeof(HighGrenade))).damage);
		Assert.Equal(60f, ((Grenade)Object.FindObjectOfType(typeof(BurnGrenade))).damage);
		Assert.Empty(Host.errors);
	}

	// The score screen's rank by wave; a higher record stays; with no level reached it closes once the tally is done.
	[Theory]
	[InlineData(5, "score_C")]
	[InlineData(20, "score_B")]
	[InlineData(40, "score_A")]
	[InlineData(41, "score_S")]
	public void TheScoreScreenRanksByWaveKeepsAHigherRecordAndClosesOnceItsTallyIsDone(int wave, string rank)
	{
		// With no experience and Player's default 1000 cash and 0 gold, the score screen's payment
		// is easy to read.
		Player(exp: 0);
		// A record of 30: waves 5 and 20 keep it, while 40 and 41 raise it.
		pc.maxEndlessSniperWave = 30;
		// The reward is handed over through transmitObject and the score level loaded directly.
		LevelController.GetInstance().transmitObject = new MissionReward { wave = wave, exp = 10, kills = 3, endlessResource = new Resource(1, 100) };
		LevelController.GetInstance().loadLevelWithClearStack("endlessSniperScore");
		Host.RunFrames(2);
		// Rank by wave: 5 gives C, 20 gives B, 40 gives A and 41 gives S.
		Assert.Equal(rank, score.rankSprite.spriteName);
		Assert.Equal(Math.Max(30, wave), pc.maxEndlessSniperWave);
		// The reward's 1 gold, 100 cash and 10 experience are paid on load.
		Assert.Equal(new Resource(1, 1100), pc.resource);
		Assert.Equal(10, pc.experience);
		// Escape during the tally loads nothing. 4 s later the touch-to-continue prompt shows, and
		// with 10 experience from 0 there is no level-up notice.
		Key(KeyCode.Escape);
		Host.RunSeconds(4f);
		Assert.Single(Host.loadedLevels);
		Assert.True(score.touchToContinueSprite.activeSelf);
		Assert.False(score.levelUpNotificationObject.activeSelf);
		// Escape now leaves through "Loading" to "GamePanel".
		Key(KeyCode.Escape);
		Host.RunFrames(2);
		Assert.Equal(new[] { "endlessSniperScore", "Loading", "GamePanel" }, Host.loadedLevels);
		Assert.Empty(Host.errors);
	}

	// A fifth wave not above the record brings no reward.
	[Fact]
	public void AFifthWaveNotAboveTheRecordBringsNoReward()
	{
		Player(owned: "Sniper");
		// A record of 5, so reaching wave 5 does not beat it.
		pc.maxEndlessSniperWave = 5;
		spots = new[] { new Vector3(-10, 0, 25), new Vector3(0, 0, 25), new Vector3(10, 0, 25) };
		Endless();
		// Body hits kill without the headshot bonus: 8 kills × 10 = 80 cash.
		foreach (int n in new[] { 1, 2, 2, 3 })
			foreach (FSMZombieAI z in Wave(n)) Hit(z, "body", 1000);
		// Wave 5 begins with no pause and no reward screen.
		Wave(3);
		Assert.Equal("5", ui.missionTimeLabel.text);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameObject.Find("bestWave_C"));
		Assert.Equal(new Resource(0, 1000 + 8 * 10), pc.resource);
		Assert.Empty(Host.errors);
	}

	// A counter with no sound source of its own still counts, the sound on (issue 24: 21).
	[Fact]
	public void AScoreCounterWithoutASoundSourceStillCounts()
	{
		Player(exp: 0);
		LevelController.GetInstance().transmitObject = new MissionReward { wave = 5, exp = 10, kills = 3, endlessResource = new Resource(1, 100) };
		LevelController.GetInstance().loadLevelWithClearStack("endlessSniperScore");
		Host.RunFrames(2);
		// The kills counter's sound source is removed after the load, and it still reaches 3
		// within 3 s.
		score.kills.GetComponent<WordCountAnimation>().audioSource = null;
		Host.RunSeconds(3f);
		Assert.Equal("3", score.kills.text);
		NoErrors();
	}
}
