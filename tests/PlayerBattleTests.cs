// Issue 7, the player's side of a story battle: the scene built as the battle scene holds it ("!!!FPS Player Main"
// with the player, camera and weapons, "StoryController" with its story, "SnipUIManager" under the UI root, zombies
// as their prefab is made) and driven by frames, touches, keys and the messages the HUD's buttons send.
using UnityEngine;
using UnityHost;
using Xunit;
using static TestScene;
using static BattleScene;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Plays out the player's half of a battle on the headless host and checks the result through the
/// scene, the saved profile, recorded sounds and loaded levels. Each test builds a profile with
/// Player (and Own for a second gun) and may tweak pc before Scene builds the street battle and
/// fills the shared fields. It may then spawn zombies, and it drives time with Host.Frame and
/// Host.RunSeconds while sending HUD messages, touches or keys. Helpers such as Gun, AmmoText,
/// Shoot, Drag and Hit read those fields, so they only work after Scene. Tests ending in Reload
/// check what the battle wrote back to the save.
/// </summary>
public class PlayerBattleTests
{
	/// <summary>
	/// Looked up through gs on every read, so after Reload it reflects the reloaded save. restAmmo
	/// counts clip and reserve together: 150 rounds show as "30/120", and one shot leaves 149.
	/// </summary>
	static UserWeapon M4 { get { return gs.weaponWithName("M4"); } }

	/// <summary>
	/// Filled by Scene from the PlayerPropsManager it builds; null until Scene runs.
	/// </summary>
	PlayerPropsManager props;
	FPSPlayer player;
	PlayerWeapons weapons;
	SnipUIManager ui;
	SFSM_Sniper_Zombie story;
	SmoothMouseLook look;
	Camera cam;

	// A saved player past the tutorial with the M4 (150 rounds) and normal grenades equipped; items as given.
	static void Player(int cash = 1000, params (WeaponConfiguration.ShopItem item, int num)[] items)
	{
		// Starts from a fresh game so every test's profile begins alike; the tutorial test later
		// lowers tutorialsState to 20.
		NewGame();
		pc.tutorialsState = 49;
		// The second argument is what tests read back as pc.resource.cash.
		pc.resource = new Resource(0, cash);
		pc.grenade.itemId = cfg.normalGrenade.id;
		int slot = 0;
		// Each item goes into the pack with its count. Grenades take no item slot, while other
		// items fill slots 0, 1, ... in the order given.
		foreach ((WeaponConfiguration.ShopItem item, int num) i in items)
		{
			gs.rewardItems(i.item, i.num);
			if (!(i.item is WeaponConfiguration.NormalGrenade || i.item is WeaponConfiguration.HighGrenade || i.item is WeaponConfiguration.BurnGrenade))
				pc.itemSlots[slot++].itemId = i.item.id;
		}
		// Saving then reloading makes the battle read this profile from the save; the fixed seed
		// is set first so random choices repeat from run to run.
		gs.save();
		Random.seed = 7;
		Reload();
	}

	static void Own(string weapon, int ammo)
	{
		// The ammo becomes the pack entry's count, split into clip and reserve in battle: 20
		// Sniper rounds show as "5/15". Making it the right weapon gives a second gun to swap to.
		UserWeapon w = gs.weaponWithName(weapon);
		gs.addPackItem(new UserPack.PackItem(w.id, ammo, 0));
		pc.rightWeapon.itemId = w.id;
		gs.save();
		Reload();
	}

