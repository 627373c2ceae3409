// Issue 3: the player data. GameSetting loads, saves and spends, the way the screens call it.
using UnityEngine;
using UnityHost;
using Xunit;
using static TestScene;

/// <summary>
/// Each test builds its player through the helpers below and checks state after a Reload, so what
/// is asserted is what survived a save and load, not only what sits in memory.
/// </summary>
public class PlayerDataTests
{
	/// <summary>
	/// Clears the countdown timer before starting a new game, so each test begins from the same
	/// point as the ones before it.
	/// </summary>
	static GameSetting Fresh()
	{
		ResetCountdownTimer();
		return NewGame();
	}

	// A saved player past the tutorial, with both tutorial missions done.
	static GameSetting Veteran(int cash = 0, int gold = 0, int experience = 0)
	{
		// Sets the saved flags before save and returns the reloaded instance, so callers get the
		// player as the game would read it from storage.
		GameSetting gs = Fresh();
		PlayerConfiguration p = gs.playerConfiguration;
		p.tutorialsState = 49;
		// Both of the first two missions are marked done because daily tasks count only after them
		// (see TasksCountOnlyWhenDrawnAndAfterTheTutorialAndTwoMissions).
		p.missionPrecess[0] = p.missionPrecess[1] = true;
		p.resource = new Resource(gold, cash);
		p.experience = experience;
		gs.save();
		return Reload();
	}

	static string Yesterday()
	{
		// The check time is stored as a tick count in a string. Moving it back one day makes the
		// next checkTime see a new day and draw tasks again.
		return System.DateTime.Now.ToLocalTime().AddDays(-1).Ticks.ToString();
	}

	// Job 1
	[Fact]
	public void ANewPlayerStartsFromTheDataFilesAndSavedProgressReadsBack()
	{
		GameSetting gs = Fresh();
		PlayerConfiguration p = gs.playerConfiguration;
		// The expected values come from the data files a new game reads. For example, the resource
		// starts at 80 gold and 400 cash, with Resource taking gold first and cash second.
		Assert.Equal(1, p.tutorialsState);
		Assert.Equal(new Resource(80, 400), p.resource);
		Assert.Equal("M4", gs.mainWeapon.name);
		Assert.Equal(0, gs.mainWeapon.level);
		Assert.Equal(7, gs.weapons.Length);
		Assert.Equal(145, p.missionPrecess.Length);
		Assert.Equal(0, p.completeMissionsCount);
		Assert.Equal(4, System.Array.FindAll(p.dailyTasks, t => t.isDailyTask).Length);

		// There is no explicit save here. The read-back below relies on addGold writing the whole
		// configuration, so the tutorial state and experience set just before it come back too,
		// and gold goes from 80 to 85.
		p.tutorialsState = 49;
		p.experience = 250;
		gs.addGold(5);
		p = Reload().playerConfiguration;
		Assert.Equal(49, p.tutorialsState);
		Assert.Equal(250, p.experience);
		Assert.Equal(new Resource(85, 400), p.resource);
	}

	// A device whose numbers take a decimal comma reads the weapon table's dotted decimals as they are.
	[Fact]
	public void TheWeaponTableReadsTheSameOnADecimalCommaDevice()
	{
		System.Globalization.CultureInfo was = System.Globalization.CultureInfo.CurrentCulture;
		// Under de-DE the comma is the decimal separator, so a culture-dependent parse of the
		// table's dotted 0.12 would not give 0.12. The finally block restores the culture so later
		// tests are not affected.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try { Assert.Equal(0.12f, Fresh().weaponWithName("M4").fireRate); }
		finally { System.Globalization.CultureInfo.CurrentCulture = was; }
	}

	/// <summary>
	/// Each row is a saved tutorial state, the state it is expected to reload as, the cash it then
	/// holds, and the normal grenades it then holds. A state that moves back, such as 5 to 1 or 30
	/// to 28, also resets cash (400 and 3464) and grenades (0 and 3). States 15 and 49 stay as
	/// saved, along with their 9999 cash.
	/// </summary>
	[Theory]
	[InlineData(5, 1, 400, 0)]
	[InlineData(20, 15, 400, 0)]
	[InlineData(30, 28, 3464, 3)]
	[InlineData(15, 15, 9999, 0)]
	[InlineData(49, 49, 9999, 0)]
	public void ATutorialLeftMidwayRestartsFromItsCheckpoint(int saved, int state, int cash, int grenades)
	{
		GameSetting gs = Fresh();
		gs.playerConfiguration.tutorialsState = saved;
		gs.playerConfiguration.resource = new Resource(99, 9999);
		gs.rewardItems(gs.weaponConfiguration.healthRecover, 2);
		gs = Reload();
		Assert.Equal(state, gs.playerConfiguration.tutorialsState);
		Assert.Equal(cash, gs.playerConfiguration.resource.cash);
		Assert.Equal(saved == state ? 2 : 0, gs.getPackItemNum(gs.weaponConfiguration.healthRecover.id));
		Assert.Equal(grenades, gs.getPackItemNum(gs.weaponConfiguration.normalGrenade.id));
	}

	[Fact]
	public void AnOldSaveIsMigratedToTheCurrentVersion()
	{
		GameSetting gs = Fresh();
		PlayerConfiguration p = gs.playerConfiguration;
		p.tutorialsState = 49;
		// An old save has version 4, 140 missions and three missions done. After loading it is
		// expected at version 14 with 145 entries and missions 0 to 7 marked, and with both lists
		// reset to null.
		p.versionCode = 4;
		p.missionPrecess = new bool[140];
		p.missionPrecess[0] = p.missionPrecess[1] = p.missionPrecess[2] = true;
		p.spinnerItemList = new PlayerConfiguration.SpinnerItem[0];
		p.missionInfoList = new PlayerConfiguration.MissionInfo[0];
		gs.save();
		p = Reload().playerConfiguration;
		Assert.Equal(14, p.versionCode);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, System.Linq.Enumerable.Where(System.Linq.Enumerable.Range(0, 145), i => p.missionPrecess[i]));
		Assert.Null(p.spinnerItemList);
		Assert.Null(p.missionInfoList);
	}

	[Fact]
	public void AnUnreadableSavedPackStartsFromThePackFileAndKeepsTheProgress()
	{
		Veteran(cash: 500);
		// The saved pack is cut off mid-object, so it cannot be parsed. The reload is expected to
		// rebuild the pack from the pack file (150 of item "20001") while the cash saved in the
		// player configuration, 500, stays.
		PlayerPrefs.SetString("UserPackKey", "{\"pack\":[{\"id\":");
		GameSetting gs = Reload();
		Assert.Equal(500, gs.playerConfiguration.resource.cash);
		Assert.Equal(150, gs.getPackItemNum("20001"));
	}

	// Job 2
	[Fact]
	public void BuyingAndUpgradingAWeaponSpendsRaisesItsLevelAndSaves()
	{
		GameSetting gs = Veteran(cash: 7000, experience: 600);
		Assert.True(gs.weaponWithName("Sniper").buy());
		Assert.True(gs.mainWeapon.buy());
		Assert.Equal(7000 - 6000 - 800, gs.playerConfiguration.resource.cash);
		gs = Reload();
		Assert.Equal(0, gs.weaponWithName("Sniper").level);
		Assert.Equal(1, gs.mainWeapon.level);
		Assert.Equal(200, gs.playerConfiguration.resource.cash);
	}

	[Fact]
	public void AWeaponThePlayerCannotPayForIsRefused()
	{
		// Sniper costs 6000 cash, and 5999 falls one short. A refused buy must leave the resource,
		// ownership and pack count all unchanged.
		GameSetting gs = Veteran(cash: 5999, gold: 100, experience: 600);
		UserWeapon sniper = gs.weaponWithName("Sniper");
		Assert.False(sniper.buy());
		Assert.False(sniper.hasWeapon());
		Assert.Equal(new Resource(100, 5999), gs.playerConfiguration.resource);
		Assert.Equal(0, gs.getPackItemNum(sniper.id));
	}

	[Fact]
	public void ALockedWeaponStaysLockedBelowItsLevelUnlessItsGoldPriceIsPaid()
	{
		// At 599 experience the weapon is still locked. While locked, its next price is 30 gold
		// instead of cash, and 29 gold is one short. Raising experience to 600 unlocks it without
		// a reload, and the price switches to 6000 cash.
		GameSetting gs = Veteran(cash: 100000, gold: 29, experience: 599);
		UserWeapon sniper = gs.weaponWithName("Sniper");
		Assert.True(sniper.isLocked);
		Assert.Equal(new Resource(30, 0), sniper.nextLevelResource);
		Assert.False(sniper.buy());
		Assert.True(sniper.isLocked);
		Assert.Equal(new Resource(29, 100000), gs.playerConfiguration.resource);

		gs.playerConfiguration.experience = 600;
		Assert.False(sniper.isLocked);
		Assert.Equal(new Resource(0, 6000), sniper.nextLevelResource);
	}

	[Fact]
	public void AWeaponAtItsTopLevelIsNotUpgradedAgain()
	{
		GameSetting gs = Veteran(cash: 20000);
		UserWeapon m4 = gs.mainWeapon;
		// Upgrades go level 0→1→2→3→4 at 800, 1600, 3000 and 5000 cash. 20000 minus these 10400
		// leaves 9600, and the fifth buy at level 4 is refused.
		while (!m4.isTopLevel)
			Assert.True(m4.buy());
		Assert.False(m4.buy());
		Assert.Equal(4, m4.level);
		Assert.Equal(20000 - 800 - 1600 - 3000 - 5000, gs.playerConfiguration.resource.cash);
	}

	// Job 3
	[Fact]
	public void ItemsArmorAmmoAndSlotsAreBoughtAndEquippedThroughGameSetting()
	{
		// The purchases below are paid in call order: 5 grenades 1500, armour 3000, ammo 60,
		// second item slot 3000, Sniper 6000. That leaves 20000 - 13560 = 6440.
		GameSetting gs = Veteran(cash: 20000, experience: 600);
		WeaponConfiguration wc = gs.weaponConfiguration;
		PlayerConfiguration p = gs.playerConfiguration;
		Assert.True(gs.buyItems(wc.normalGrenade, 5));
		gs.equipGrenade(wc.normalGrenade);
		Assert.True(gs.buyCharacter(wc.bulletProofs[0]));
		gs.tryEquipCharacter(wc.bulletProofs[0]);
		Assert.True(gs.buyAmmo(gs.mainWeapon));
		Assert.True(gs.unlockSlot(p.itemSlots[1]));
		gs.rewardItems(wc.healthRecover, 2);
		gs.equipItem(wc.healthRecover, 0);
		gs.equipItem(wc.healthRecover, 1);
		UserWeapon sniper = gs.weaponWithName("Sniper");
		Assert.True(sniper.buy());
		// Sniper goes into the second slot first and is then made main. After the reload, M4 sits
		// in the second slot, so making the second weapon main swaps the two.
		gs.secondWeapon = sniper;
		gs.mainWeapon = sniper;
		Assert.Equal(20000 - 1500 - 3000 - 60 - 3000 - 6000, p.resource.cash);

		gs = Reload();
		p = gs.playerConfiguration;
		Assert.Equal(5, gs.getPackItemNum(wc.normalGrenade.id));
		// Buying ammo once for M4 is expected to raise its rest ammo to 240.
		Assert.Equal(240, gs.weaponWithName("M4").restAmmo);
		Assert.Equal("500001", p.grenade.itemId);
		Assert.Equal("300001", p.bulletProof.itemId);
		Assert.Equal(new[] { 1, 1, 0, 0 }, System.Array.ConvertAll(p.itemSlots, s => s.unlockState));
		Assert.Equal(new[] { "", "600001", "", "" }, System.Array.ConvertAll(p.itemSlots, s => s.itemId));
		Assert.Equal("Sniper", gs.mainWeapon.name);
		Assert.Equal("M4", gs.secondWeapon.name);
	}

	[Fact]
	public void PurchasesThePlayerCannotPayForChangeNothing()
	{
		// Each purchase below costs more than 100 cash or 5 gold. The pack still holds only the
		// one entry it started with, so no refused purchase adds an entry.
		GameSetting gs = Veteran(cash: 100, gold: 5);
		WeaponConfiguration wc = gs.weaponConfiguration;
		PlayerConfiguration p = gs.playerConfiguration;
		Assert.False(gs.buyItems(wc.normalGrenade, 1));
		Assert.False(gs.buyCharacter(wc.gloves[1]));
		Assert.False(gs.unlockSlot(p.rightWeapon));
		Assert.False(gs.buyAmmo(gs.weaponWithName("SVD")));
		Assert.Equal(new Resource(5, 100), p.resource);
		Assert.Equal(0, p.rightWeapon.unlockState);
		Assert.Single(gs.userPack.pack);
	}

	[Fact]
	public void ArmorIsEquippedAutomaticallyOnlyIntoAnEmptySlotAndChainsawAmmoIsOil()
	{
		GameSetting gs = Veteran(cash: 20000, gold: 100, experience: 1500);
		WeaponConfiguration wc = gs.weaponConfiguration;
		// Both gloves are bought and offered for equipping. Only the first lands in the glove
		// slot, because tryEquipCharacter fills the slot only while it is empty.
		Assert.True(gs.buyCharacter(wc.gloves[0]));
		gs.tryEquipCharacter(wc.gloves[0]);
		Assert.True(gs.buyCharacter(wc.gloves[1]));
		gs.tryEquipCharacter(wc.gloves[1]);
		Assert.Equal("400001", gs.playerConfiguration.glove.itemId);

		Assert.True(gs.unlockSlot(gs.playerConfiguration.rightWeapon));
		Assert.True(gs.playerConfiguration.shouldShowSwitchBtnHelper);

		// Buying the chainsaw gives 100 oil, and buying ammo for it adds another 100 oil instead
		// of ammo.
		UserWeapon saw = gs.weaponWithName("electricSaw");
		Assert.True(saw.buy());
		Assert.Equal(100, gs.playerConfiguration.oil);
		Assert.True(gs.buyAmmo(saw));
		Assert.Equal(200, gs.playerConfiguration.oil);
	}

	// Job 4
	[Fact]
	public void ANewDayDrawsDailyTasksThatCountProgressAndPayOnce()
	{
		GameSetting gs = Veteran();
		PlayerConfiguration p = gs.playerConfiguration;
		p.lastChekDailyTaskTime = Yesterday();
		gs.checkTime();
		// The four tasks drawn for a day are one from indices 0 to 2, one from 3 to 5, and always
		// the tasks at 8 and 9.
		PlayerConfiguration.DailyTask[] today = gs.dailyTaskController.todayTask();
		int first = System.Array.IndexOf(p.dailyTasks, today[0]);
		Assert.InRange(first, 0, 2);
		Assert.InRange(System.Array.IndexOf(p.dailyTasks, today[1]), 3, 5);
		Assert.Same(p.dailyTasks[8], today[2]);
		Assert.Same(p.dailyTasks[9], today[3]);

		PlayerConfiguration.DailyTask task = today[0];
		// Each task's index is cast to DailyTaskController.Type, so the index and the type value
		// must line up. Recording two more times than the goal checks that progress stops at
		// goalProcess.
		for (int i = 0; i < task.goalProcess + 2; i++)
			gs.dailyTaskController.addTaskRecord((DailyTaskController.Type)first);
		Assert.Equal(task.goalProcess, task.process);
		Assert.True(gs.dailyTaskController.hasCompletedMissionButNotGetReward());
		// getReward is called twice, yet cash equals a single cashReward because the Veteran
		// started at 0 cash.
		gs.dailyTaskController.getReward(task);
		gs.dailyTaskController.getReward(task);
		Assert.Equal(task.cashReward, Reload().playerConfiguration.resource.cash);

		// checkTime runs again on the same day through the live instance, and it must not redraw
		// the tasks or clear the collected flag.
		gs = GameSetting.GetInstance();
		gs.checkTime();
		Assert.True(gs.playerConfiguration.dailyTasks[first].isCollected);
	}

	[Fact]
	public void APayerDrawsAnUpgradeOrSpinnerTaskInsteadOfTheOfferwall()
	{
		GameSetting gs = Veteran();
		gs.playerConfiguration.isRMBPlayer = true;
		gs.playerConfiguration.lastChekDailyTaskTime = Yesterday();
		gs.checkTime();
		PlayerConfiguration.DailyTask[] tasks = gs.playerConfiguration.dailyTasks;
		Assert.False(tasks[8].isDailyTask);
		// For a payer, task 8 is not drawn, and exactly one of tasks 6 and 7 is drawn, which is
		// why XOR is used.
		Assert.True(tasks[6].isDailyTask ^ tasks[7].isDailyTask);
	}

	[Fact]
	public void TasksCountOnlyWhenDrawnAndAfterTheTutorialAndTwoMissions()
	{
		GameSetting gs = Fresh();
		PlayerConfiguration p = gs.playerConfiguration;
		// Only task 0 is drawn. Records count only once the tutorial state is 49 and missions 0
		// and 1 are both done, so the first two KILL_ZOMBIE records are dropped.
		p.dailyTasks[0].isDailyTask = true;
		p.dailyTasks[1].isDailyTask = false;
		gs.dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE);
		p.tutorialsState = 49;
		p.missionPrecess[0] = true;
		gs.dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE);
		Assert.Equal(0, p.dailyTasks[0].process);

		p.missionPrecess[1] = true;
		gs.dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE);
		gs.dailyTaskController.addTaskRecord(DailyTaskController.Type.HEADSHOT);
		Assert.Equal(1, p.dailyTasks[0].process);
		Assert.Equal(0, p.dailyTasks[1].process);

		// The task is at 1 of its goal, so getReward pays nothing and leaves it uncollected. Cash
		// stays at the new game's 400.
		gs.dailyTaskController.getReward(p.dailyTasks[0]);
		Assert.False(p.dailyTasks[0].isCollected);
		Assert.Equal(400, p.resource.cash);
	}

	// Job 5: the map's online-reward popup over the CountdownTimer kept in the scene.
	static OnlineRewardsViewController OnlineRewards()
	{
		// The CountdownTimer object must exist before the view is created, and each label and
		// object the view writes to is wired up by hand.
		new GameObject("CountdownTimer").AddComponent<CountdownTimer>();
		OnlineRewardsViewController view = new GameObject("OnlineRewards").AddComponent<OnlineRewardsViewController>();
		view.topBarLogic = view.gameObject.AddComponent<TopBarLogic>();
		view.topBarLogic.goldLabel = new GameObject("topGold").AddComponent<UILabel>();
		view.topBarLogic.cashLabel = new GameObject("topCash").AddComponent<UILabel>();
		view.cashLabel = new GameObject("cash").AddComponent<UILabel>();
		view.goldLabel = new GameObject("gold").AddComponent<UILabel>();
		view.timeLabel = new GameObject("time").AddComponent<UILabel>();
		view.collectBg = new GameObject("collect").AddComponent<UISprite>();
		view.goldObject = view.goldLabel.gameObject;
		view.cashObject = view.cashLabel.gameObject;
		view.unlockWord = new GameObject("unlockWord");
		view.rewardParent = new GameObject("rewardParent");
		return view;
	}

	[Fact]
	public void TheOnlineRewardPaysOnceItsTimeHasPassedAndStepsOn()
	{
		GameSetting gs = Veteran(experience: 1000);
		OnlineRewardsViewController view = OnlineRewards();
		// At 85 seconds the reward is not yet due, so a collect pays nothing. By 95 seconds the
		// collect sprite turns "b1" and pays 200 cash. The second collect in the same frame pays
		// nothing, and the timer moves to step 2 at 210 seconds.
		Host.RunSeconds(85);
		view.SendMessage("OnCollect");
		Assert.Equal(0, gs.playerConfiguration.resource.cash);

		Host.RunSeconds(10);
		Assert.Equal("b1", view.collectBg.spriteName);
		view.SendMessage("OnCollect");
		view.SendMessage("OnCollect");
		Assert.Equal(new Resource(0, 200), gs.playerConfiguration.resource);
		Assert.Equal(2, CountdownTimer.StepNum());
		Assert.Equal(210, CountdownTimer.GetTime());
		Assert.Equal("*200", view.cashLabel.text);
		Assert.Equal("*1", view.goldLabel.text);
	}

	[Fact]
	public void TheOnlineRewardWaitsForLevelFive()
	{
		// At 999 experience, one short of level five, the timer shows zero but a collect pays
		// nothing. At 1000 experience one frame is enough for the same collect to pay.
		GameSetting gs = Veteran(experience: 999);
		OnlineRewardsViewController view = OnlineRewards();
		Host.RunSeconds(95);
		Assert.Equal("00:00:00", view.timeLabel.text);
		view.SendMessage("OnCollect");
		Assert.Equal(0, gs.playerConfiguration.resource.cash);

		gs.playerConfiguration.experience = 1000;
		Host.RunFrames(1);
		view.SendMessage("OnCollect");
		Assert.Equal(200, gs.playerConfiguration.resource.cash);
	}

	// Job 6
	[Fact]
	public void CompletingAMissionMarksItCountsItAndRecordsTheDailyTask()
	{
		GameSetting gs = Veteran();
		PlayerConfiguration p = gs.playerConfiguration;
		p.dailyTasks[2].isDailyTask = true;
		// Completing mission 5 removes its entry from missionInfoList, leaving only index 9. The
		// count goes from the two tutorial missions to 3.
		p.missionInfoList = new[] { new PlayerConfiguration.MissionInfo { index = 5 }, new PlayerConfiguration.MissionInfo { index = 9 } };
		StaticMissionContent.Mission mission = gs.staticMissionContent.missions[5];
		gs.completeMission(mission);
		Assert.True(p.missionPrecess[5]);
		Assert.Equal(3, p.completeMissionsCount);
		Assert.Equal(1, p.dailyTasks[2].process);
		Assert.Equal(9, Assert.Single(p.missionInfoList).index);

		// A repeat of an already marked mission still adds to the saved count (4 after reload) and
		// to the session count, and it is also tracked in additionCompleteMissionCount.
		gs.completeMission(mission);
		Assert.Equal(1, p.additionCompleteMissionCount);
		Assert.Equal(2, gs.completeMissionThisSession);
		Assert.Equal(4, Reload().playerConfiguration.completeMissionsCount);
	}

	// Job 7
	[Fact]
	public void APaidPurchaseCreditsItsResourceAndTheFirstPurchaseBonusOnce()
	{
		GameSetting gs = Veteran();
		WeaponConfiguration wc = gs.weaponConfiguration;
		// PurchasePay only passes the call to the Android side, which Host.androidCalls records.
		// No resource is credited until OnPaySuccess arrives.
		ThirdPartUtil.PurchasePay("gold_20");
		Assert.Contains(Host.androidCalls, c => c.Contains("purchasePay") && c.Contains("gold_20"));
		Assert.Equal(new Resource(0, 0), gs.playerConfiguration.resource);
		Assert.False(gs.playerConfiguration.isRMBPlayer);

		// The first paid purchase adds the 20 gold of the pack plus a 40 gold bonus, 3 normal
		// grenades and the first glove. The second adds only 20 (60 to 80), and the grenade count
		// stays 3.
		gs.OnPaySuccess("gold_20");
		Assert.Equal(20 + 40, gs.playerConfiguration.resource.gold);
		Assert.Equal(3, gs.getPackItemNum(wc.normalGrenade.id));
		Assert.Equal(1, gs.getPackItemNum(wc.gloves[0].id));

		gs.OnPaySuccess("gold_20");
		gs = Reload();
		Assert.True(gs.playerConfiguration.isRMBPlayer);
		Assert.Equal(80, gs.playerConfiguration.resource.gold);
		Assert.Equal(3, gs.getPackItemNum(wc.normalGrenade.id));
	}

	[Fact]
	public void PurchaseCreditFollowsTheSkuTheCutOffAndTheSpecialOffer()
	{
		GameSetting gs = Veteran();
		PlayerConfiguration p = gs.playerConfiguration;
		p.isRMBPlayer = true;
		// An unknown SKU credits nothing.
		gs.OnPaySuccess("no_such_sku");
		Assert.Equal(new Resource(0, 0), p.resource);

		// With the cut-off set to "1", the pack is credited at one and a half times its amount, so
		// cash_10000 gives 15000. The same factor turns 20 gold into 30 in ShopTests.
		Lantevan.Transport.FTAdSetting.cutoff = "1";
		gs.OnPaySuccess("cash_10000");
		Assert.Equal(15000, p.resource.cash);

		// The special offer is expected to credit 100 gold and to record its purchase time in
		// place of "0".
		gs.OnPaySuccess("special_offer_1");
		Assert.Equal(100, p.resource.gold);
		Assert.NotEqual("0", p.lastSpecialOffBuyTime);
	}

	// Job 8
	[Theory]
	[InlineData(50, 1, 0.5f)]
	[InlineData(1000, 5, 0f)]
	public void ExperienceGivesTheLevelAndTheLevelRate(int experience, int level, float rate)
	{
		// At 50 experience the player is halfway through level 1, which gives rate 0.5. At 1000
		// experience the player is at the start of level 5, which gives rate 0.
		PlayerConfiguration p = Fresh().playerConfiguration;
		p.experience = experience;
		Assert.Equal(level, p.GetLevel());
		Assert.Equal(rate, p.GetLevelRate(), 3);
	}

	[Fact]
	public void ReachingAWeaponsLevelAnnouncesItOnce()
	{
		GameSetting gs = Veteran(experience: 300);
		int oldLevel = gs.playerConfiguration.GetLevel();
		gs.playerConfiguration.experience = 600;
		// Going from 300 to 600 experience crosses Sniper's level, so checkNewWeapon returns it.
		// With the range ending at level 4, no new weapon is found.
		UserWeapon weapon = gs.checkNewWeapon(oldLevel, gs.playerConfiguration.GetLevel());
		Assert.Equal("Sniper", weapon.name);
		Assert.True(gs.isNewWeapon(weapon));
		Assert.Null(gs.checkNewWeapon(oldLevel, 4));
		// Once setNotNewWeapon clears the mark, hasNewWeapon reports none.
		gs.setNotNewWeapon(weapon);
		Assert.False(gs.hasNewWeapon());
	}
}