	// The battle scene with the player's weapons and a story that keeps going.
	void Scene(bool protect = false)
	{
		// The story brings no enemies of its own, so the only zombies are those a test spawns.
		// protect sets the enemy type to Protect, which the protect test shows greys out the
		// health kit.
		story = Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, protect ? SFSM_Sniper_Zombie.StoryEnemyType.Protect : SFSM_Sniper_Zombie.StoryEnemyType.Player, new GameObject[0]);
		story.stateList[0].deltaTime = 9999;
		props = Street(story);
		player = props.fPSPlayer;
		weapons = props.playerWeapons;
		ui = props.snipUIManager;
		look = props.smoothMouseLook;
		cam = Camera.main;
	}

	// A zombie of the scene's prefab walking as the plain kind does.
	static FSMZombieAI Zombie(Vector3 position, float hp = 100f, int gold = 10)
	{
		// Each call instantiates a fresh copy of the prefab at position. With gold 20, the kill
		// test expects cash of 1000 + 10 + 20.
		FSMZombieAI ai = ((GameObject)Object.Instantiate(BattleScene.Zombie(typeof(FSMZombieAI), hp, 1, 1.5f), position, Quaternion.identity)).GetComponent<FSMZombieAI>();
		ai.gold = gold;
		ai.attackPrepareTime = ai.attackReloadTime = 0.5f;
		return ai;
	}

	/// <summary>
	/// The weapon in hand: childNum indexes weaponOrder, so after a swap this is the other gun.
	/// </summary>
	WeaponBehavior Gun { get { return weapons.weaponOrder[weapons.childNum].GetComponent<WeaponBehavior>(); } }
	/// <summary>
	/// Tests compare the joined text of both labels, e.g. "30/120", or "30/" when a golden clip
	/// leaves the reserve label empty.
	/// </summary>
	string AmmoText { get { return ui.ammoLabel.text + ui.ammo2Label.text; } }
	/// <summary>
	/// Sends the message to the HUD root as its buttons do, and SendMessage runs the handlers
	/// before Press returns.
	/// </summary>
	void Press(string message) { ui.gameObject.SendMessage(message); }
	/// <summary>
	/// One frame of held fire spends one round (four Shoots leave "26/120"), and the half second
	/// lets the shot's effects play out before the test checks them.
	/// </summary>
	void Shoot()
	{
		Press("OnStartFire");
		Host.Frame();
		Press("OnStopFire");
		Host.RunSeconds(0.5f);
	}
	// A finger dragged by delta pixels outside the HUD.
	void Drag(Vector2 delta)
	{
		// Both touches sit at screen point (400, 300), the point the HUD test covers with a
		// button; the Ended phase on the next frame lifts the finger.
		Host.SetTouches(new Touch { fingerId = 1, position = new Vector2(400f, 300f), deltaPosition = delta, phase = TouchPhase.Moved });
		Host.Frame();
		Host.SetTouches(new Touch { fingerId = 1, position = new Vector2(400f, 300f), phase = TouchPhase.Ended });
		Host.Frame();
	}
	/// <summary>
	/// Matches logged errors by text, so any logged message containing "Exception" fails the test.
	/// </summary>
	static void NoExceptions() { Assert.DoesNotContain(Host.errors, e => e.Contains("Exception")); }
	/// <summary>
	/// Every hit leaves a new "attacker" object at from, so the damage carries a source position;
	/// the message name picks the handler, e.g. ApplyDamageFromLeft.
	/// </summary>
	void Hit(string message, float damage, Vector3 from)
	{
		GameObject source = new GameObject("attacker");
		source.transform.position = from;
		player.gameObject.SendMessage(message, new Damage(damage, source.transform));
	}

	// Job 1: aim, zoom and fire; body and head hits hurt the zombie, a headshot kill pays and shows.
	[Fact]
	public void AimZoomAndFireHurtTheZombieAndAHeadshotKillPays()
	{
		Player();
		Scene();
		FSMZombieAI zombie = Zombie(new Vector3(0f, 0f, 10f), 100f, 20);
		Host.RunSeconds(0.2f);
		Assert.Equal("30/120", AmmoText);
		Assert.Equal("M4", ui.weapinSprite.spriteName);

		// A second of frames lets the zoomed field of view settle between 35 and 36 and the
		// crosshair hide.
		Press("OnAim");
		Host.RunSeconds(1f);
		Assert.True(player.zoomed);
		Assert.InRange(cam.fieldOfView, 35f, 36f);
		Assert.False(ui.crossHairManager.gameObject.activeSelf);

		// Aimed straight ahead, the shot hits the head: 60 of the 100 hp and one headshot.
		Shoot();
		Assert.Equal(40f, zombie.hp);
		Assert.Equal(1, story.headShotsNum);
		Assert.True(ui.headShotUIController.headshot.activeSelf);
		Assert.Equal("29/120", AmmoText);
		Assert.Equal(149, M4.restAmmo);

		// Dragging 30 pixels down moves the aim to the body, where the same gun takes 30 (40 → 10)
		// and counts no headshot.
		Drag(new Vector2(0f, -30f));
		Shoot();
		Assert.Equal(10f, zombie.hp);
		Assert.Equal(1, story.headShotsNum);

		// Dragging back up returns to the head, and the next headshot kills the zombie at 10 hp.
		Drag(new Vector2(0f, 30f));
		Shoot();
		Assert.False(zombie.isLive);
		Assert.Equal(2, story.headShotsNum);
		Assert.Equal(1, story.killZombieNum);
		Assert.Equal(3, story.totalShotsNum);
		Assert.Equal(1000 + 10 + 20, pc.resource.cash);
		Assert.Contains("head_shot", Host.sounds);
		Host.RunSeconds(4f);
		// A destroyed Unity object compares as false, so this checks that the dead zombie is
		// removed within four seconds.
		Assert.False(zombie);
		NoExceptions();
	}

	// Firing and hits
	[Fact]
	public void GoldenBulletsHitHarder()
	{
		Player();
		pc.goldenBullet.itemId = cfg.goldenBullet.id;
		Scene();
		// 200 hp keeps the zombie alive so the body hit can be read: 39 where a plain body shot
		// takes 30, i.e. 1.3 times.
		FSMZombieAI zombie = Zombie(new Vector3(0f, 0f, 10f), 200f);
		Host.RunSeconds(0.2f);
		Drag(new Vector2(0f, -30f));
		Shoot();
		Assert.Equal(200f - 39f, zombie.hp, 3);
		Assert.Equal(0, story.headShotsNum);
		Assert.Contains("hit_body", Host.sounds);
	}

	[Fact]
	public void HoldingFireEmptiesTheClipThenItReloadsFromTheRest()
	{
		Player();
		Scene();
		Host.RunSeconds(0.2f);
		Press("OnStartFire");
		// After 3 seconds of held fire, part of the 30-round clip is left; by 5.5 seconds it is
		// empty and a reload runs with the crosshair hidden.
		Host.RunSeconds(3f);
		Assert.InRange(Gun.bulletsLeft, 5, 20);
		Host.RunSeconds(2.5f);
		Assert.Equal(0, Gun.bulletsLeft);
		Assert.True(Gun.reloading);
		Assert.True(player.GetComponent<Ironsights>().reloading);
		Assert.False(ui.crossHairManager.gameObject.activeSelf);
		Assert.Contains("reload_M4", Host.sounds);
		Host.RunSeconds(2f);
		Press("OnStopFire");
		// The reload leaves "30/90": 30 rounds fired and 30 more moved from the reserve, so the
		// saved total falls from 150 to 120.
		Assert.False(Gun.reloading);
		Assert.Equal("30/90", AmmoText);
		Assert.Equal(120, M4.restAmmo);
		Host.RunSeconds(0.5f);
		Assert.True(ui.crossHairManager.gameObject.activeSelf);
		Assert.Equal(30, story.totalShotsNum);
		NoExceptions();
	}

	[Fact]
	public void ReloadTopsUpTheClipAndAFullClipNeedsNone()
	{
		Player();
		Scene();
		Host.RunSeconds(0.2f);
		// With a full clip, "OnReload" starts nothing.
		Press("OnReload");
		Host.Frame();
		Assert.False(Gun.reloading);
		for (int i = 0; i < 4; i++) Shoot();
		Assert.Equal("26/120", AmmoText);
		Press("OnReload");
		Host.Frame();
		// Fire held during the reload shoots nothing; the clip stays at 26.
		Press("OnStartFire");
		Host.RunSeconds(1f);
		Assert.Equal(26, Gun.bulletsLeft);
		Press("OnStopFire");
		Host.RunSeconds(1.2f);
		// The reload takes only the 4 spent rounds from the reserve: 120 → 116, total 146.
		Assert.Equal("30/116", AmmoText);
		Assert.Equal(146, M4.restAmmo);
	}

	[Fact]
	public void OutOfAmmoOffersToBuyAmmoAndBuyingRefillsTheGun()
	{
		Player();
		// A pack count of 2 leaves two rounds in the clip and none in reserve, shown as "2/0".
		gs.GetPackItem(M4.id).num = 2;
		Scene();
		Host.RunSeconds(0.2f);
		Assert.Equal("2/0", AmmoText);
		Shoot();
		Shoot();
		Assert.True(weapons.showLuckAmmo);
		Assert.True(ui.luckOfAmmoNotify.activeSelf);
		Assert.Equal(1, pc.luckOfAmmoNotifyShowedTimes);
		// Firing empty plays "no_ammo", flashes the ammo display and does not count as a shot.
		Press("OnStartFire");
		Host.Frame();
		Press("OnStopFire");
		Assert.Contains("no_ammo", Host.sounds);
		Assert.NotNull(ui.ammoObject.GetComponent<TweenAlphaGroup>());
		Assert.Equal(2, story.totalShotsNum);

		// Buying costs 60 cash and adds 90 rounds. After 2.5 seconds the reload has filled the
		// clip to "30/60" and closed the notice, and the purchase survives Reload.
		Press("OnBuyAmmo");
		Assert.Equal(1000 - 60, pc.resource.cash);
		Assert.Equal(90, M4.restAmmo);
		Assert.Contains("buy_bullet", Host.sounds);
		Host.RunSeconds(2.5f);
		Assert.Equal("30/60", AmmoText);
		Assert.False(ui.luckOfAmmoNotify.activeSelf);
		Reload();
		Assert.Equal(90, M4.restAmmo);
		Assert.Equal(940, pc.resource.cash);
		NoExceptions();
	}

	[Fact]
	public void AmmoCostsCashAndTheNoticeShowsTwiceAtMost()
	{
		// 50 cash is less than the 60 a purchase costs in the previous test.
		Player(50);
		gs.GetPackItem(M4.id).num = 0;
		// After two earlier showings, the notice stays hidden although the gun is out of ammo.
		pc.luckOfAmmoNotifyShowedTimes = 2;
		Scene();
		Host.RunSeconds(0.2f);
		Assert.True(weapons.showLuckAmmo);
		Assert.False(ui.luckOfAmmoNotify.activeSelf);
		// With too little cash, the A key press buys nothing: cash, ammo and sounds are unchanged.
		Key(KeyCode.A);
		Assert.Equal(50, pc.resource.cash);
		Assert.Equal(0, M4.restAmmo);
		Assert.DoesNotContain("buy_bullet", Host.sounds);
	}

	[Fact]
	public void AGoldenClipNeverRunsDryAndBuysNoAmmo()
	{
		Player();
		pc.goldenClip.itemId = cfg.goldenClip.id;
		Scene();
		Host.RunSeconds(0.2f);
		Assert.Equal("30/", AmmoText);
		Assert.True(ui.hasGoldenClipSign.gameObject.activeSelf);
		Press("OnStartFire");
		// Ten seconds of firing and waiting end with the clip still at 30 and 999 rounds in the
		// gun; "OnBuyAmmo" then charges nothing.
		Host.RunSeconds(7f);
		Press("OnStopFire");
		Host.RunSeconds(2.5f);
		Assert.Equal(30, Gun.bulletsLeft);
		Assert.Equal(999, Gun.ammo);
		Press("OnBuyAmmo");
		Assert.Equal(1000, pc.resource.cash);
		// After exit and reload the saved total is still 150: rounds fired from the golden clip
		// are not taken from the save.
		props.OnGameExit();
		Reload();
		Assert.Equal(150, M4.restAmmo);
	}

	[Fact]
	public void SwappingPutsTheSecondWeaponInHandAndEachKeepsItsClip()
	{
		Player();
		Own("Sniper", 20);
		// The flag shows the switch helper, which the first swap clears in the profile.
		pc.shouldShowSwitchBtnHelper = true;
		Scene();
		Host.RunSeconds(0.2f);
		Assert.True(ui.switchBtn.activeSelf);
		Assert.True(ui.switchWeaponHelperLeft.activeSelf);
		Shoot();
		// "switching" is true after one frame and false by 0.6 seconds. Fire pressed meanwhile
		// shoots nothing, so the Sniper still shows "5/15".
		Press("OnSwipWeapon");
		Host.Frame();
		Assert.True(weapons.switching);
		Press("OnStartFire");
		Host.RunSeconds(0.6f);
		Assert.False(weapons.switching);
		Assert.Equal("Sniper", weapons.weaponOrder[weapons.childNum].name);
		Assert.False(weapons.weaponOrder[0].activeSelf);
		Assert.Equal("Sniper", ui.weapinSprite.spriteName);
		Assert.Equal("5/15", AmmoText);
		Assert.False(pc.shouldShowSwitchBtnHelper);
		Assert.False(ui.switchWeaponHelperLeft.activeSelf);

		Press("OnStartFire");
		// Three seconds of held fire spend one Sniper round.
		Host.RunSeconds(3f);
		Assert.Equal("4/15", AmmoText);
		// Swapping back finds the M4 still at "29/120", so each gun keeps its own clip, and both
		// counts are saved on exit.
		Press("OnSwipWeapon");
		Host.RunSeconds(0.6f);
		Assert.Equal("29/120", AmmoText);
		props.OnGameExit();
		Reload();
		Assert.Equal(149, M4.restAmmo);
		Assert.Equal(19, gs.weaponWithName("Sniper").restAmmo);
	}

	[Fact]
	public void WithOneWeaponThereIsNothingToSwap()
	{
		Player();
		Scene();
		Host.RunSeconds(0.2f);
		// With one weapon the switch button is hidden, and "OnSwipWeapon" neither starts a switch
		// nor changes the gun.
		Assert.False(ui.switchBtn.activeSelf);
		Press("OnSwipWeapon");
		Host.RunSeconds(1f);
		Assert.False(weapons.switching);
		Assert.Equal("M4", weapons.weaponOrder[weapons.childNum].name);
	}

	// Aim
	[Fact]
	public void DraggingTurnsTheViewBySensitivitySlowerWhenZoomed()
	{
		Player();
		Scene();
		Host.RunSeconds(0.2f);
		// The turn is 0.3° per pixel times the sensitivity. At the starting value, which the pause
		// menu shows as 0.5, 100 pixels give 15°.
		Drag(new Vector2(100f, 0f));
		Assert.Equal(15f, look.transform.localEulerAngles.y, 2);
		pc.sensitivity = 1;
		props.OnUpdateSensitivity();
		// At sensitivity 1, -100 pixels turn -30°, from 15° to 345°.
		Drag(new Vector2(-100f, 0f));
		Assert.Equal(345f, look.transform.localEulerAngles.y, 2);
		Press("OnAim");
		Host.RunSeconds(1f);
		Drag(new Vector2(60f, 0f));
		// Zoomed, the turn is scaled by 35 / 60: 60 pixels give 60 × 0.3 × 35 / 60 = 10.5°, to
		// about 355.5°.
		Assert.Equal(345f + 60f * 0.3f * 35f / 60f, look.transform.localEulerAngles.y, 0);
	}

	[Fact]
	public void TouchesOnTheHudTurnNothingNorDoTutorialsOrStoryMoves()
	{
		Player();
		Scene();
		// The HUD camera and a button collider go on layer 8 at the point Drag touches, so the
		// touch lands on the HUD.
		Camera hud = ((UICamera)Object.FindObjectOfType(typeof(UICamera))).GetComponent<Camera>();
		hud.gameObject.layer = 8;
		GameObject button = new GameObject("fireBtn");
		button.layer = 8;
		button.transform.position = hud.ScreenToWorldPoint(new Vector3(400f, 300f, 5f));
		button.AddComponent<BoxCollider>();
		look.ignoreCamera = hud;
		Host.RunSeconds(0.2f);
		Drag(new Vector2(100f, 0f));
		Assert.Equal(Quaternion.identity, look.transform.localRotation);
		look.ignoreCamera = null;

		// DisableSmoothMouseMove on the FPS camera stops drags from turning the view; adding
		// EnableSmoothMouseMove brings turning back a frame later.
		GameObject.Find("!!!FPS Player Main/FPS Camera").AddComponent<DisableSmoothMouseMove>();
		Host.Frame();
		Drag(new Vector2(100f, 0f));
		Assert.Equal(Quaternion.identity, look.transform.localRotation);
		GameObject.Find("!!!FPS Player Main/FPS Camera").AddComponent<EnableSmoothMouseMove>();
		Host.Frame();

		// The target lies due east of the player; while locked, two seconds of lerping bring the
		// yaw to 90°.
		GameObject target = new GameObject("LookAtTarget");
		target.transform.position = new Vector3(10f, 1.7f, 0f);
		props.lockUserBehaviour = true;
		props.continueLerpView = true;
		Host.RunSeconds(2f);
		Assert.Equal(90f, look.transform.localEulerAngles.y, 0);
		props.lockUserBehaviour = false;
		// Once unlocked, 20 pixels at 0.15° a pixel add 3°, giving 93°.
		Drag(new Vector2(20f, 0f));
		Assert.Equal(93f, look.transform.localEulerAngles.y, 0);
	}

	[Fact]
	public void WalkingTheStoryPathSpreadsTheCrosshair()
	{
		Player();
		Scene();
		Host.RunSeconds(0.2f);
		// Starting a move lets the walker run and spreads the crosshair above 1.4; ending it
		// brings the rate back to 1.
		GameObject.Find("FPS Player").SendMessage("OnMoveStart");
		Host.RunSeconds(0.5f);
		Assert.True(player.GetComponent<FPSRigidBodyWalker>().canRun);
		Assert.True(ui.crossHairManager.rate > 1.4f);
		GameObject.Find("FPS Player").SendMessage("OnMoveEnd");
		Host.RunSeconds(0.5f);
		Assert.False(player.GetComponent<FPSRigidBodyWalker>().canRun);
		Assert.Equal(1f, ui.crossHairManager.rate);
	}

	// Job 3: a hit takes the vest first, then health; the HUD shows it; death fails the mission.
	[Fact]
	public void HitsTakeTheVestThenHealthAndDeathFailsTheMission()
	{
		Player();
		pc.bulletProof.itemId = cfg.bulletProofs[0].id;
		Scene();
		Host.RunSeconds(0.2f);
		Assert.Equal(0.25f, ui.proofSlider.sliderValue, 3);
		// The first 30-point hit lowers the vest to 20 and spares health, and the hurt feedback
		// starts.
		Hit("ApplyDamage", 30f, new Vector3(0f, 0f, 3f));
		Assert.Equal(100f, player.hitPoints);
		Assert.Equal(20f, player.proofPoints);
		Assert.Equal(0.1f, ui.proofSlider.sliderValue, 3);
		Assert.True(ui.hurtFadeController.isIncreasing);
		Assert.Contains("pain_little", Host.sounds);
		// The next 30 empties the vest and still spares health; only the third hit, 45, reaches
		// health: 100 → 55, slider 0.55.
		Hit("ApplyDamage", 30f, new Vector3(0f, 0f, 3f));
		Assert.Equal(0f, player.proofPoints);
		Assert.Equal(100f, player.hitPoints);
		Hit("ApplyDamage", 45f, new Vector3(0f, 0f, 3f));
		Assert.Equal(55f, player.hitPoints);
		Assert.Equal(0.55f, ui.healthSlider.sliderValue, 3);
		Host.RunSeconds(1f);
		// At 20 hp the heartbeat plays and the hurt overlay stays visible.
		Hit("ApplyDamage", 35f, new Vector3(0f, 0f, 3f));
		Assert.True(player.heartSource.isPlaying);
		Host.RunSeconds(1f);
		Assert.True(ui.hurtFadeController.hurtFadeSprites[0].alpha > 0f);

		// 30 more takes health to -10. That fails the story, counts a death and turns off the
		// crosshair, look and props.
		Hit("ApplyDamage", 30f, new Vector3(0f, 0f, 3f));
		Assert.True(story.isOver);
		Assert.False(story.isSuccess);
		Assert.Equal(1, pc.deaths);
		Assert.True(ui.failedSignObject.activeSelf);
		Assert.False(ui.crossHairManager.gameObject.activeSelf);
		Assert.Contains("die", Host.sounds);
		Assert.Contains("fail", Host.sounds);
		Assert.False(look.enabled);
		Assert.False(props.enabled);
		// A hit after death changes nothing: health stays at -10.
		Hit("ApplyDamage", 30f, new Vector3(0f, 0f, 3f));
		Assert.Equal(-10f, player.hitPoints);
		Host.RunSeconds(4f);
		Assert.Equal(new[] { "Loading", "GamePanel" }, Host.loadedLevels.ToArray());
		Reload();
		Assert.Equal(1, pc.deaths);
		NoExceptions();
	}

	[Fact]
	public void WithoutAVestHitsGoStraightToHealth()
	{
		Player();
		Scene();
		Host.RunSeconds(0.2f);
		Assert.False(ui.proofGameObject.activeSelf);
		// Without a vest all 25 points come off health; the side hit tips the camera, which eases
		// back within 1° in three seconds.
		Hit("ApplyDamageFromRight", 25f, new Vector3(0f, 0f, 3f));
		Assert.Equal(75f, player.hitPoints);
		Assert.Equal(25f, player.damageHasReceived);
		Assert.Equal(25, props.getDamageReceiveRate());
		Assert.NotEqual(Quaternion.identity, cam.transform.localRotation);
		Host.RunSeconds(3f);
		Assert.True(Quaternion.Angle(Quaternion.identity, cam.transform.localRotation) < 1f);
	}

	[Fact]
	public void HitsFromTheSideShowWhereTheyCameFrom()
	{
		Player();
		Scene();
		Host.RunSeconds(0.2f);
		// A hit from straight ahead leaves the direction indicator still (alphaSpeed 0).
		Hit("ApplyDamage", 10f, new Vector3(0f, 1.7f, 5f));
		Host.Frame();
		Assert.Equal(0f, ui.hurtDirectorController.alphaSpeed);
		Host.RunSeconds(3f);
		// A hit from the left starts the indicator at alphaSpeed 5, turned 90° about z.
		Hit("ApplyDamageFromLeft", 10f, new Vector3(-5f, 1.7f, 0f));
		Assert.Equal(5f, ui.hurtDirectorController.alphaSpeed);
		Assert.Equal(90f, ui.hurtDirectorController.targetAngel.eulerAngles.z, 1);
	}

	[Fact]
	public void HitsOnceTheMissionIsOverDoNothing()
	{
		Player();
		Scene();
		Host.RunSeconds(0.2f);
		// Once the story reports success, the player takes no more damage.
		story.OnMissionSuccess();
		Hit("ApplyDamage", 50f, new Vector3(0f, 0f, 3f));
		Assert.Equal(100f, player.hitPoints);
		Assert.True(ui.successSignObject.activeSelf);
	}

	// Job 5: each item needs a count in the pack, spends one and saves.
	[Fact]
	public void AHealthKitHealsOnceAndIsUsedUp()
	{
		Player(1000, (cfg.healthRecover, 1));
		Scene();
		Host.RunSeconds(0.6f);
		SnipUIItemSlot slot = ui.itemSlots[0];
		Assert.True(slot.gameObject.activeSelf);
		Assert.Equal("1", slot.label.text);
		// 75 damage leaves 25 hp. The kit heals back to 100, uses up the only kit and disables the
		// slot, and the empty count is saved.
		Hit("ApplyDamage", 75f, new Vector3(0f, 0f, 3f));
		slot.gameObject.SendMessage("OnItemClick");
		Assert.Equal(100f, player.hitPoints);
		Assert.Equal(1f, ui.healthSlider.sliderValue);
		Assert.Contains("add_hp", Host.sounds);
		Assert.False(slot.itemEable);
		Assert.Equal("0", slot.label.text);
		Reload();
		Assert.Equal(0, gs.getPackItemNum(cfg.healthRecover.id));

		// With no kit left, the N key press heals nothing.
		Hit("ApplyDamage", 50f, new Vector3(0f, 0f, 3f));
		Host.RunSeconds(1f);
		Key(KeyCode.N);
		Assert.Equal(50f, player.hitPoints);
		NoExceptions();
	}

	[Fact]
	public void ProtectingSomeoneTheHealthKitIsGreyedAndCannotHeal()
	{
		Player(1000, (cfg.healthRecover, 1));
		Scene(true);
		Host.RunSeconds(0.6f);
		// Under Protect the kit slot is disabled: clicking it neither heals nor spends the kit.
		Assert.False(ui.itemSlots[0].itemEable);
		Hit("ApplyDamage", 50f, new Vector3(0f, 0f, 3f));
		ui.itemSlots[0].gameObject.SendMessage("OnItemClick");
		Assert.Equal(50f, player.hitPoints);
		Assert.Equal(1, gs.getPackItemNum(cfg.healthRecover.id));
	}

	[Fact]
	public void AGrenadeFliesAndBlastsTheZombiesAroundWhereItLands()
	{
		Player(1000, (cfg.normalGrenade, 2));
		Scene();
		// The ground collider on layer 10 gives the grenade something to land on.
		GameObject ground = new GameObject("ground");
		ground.layer = 10;
		ground.transform.position = new Vector3(0f, -0.5f, 0f);
		ground.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);
		FSMZombieAI near = Zombie(new Vector3(0f, 0f, 8f), 100f);
		FSMZombieAI far = Zombie(new Vector3(12f, 0f, 8f), 100f);
		Host.RunSeconds(0.6f);
		Assert.Equal("2", ui.grenadeNumLabel.text);
		Assert.Equal("throwNormalGrenade", ui.grenadeBtnObject.GetComponent<UIButtonMessage>().functionName);
		// Two presses in a row throw one grenade, leaving one of the two.
		Press("throwNormalGrenade");
		Press("throwNormalGrenade");
		Assert.Equal("1", ui.grenadeNumLabel.text);
		Grenade grenade = (Grenade)Object.FindObjectOfType(typeof(Grenade));
		Assert.Equal(100f, grenade.damage);
		// Half a second in, the grenade is past z = 5 heading for the zombies at z = 8. Two
		// seconds later it is gone; its 100 damage killed the near zombie, and the one 12 units
		// aside lives.
		Host.RunSeconds(0.5f);
		Assert.True(grenade.transform.position.z > 5f);
		Host.RunSeconds(2f);
		Assert.False(grenade);
		Assert.False(near.isLive);
		Assert.True(far.isLive);
		Assert.Equal(1, story.killZombieNum);
		Reload();
		Assert.Equal(1, gs.getPackItemNum(cfg.normalGrenade.id));
		NoExceptions();
	}

	[Fact]
	public void EachGrenadeKindSpendsItsOwnStockAndNoneIsThrownWithoutIt()
	{
		Player(1000, (cfg.highGrenade, 1), (cfg.burnGrenade, 1));
		pc.grenade.itemId = cfg.highGrenade.id;
		Scene();
		Host.RunSeconds(0.6f);
		Assert.Equal("throwHighGrenade", ui.grenadeBtnObject.GetComponent<UIButtonMessage>().functionName);
		// With the high grenade equipped, the M key throws one; OnUserItem then throws a burn
		// grenade, and both stocks of one are spent.
		Key(KeyCode.M);
		Assert.NotNull(Object.FindObjectOfType(typeof(HighGrenade)));
		Host.RunSeconds(1f);
		ui.OnUserItem(cfg.burnGrenade);
		Assert.NotNull(Object.FindObjectOfType(typeof(BurnGrenade)));
		Assert.Equal(0, gs.getPackItemNum(cfg.highGrenade.id));
		Assert.Equal(0, gs.getPackItemNum(cfg.burnGrenade.id));
		Host.RunSeconds(3f);
		// With no stock left, neither M nor a normal grenade throws anything, and the earlier
		// grenades have gone too.
		Key(KeyCode.M);
		ui.OnUserItem(cfg.normalGrenade);
		Assert.Null(Object.FindObjectOfType(typeof(Grenade)));
	}

	[Fact]
	public void HighAndBurnGrenadesCarryTheirOwnDamage()
	{
		Player(1000, (cfg.highGrenade, 1), (cfg.burnGrenade, 1));
		Scene();
		Host.RunSeconds(0.6f);
		ui.OnUserItem(cfg.highGrenade);
		Host.RunSeconds(0.6f);
		ui.OnUserItem(cfg.burnGrenade);
		// High grenades carry 250 damage and burn grenades 60, where a normal grenade carries 100.
		Assert.Equal(250f, ((Grenade)Object.FindObjectOfType(typeof(HighGrenade))).damage);
		Assert.Equal(60f, ((Grenade)Object.FindObjectOfType(typeof(BurnGrenade))).damage);
	}

	[Fact]
	public void TimeFreezeSlowsTheZombiesForAWhile()
	{
		Player(1000, (cfg.timeFreeze, 2));
		Scene();
		FSMZombieAI zombie = Zombie(new Vector3(0f, 0f, 20f));
		Host.RunSeconds(1.5f);
		// The L key starts a freeze: zombie motion and the walk animation drop to 0.4 and the
		// effect fades in.
		Key(KeyCode.L);
		Assert.Equal(0.4f, props.zombieMotionSpeed);
		Assert.Equal(0.4f, zombie.animation["walk"].speed, 3);
		Assert.Contains("time_freeze", Host.sounds);
		Host.RunSeconds(1f);
		UISprite fx = ui.GetComponent<TimeFreezeFXController>().sprites[0];
		Assert.True(fx.alpha >= 0.5f);
		// Pressing L again during the freeze spends nothing.
		Key(KeyCode.L);
		Assert.Equal(1, gs.getPackItemNum(cfg.timeFreeze.id));
		// By 10.5 seconds after use, the speed is back to 1; a second later the effect has faded
		// out.
		Host.RunSeconds(9.5f);
		Assert.Equal(1f, props.zombieMotionSpeed);
		Assert.Equal(1f, zombie.animation["walk"].speed, 3);
		Host.RunSeconds(1f);
		Assert.Equal(0f, fx.alpha);
	}

	[Fact]
	public void HeadLargenGrowsTheHeadsForAWhile()
	{
		Player(1000, (cfg.headLargen, 1));
		Scene();
		FSMZombieAI zombie = Zombie(new Vector3(0f, 0f, 20f));
		Transform head = zombie.transform.Find("head");
		Host.RunSeconds(0.6f);
		// Two seconds after use the heads are 1.7 times their size; 11 seconds after, they are
		// back to 1.
		ui.itemSlots[0].gameObject.SendMessage("OnItemClick");
		Host.RunSeconds(2f);
		Assert.Equal(1.7f, props.headLargenRate, 3);
		Assert.Equal(1.7f, head.localScale.x, 3);
		Host.RunSeconds(9f);
		Assert.Equal(1f, props.headLargenRate, 3);
		Assert.Equal(1f, head.localScale.x, 3);
		Assert.Equal(0, gs.getPackItemNum(cfg.headLargen.id));
	}

	[Fact]
	public void TheDecoyDrawsTheZombiesUntilItBreaks()
	{
		Player(1000, (cfg.zombieAttractTarget, 1));
		Scene();
		FSMZombieAI zombie = Zombie(new Vector3(5f, 0f, 20f));
		Host.RunSeconds(0.5f);
		// Half a second in, the K key throws nothing; 0.6 seconds later the decoy lands at (0,
		// 0.1, 8) and the zombie targets it.
		Key(KeyCode.K);
		Assert.Null(props.zombieAttractTarget);
		Host.RunSeconds(0.6f);
		Key(KeyCode.K);
		ZombieAttractTarget thrown = props.zombieAttractTarget;
		Assert.Equal(new Vector3(0f, 0.1f, 8f), thrown.transform.position);
		Assert.Equal(thrown.gameObject, zombie.GetTargetObject());
		Assert.Equal(0, gs.getPackItemNum(cfg.zombieAttractTarget.id));
		// 400 damage breaks the decoy, and the zombie turns back to the player; with none left, K
		// throws nothing.
		thrown.gameObject.SendMessage("ApplyDamage", new Damage(400f, zombie));
		Host.RunSeconds(0.2f);
		Assert.Null(props.zombieAttractTarget);
		Assert.Equal(player.gameObject, zombie.GetTargetObject());
		Host.RunSeconds(1f);
		Key(KeyCode.K);
		Assert.Null(props.zombieAttractTarget);
	}

	[Fact]
	public void ItemsWaitForTheStoryToFreeThePlayer()
	{
		Player(1000, (cfg.timeFreeze, 1), (cfg.headLargen, 1));
		Scene();
		Host.RunSeconds(0.6f);
		// While lockUserBehaviour is set, L and B use nothing.
		props.lockUserBehaviour = true;
		Key(KeyCode.L);
		Key(KeyCode.B);
		Assert.Equal(1f, props.zombieMotionSpeed);
		Assert.False(props.isHeadLarge);
		props.lockUserBehaviour = false;
		// Once unlocked, L uses the freeze at once, but B right after does nothing; half a second
		// later B works.
		Key(KeyCode.L);
		Key(KeyCode.B);
		Assert.False(props.isHeadLarge);
		Host.RunSeconds(0.5f);
		Key(KeyCode.B);
		Assert.True(props.isHeadLarge);
		Assert.Equal(0, gs.getPackItemNum(cfg.timeFreeze.id));
		Assert.Equal(0, gs.getPackItemNum(cfg.headLargen.id));
	}

	// Job 6: the pause menu pauses, edits the settings, continues or goes back to the map.
	[Fact]
	public void ThePauseMenuPausesEditsTheSettingsAndContinues()
	{
		Player();
		Scene();
		Host.RunSeconds(0.2f);
		// P opens "PauseUI_C" under the HUD's pause parent on the next frame, stopping time and
		// muting the music; a second P opens no other.
		Key(KeyCode.P);
		Host.Frame();
		SnipUIPauseManager pause = GameObject.Find("PauseUI_C").GetComponent<SnipUIPauseManager>();
		Assert.Equal(ui.pauseUIParent, pause.transform.parent);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, props.musicSource.volume);
		Assert.Equal(0.5f, pause.sensitivitySlider.sliderValue);
		Assert.Equal(SnipUISwitcher.MODE.UP, pause.musicSwitcher.mode);
		Key(KeyCode.P);
		Assert.Single(Object.FindObjectsOfType(typeof(SnipUIPauseManager)));

		// Each change is written to the profile at once: sensitivity 0.9, music off, sound off
		// with NGUI volume 0, and left-hand aim moving the aim button.
		Slide(pause.sensitivitySlider, ui.transform.parent.Find("Camera").GetComponent<Camera>(), 0.9f);
		Assert.Equal(0.9f, (float)pc.sensitivity, 3);
		pause.musicSwitcher.SendMessage("OnPress", false);
		Assert.False(pc.isMusicOn);
		Assert.False(props.musicSource.isPlaying);
		pause.soundSwitcher.SendMessage("OnPress", false);
		Assert.False(pc.isSoundOn);
		Assert.Equal(0f, NGUITools.soundVolume);
		pause.leftAimSwitcher.SendMessage("OnPress", false);
		Assert.True(pc.isLeftHandAim);
		Assert.Equal("197", ui.GetComponent<LeftRightUIController>().aimBtn.positionXExpression);

		// Closing restores time and music volume 0.8 and locks the cursor. 100 pixels now turn 100
		// × 0.3 × 0.9 = 27°, and with sound off the shot plays no "fire_M4".
		pause.SendMessage("OnClose");
		Host.Frame();
		Assert.False(GameObject.Find("PauseUI_C"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.8f, props.musicSource.volume);
		Assert.True(Screen.lockCursor);
		Drag(new Vector2(100f, 0f));
		Assert.Equal(27f, look.transform.localEulerAngles.y, 2);
		Shoot();
		Assert.DoesNotContain("fire_M4", Host.sounds);
		Reload();
		Assert.Equal(0.9f, (float)pc.sensitivity, 3);
		Assert.False(pc.isMusicOn);
		Assert.True(pc.isLeftHandAim);
		NoExceptions();
	}

	[Fact]
	public void ExitGoesBackToTheMapWithTheAmmoSaved()
	{
		Player();
		Scene();
		Host.RunSeconds(0.2f);
		Shoot();
		Shoot();
		// Escape opens the pause menu; exit restores the time scale and loads the map, with the
		// two spent rounds saved (148).
		Key(KeyCode.Escape);
		GameObject.Find("PauseUI_C").SendMessage("OnExit");
		Assert.Equal(1f, Time.timeScale);
		Host.RunSeconds(0.2f);
		Assert.Equal(new[] { "Loading", "GamePanel" }, Host.loadedLevels.ToArray());
		Reload();
		Assert.Equal(148, M4.restAmmo);
	}

	[Fact]
	public void DuringTheTutorialEscapeDoesNotPauseAndExitIsRefused()
	{
		Player();
		pc.tutorialsState = 20;
		Scene();
		Host.RunSeconds(0.2f);
		// In the tutorial, Escape opens no menu, though P does; "OnExit" then loads nothing and
		// the game stays paused.
		Key(KeyCode.Escape);
		Assert.False(GameObject.Find("PauseUI_C"));
		Key(KeyCode.P);
		GameObject.Find("PauseUI_C").SendMessage("OnExit");
		Host.RunSeconds(0.2f);
		Assert.Empty(Host.loadedLevels);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void NoPauseOnceTheMissionIsOver()
	{
		Player();
		Scene();
		Host.RunSeconds(0.2f);
		// After the story fails, P opens no menu and time keeps running.
		story.OnMissionFailed();
		Key(KeyCode.P);
		Assert.False(GameObject.Find("PauseUI_C"));
		Assert.Equal(1f, Time.timeScale);
	}
}
