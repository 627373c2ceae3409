// Issue 5: the map screen (GameEntry on "PanelLogic") and its popups, built as example/MapScene.cs builds the scene,
// driven by frames, the messages NGUI's buttons send and keys.
using System.IO;
using System.Linq;
using Lantevan.Transport;
using UnityEngine;
using UnityHost;
using Xunit;
using static TestScene;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Each test builds its state with Fresh or Player, opens the map with MapScene.Open and drives it
/// through Click, Press and frames. Dispose resets the ad values because they are static and would
/// otherwise carry into the next test.
/// </summary>
public class MapTests : System.IDisposable
{
	/// <summary>
	/// Found again on each read, so it follows whichever map was opened last.
	/// </summary>
	static GameEntry entry { get { return GameObject.Find("PanelLogic").GetComponent<GameEntry>(); } }
	static LevelController levels { get { return LevelController.GetInstance(); } }
	/// <summary>
	/// The last level loaded, which is the screen a click ended on.
	/// </summary>
	static string scene { get { return Host.loadedLevels.Last(); } }
	static StaticMissionContent.Mission[] missions { get { return gs.staticMissionContent.missions; } }

	// No save, no scene, a new session; the online timer, the ad SDK and the ad server's values at rest.
	static void Fresh()
	{
		NewGame();
		ResetCountdownTimer();
		AdsAtRest();
		// A fixed seed, so random rolls repeat from run to run.
		Random.seed = 7;
	}

	// The ad SDK and the ad server's values as the game starts with them, for the next test too.
	public void Dispose() { AdsAtRest(); }
	static void AdsAtRest()
	{
		// One chained assignment sets both the video's availability flag and its showing flag to
		// false.
		Heyzap.HZIncentivizedAd.available = Heyzap.HZIncentivizedAd.showing = false;
		FTAdSetting.isEnableAd = true;
		FTAdSetting.ad_ftgames_per = 1f;
		FTAdSetting.ad_chartboost_per = FTAdSetting.ad_applovin_per = 0f;
		FTAdSetting.cutoff = "ERROR";
	}

	// A saved player past the tutorial who has won missions 0 .. done-1.
	static void Player(int done, int experience = 0, int gold = 10, int cash = 1000)
	{
		Fresh();
		pc.tutorialsState = 49;
		pc.experience = experience;
		pc.resource = new Resource(gold, cash);
		// Marks missions 0 to done − 1 as won; Player(3), for example, wins three, and the map
		// then shows two.
		for (int i = 0; i < done; i++) pc.missionPrecess[i] = true;
		// Saved, so a later Reload brings these values back.
		gs.save();
		Host.errors.Clear();
	}

	// The session's battle has won mission i (as the battle reports it) after an earlier visit of the map.
	static void Won(int i)
	{
		gs.completeMission(missions[i]);
		gs.notShowAdThisSession = false;
	}

	/// <summary>
	/// Fails with the path as its message when the object is missing, instead of a null error
	/// further on.
	/// </summary>
	static GameObject Find(string path) { GameObject g = GameObject.Find(path); Assert.True(g != null, path); return g; }
	static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
	static void Click(string path) { Click(Find(path)); }
	/// <summary>
	/// Three frames after each click, so the popups and loads it starts have appeared before the
	/// test looks.
	/// </summary>
	static void Click(GameObject go) { MapScene.Click(go); Host.RunFrames(3); }
	/// <summary>
	/// The key is held for one frame, then released, and two more frames run.
	/// </summary>
	static void Press(KeyCode key) { Host.SetKey(key, true); Host.Frame(); Host.SetKey(key, false); Host.RunFrames(2); }
	/// <summary>
	/// Compares the end of each recorded call after a dot, so a name like "showVungle()" matches
	/// whatever comes before it.
	/// </summary>
	static bool Called(string call) { return Host.androidCalls.Exists(c => c.EndsWith("." + call)); }
	static MapButton[] Missions() { return Find("Map").GetComponentsInChildren<MapButton>(); }
	/// <summary>
	/// FindObjectOfType gives null when the popup isn't open, which some tests assert.
	/// </summary>
	static T Popup<T>() where T : Component { return (T)Object.FindObjectOfType(typeof(T)); }

	// Issue 10: the first map visit of a session asks the ad-setting and Christmas-flag servers; their answers reach the game.
	[Fact]
	public void TheServersSettingsAndChristmasFlagReachTheMap()
	{
		Player(12, 1000);
		// A folder named by the process id, so concurrent runs don't share it; it is handed to
		// MapScene.Open as the site holding the two files.
		string site = Path.Combine(Path.GetTempPath(), "map-site-" + System.Environment.ProcessId) + "/";
		Directory.CreateDirectory(site);
		File.WriteAllText(site + "felad", "1;0;0\nx\nkey: ca-app-pub-1\n0.3;0.7\n1\n0.5;0.25;0.25\n");
		File.WriteAllText(site + "chris", "1\n");
		Assert.False(gs.isChris);
		MapScene.Open(site);
		// Polls up to 300 frames with a 5 ms sleep each, at least 1.5 s of wall time, until both
		// answers have reached the game.
		for (int i = 0; i < 300 && !(entry.chrisObject.activeSelf && FTAdSetting.cutoff == "1"); i++) { Host.Frame(); System.Threading.Thread.Sleep(5); }
		Assert.True(gs.isChris);
		Assert.True(entry.chrisObject.activeSelf);
		Assert.Equal("1", FTAdSetting.cutoff);
		Assert.True(gs.isCutOff);
		Directory.Delete(site, true);
	}

	// Issue 13: the first map of a session loads the house ads (the example's site): its interstitial is the featured
	// ad, whose Download opens the market, and Escape asks through the exit dialog before quitting.
	[Fact]
	public void TheHouseAdsComeWithTheMapItsFeaturedAdOpensTheMarketAndEscapeAsksBeforeQuitting()
	{
		Player(12, 1000);
		// The example's site sits beside the tests folder, found from this source file's path.
		MapScene.Open(Path.GetDirectoryName(Here()) + "/../example/site");
		Host.RunSeconds(1f);
		Assert.True(entry.gameAdShow.gameObject.activeSelf);
		MapScene.Tap(400, 400);
		Assert.Equal(new[] { "market://details?id=com.example.zombietower" }, Host.openedUrls.ToArray());
		// On the exit dialog, a tap at (550, 430) closes it and a tap at (250, 430) quits.
		Press(KeyCode.Escape);
		Assert.True(entry.exitDialog.gameObject.activeSelf);
		MapScene.Tap(550, 430);
		Assert.False(entry.exitDialog.gameObject.activeSelf);
		Press(KeyCode.Escape);
		MapScene.Tap(250, 430);
		Assert.True(Host.quit);
	}
	/// <summary>
	/// CallerFilePath fills in this source file's path at compile time.
	/// </summary>
	static string Here([System.Runtime.CompilerServices.CallerFilePath] string path = "") { return path; }

	[Fact]
	public void Job1_TheMapShowsTheTutorialMissionOrFreeMissionsAtSavedSpotsAndTheButtonsThePlayerHasEarned()
	{
		// On a fresh game the map holds only the tutorial mission and none of the daily, online or
		// offer buttons.
		Fresh();
		MapScene.Open();
		Assert.Equal("Tutorials_Story_0", Assert.Single(Missions()).name);
		Assert.False(entry.dailyTaskBtn.activeSelf || entry.onlineRewardBtn.activeSelf || entry.specialOffBtn.activeSelf);

		// Twelve won shows missions 12, 13 and 14, sorted here because the children's order is not
		// fixed.
		Player(12, experience: 1000);
		MapScene.Open();
		MapButton[] shown = Missions();
		Assert.Equal(new[] { 12, 13, 14 }, shown.Select(b => b.missionIndex).OrderBy(i => i));
		Assert.True(entry.specialOffBtn.activeSelf && entry.dailyTaskBtn.activeSelf && entry.onlineRewardBtn.activeSelf);
		Vector3[] spots = shown.Select(b => b.transform.localPosition).ToArray();

		// After a Reload the same spots come back from missionInfoList, each at z −1.
		Reload();
		MapScene.Open();
		Assert.Equal(spots, Missions().Select(b => b.transform.localPosition));
		foreach (MapButton b in Missions())
		{
			PlayerConfiguration.MissionInfo saved = pc.missionInfoList.Single(m => m.index == b.missionIndex);
			Assert.Equal(new Vector3(saved.x, saved.y, -1), b.transform.localPosition);
		}
	}

	[Fact]
	public void Job2_ChoosingAMissionShowsItsInfoAndStartingItSetsTheNextMissionAndLoadsItsScene()
	{
		Player(3);
		MapScene.Open();
		// Start sets nextMission and loads "Loading", then the mission's scene.
		int i = Missions()[0].missionIndex;
		Click(Missions()[0].gameObject);
		Assert.Equal(missions[i].missionName, Text("Popups/MissionInfo_C/nameLabel"));
		Click("MissionInfo_C/Start");
		Assert.Same(missions[i], LevelController.nextMission);
		Assert.Equal(new[] { MapScene.Name, "Loading", missions[i].scen }, Host.loadedLevels);
	}

	[Theory]
	[InlineData("EquipBtn", "Equip")]
	[InlineData("WeaponBtn", "weapon")]
	[InlineData("ToolsBtn", "propsManager")]
	[InlineData("SlotBtn", "slot")]
	[InlineData("CasinoBtn", "CasinoTable")]
	[InlineData("ShopBtn", "shop")]
	[InlineData("spinnerBtn", "Spinner")]
	[InlineData("ProfileBtn", "profile")]
	[InlineData("chrisObject", "ChrisWeapon")]
	public void Job3_EachMapButtonAsksForItsScreenAndBackReturnsToTheMap(string button, string screen)
	{
		Player(3);
		// chrisObject shows only when the Christmas flag is set, so the flag is set for that row
		// alone.
		gs.isChris = button == "chrisObject";
		MapScene.Open();
		Click(button);
		Assert.Equal(screen, scene);
		Click("TopBar/Back");
		Assert.Equal(MapScene.Name, scene);
		// Back rebuilds the map with the same two missions that Player(3) gives.
		Assert.Equal(2, Missions().Length);
	}

	[Fact]
	public void Job3_TheBankButtonsHandTheShopItsBankPageAndBackReturnsAlongTheStack()
	{
		Player(3);
		MapScene.Open();
		Click("Map/bankBtn");
		Assert.Equal("shop", scene);
		// The shop opens on its bank page and records where it was opened from: first the map's
		// bank button, then the bottom panel's.
		Assert.Equal(ShopManagerLogic.Force.BAMK, Popup<ShopManagerLogic>().currentForce);
		Assert.Equal(GameSetting.BANK_SOURCE.MAP, gs.bankSource);
		Click("TopBar/Back");
		Click("BankBtn");
		Assert.Equal(GameSetting.BANK_SOURCE.BOTTOMPANEL, gs.bankSource);
		Click("TopBar/Back");

		// Back walks the stack: profile, shop, back to profile, then back to the map, which are
		// the last four levels loaded.
		Click("ProfileBtn");
		levels.loadLevel("shop");
		Host.RunFrames(2);
		Click("TopBar/Back");
		Assert.Equal("profile", scene);
		Click("TopBar/Back");
		Assert.Equal(new[] { "profile", "shop", "profile", MapScene.Name }, Host.loadedLevels.Skip(Host.loadedLevels.Count - 4));
	}

	[Fact]
	public void Job4_AWeaponHandedBackShowsTheNewWeaponNoticeAndItsBuyOpensTheWeaponScreenWithIt()
	{
		Player(3);
		UserWeapon w = gs.weapons[3];
		levels.transmitObject = w;
		MapScene.Open();
		Assert.Equal(w.showName, Text("NewWeaponNotification/name"));
		// The price shown is the gold when the next level costs any, otherwise the cash.
		Assert.Equal((w.nextLevelResource.gold > 0 ? w.nextLevelResource.gold : w.nextLevelResource.cash).ToString(), Text("NewWeaponNotification/price"));
		// The map takes the handed-back weapon and clears transmitObject.
		Assert.Null(levels.transmitObject);
		Click("NewWeaponNotification/Buy");
		Assert.Equal("weapon", scene);
		Assert.Same(w, Popup<WeaponManagerLogic>().currentSelectedWeapon);
	}

	[Fact]
	public void Job5_TheRatePromptComesAfterTheSixthMissionAndRecordsTheChoice_EscapeQuits()
	{
		// Five saved missions plus one won this session make six, the count at which the prompt
		// comes.
		Player(5);
		Won(5);
		MapScene.Open();
		Assert.True(entry.ratePopupObject.activeSelf);
		// Closing the prompt removes it and saves rateShowIndex 1; Escape on the bare map then
		// quits.
		Click("RatePopup/Close");
		Assert.False(entry.ratePopupObject);
		Press(KeyCode.Escape);
		Assert.True(Host.quit);
		Assert.Equal(1, Reload().playerConfiguration.rateShowIndex);
	}

	[Fact]
	public void Job6_TheDailyOfferOpensItsWindowAndGoesToUnpaidBilling_ARewardedVideoPaysItsGoldOnce()
	{
		Player(10);
		MapScene.Open();
		// The offer window lasts 60 to 119 minutes and is shown as h:mm:ss with a single hour
		// digit.
		Assert.InRange(pc.specialOffDurationMin, 60, 119);
		Assert.Matches(@"^[01]:[0-5]\d:[0-5]\d$", Text("SpecialOffPopup(Clone)/timeLabel"));
		Assert.Matches(@"^[01]:[0-5]\d:[0-5]\d$", Text("specialOffBtn/content"));
		// Buy calls purchasePay with the offer's sku but pays nothing by itself, and the popup
		// closes.
		Click("SpecialOffPopup(Clone)/Buy");
		Assert.True(Called("purchasePay(" + gs.weaponConfiguration.specialOffPayments[pc.specialOffIndex].sku + ")"));
		Assert.Equal(new Resource(10, 1000), pc.resource);
		Assert.Null(GameObject.Find("SpecialOffPopup(Clone)"));

		// The gold button appears only after a poll within 10 s sees a video. Watched for 15 s and
		// closed with Escape, the video pays 2 gold once; the second click pays no more.
		Assert.False(entry.vungleGold.activeSelf);
		Heyzap.HZIncentivizedAd.available = true;
		Host.RunSeconds(10f);
		Click("Map/vungleGold");
		Host.RunSeconds(15f);
		Press(KeyCode.Escape);
		Click(entry.vungleGold);
		Assert.Equal(12, pc.resource.gold);
		Assert.Equal(1, pc.videoTimes);
		// The top bar's gold label catches up within 1.1 s.
		Host.RunSeconds(1.1f);
		Assert.Equal("12", Text("TopBar/goldLabel"));
	}

	[Fact]
	public void ARewardedVideoClosedBeforeItsEndPaysNothing()
	{
		Player(3);
		Heyzap.HZIncentivizedAd.available = true;
		MapScene.Open();
		Click("Map/vungleGold");
		// Closed after 5 s, the video pays no gold and isn't counted.
		Host.RunSeconds(5f);
		Press(KeyCode.Escape);
		Assert.Equal(10, pc.resource.gold);
		Assert.Equal(0, pc.videoTimes);
	}

	[Fact]
	public void Job7_DailyTasksAndTheOnlineRewardPayWhatIsDueOnce()
	{
		Player(3, experience: 1000);
		PlayerConfiguration.DailyTask task = gs.dailyTaskController.todayTask()[0];
		// Today's first task is brought to its goal, which makes the task button pulse.
		task.process = task.goalProcess;
		MapScene.Open();
		Assert.True(entry.dailyTaskBtn.GetComponent<TweenScale>().enabled);
		Click("dailyTaskBtn");
		Assert.Equal("Finish all tasks 1/3", Text("DailyTasks(Clone)/finishAllTaskLabel"));
		DailyTaskCell cell = Find("DailyTasks(Clone)/cellParent").transform.GetChild(0).GetComponent<DailyTaskCell>();
		Assert.Equal("COLLECT", cell.btnLabel.text);
		// Two clicks on COLLECT pay the task's gold and cash once.
		Click(cell.btn);
		Click(cell.btn);
		Assert.Equal(new Resource(10 + task.goldReward, 1000 + task.cashReward), pc.resource);
		Assert.Equal("Completed", cell.process.text);
		Click("DailyTasks(Clone)/Close");

		// After 95 s the first online reward of 200 cash is due; two Collects pay it once, and the
		// next step waits 3:30, which is 210 s.
		Host.RunSeconds(95f);
		Assert.True(entry.onlineRewardBtn.GetComponent<TweenRotation>().enabled);
		Click("onlineRewardBtn");
		Assert.Equal("*200", Text("OnlineRewards(Clone)/cashLabel"));
		Click("OnlineRewards(Clone)/Collect");
		Click("OnlineRewards(Clone)/Collect");
		Assert.Equal(1200 + task.cashReward, pc.resource.cash);
		Assert.Equal("00:03:30", Text("OnlineRewards(Clone)/timeLabel"));
	}

	[Fact]
	public void Job8_AfterTwoFailuresTheMapRecommendsAnItemAndWithoutMoneyOffersTheBank()
	{
		Player(3, gold: 0, cash: 0);
		// Two failures bring the recommendation when the map opens, and the count resets to 0.
		gs.failTimes = 2;
		MapScene.Open();
		FailRecommendViewController f = Popup<FailRecommendViewController>();
		Assert.Equal(0, gs.failTimes);
		Assert.Equal(f.fItem.item.name, f.nameLabel.text);
		// An item is sold in fives, so its price is five times the unit price.
		Resource price = f.fItem.item.resource * (f.fItem.isItem ? 5 : 1);
		Click("FailRecommend(Clone)/Confirm");
		// With no money, the not-enough popup shows the price in the currency that is short;
		// Confirm opens the shop's bank page with its panel at y 0 for gold and 495 for cash.
		Assert.Equal((price.gold > 0 ? price.gold : price.cash).ToString(), Text("LuckOfMoney(Clone)/numLabel"));
		Assert.Contains("lackOfMoney", Host.sounds);
		Click("LuckOfMoney(Clone)/Confirm");
		Assert.Equal("shop", scene);
		Assert.Equal(ShopManagerLogic.Force.BAMK, Popup<ShopManagerLogic>().currentForce);
		Assert.Equal(price.gold > 0 ? 0f : 495f, Popup<ShopManagerLogic>().panel.transform.localPosition.y, 3);
		Assert.Equal(GameSetting.BANK_SOURCE.LUCKOFMONEY, gs.bankSource);
	}

	[Fact]
	public void Job8_TheSettingsPopupSwitchesAndSaves_TheProfileShowsTheStats()
	{
		Player(3, experience: 1100);
		pc.killZombieCount = 120;
		pc.deaths = 4;
		pc.shootHeadCount = 33;
		MapScene.Open();
		Click("SettingBtn");
		PanelSettingController s = Popup<PanelSettingController>();
		Assert.Equal(SnipUISwitcher.MODE.UP, s.soundSwitch.mode);
		// Each switch flips once: sound off mutes NGUI, and turning notifications on is passed on
		// as setUserEnableResult(True).
		Click("PanelSetting/soundSwitch");
		Click("PanelSetting/musicSwitch");
		Click("PanelSetting/notificationSwitcher");
		Assert.Equal(0f, NGUITools.soundVolume);
		Assert.True(gs.isNotification);
		Assert.True(Called("setUserEnableResult(True)"));
		Click("PanelSetting/Close");
		Assert.False(s);
		// Sound and music both off are saved.
		PlayerConfiguration saved = Reload().playerConfiguration;
		Assert.False(saved.isSoundOn || saved.isMusicOn);

		Click("ProfileBtn");
		// The profile shows level 5 for 1100 experience, 3 missions won, and the stats set above.
		Assert.Equal(new[] { "5", "3", "120", "4", "33" }, new[] { "level", "missions", "kills", "deaths", "headshots" }.Select(l => Text("Profile/" + l)));
		Assert.Equal(0.2f, Popup<ProfileManager>().levelRateProgress.sliderValue, 3);
		Click("Profile/RateUs");
		Click("Profile/Mail");
		Assert.Equal("market://details?id=com.lantevan.sniperzombie", Host.openedUrls.Single());
		Assert.True(Called("sendMail()"));
	}

	// The rules the jobs rest on.

	[Theory]
	[InlineData(15, "Tutorials_Story_0")]
	[InlineData(16, "Tutorials_Story_1")]
	public void DuringTheTutorialTheMapHoldsOnlyItsMissionAndNoAd(int state, string button)
	{
		Fresh();
		pc.tutorialsState = state;
		// Even with the whole ad share on the showChartBoost network, the tutorial states bring no
		// interstitial, and Escape does not quit.
		FTAdSetting.ad_ftgames_per = 0f;
		FTAdSetting.ad_chartboost_per = 1f;
		MapScene.Open();
		Assert.Equal(button, Assert.Single(Missions()).name);
		Click(button);
		Assert.Equal(missions[button.EndsWith("0") ? 0 : 1].missionName, Text("MissionInfo_C/nameLabel"));
		Host.RunSeconds(2f);
		Assert.False(Called("showChartBoost()"));
		Press(KeyCode.Escape);
		Assert.False(Host.quit);
	}

	// Missions shown: 1 with none won past the tutorial, then 2 + 4 x share won, at least 3 from 4 won; all won: old ones.
	[Theory]
	[InlineData(0, 1)]
	[InlineData(3, 2)]
	[InlineData(4, 3)]
	[InlineData(143, 5)]
	public void TheMapShowsMoreMissionsAsThePlayerWinsThemApartFromEachOtherAndFromTheMapsButtons(int won, int count)
	{
		// Player(2 + won) so that won counts the missions won past the tutorial's first two.
		Player(2 + won);
		MapScene.Open();
		MapButton[] shown = Missions();
		Assert.Equal(count, shown.Length);
		GameObject[] fixedButtons = { entry.spinnerBtn, entry.bankBtn, entry.tvBtn, entry.goldenBarBtn, entry.chrisObject, entry.endlessSniperMissionGameObject };
		foreach (MapButton b in shown)
		{
			StaticMissionContent.Mission m = missions[b.missionIndex];
			Vector3 p = b.transform.localPosition;
			// Until all 143 are won, the shown missions are the next ones in order from 2 + won;
			// with all won they are indices from 100 on.
			Assert.True(won < 143 ? b.missionIndex == 2 + won + System.Array.IndexOf(shown, b) : b.missionIndex >= 100);
			Assert.Equal(m.type + "MapButton(Clone)", b.name);
			// Each button lies within x −510..510 and y −120..150, and more than 150 units from
			// every other shown button and from each fixed map button.
			Assert.InRange(p.x, -510f, 510f);
			Assert.InRange(p.y, -120f, 150f);
			Assert.All(shown.Where(o => o != b).Select(o => o.transform.localPosition).Concat(fixedButtons.Select(o => o.transform.localPosition)),
				q => Assert.True(Vector2.Distance(p, q) > 150f));
			// killAll buttons are red at difficulty 5, orange from difficulty 3 and white below
			// that.
			if (m.type == "killAll")
				Assert.Equal(m.difficulty == 5 ? new Color(1, 0, 0, 1) : m.difficulty >= 3 ? new Color(1, 0.73f, 0, 1) : Color.white, b.colorChangerSprie.color);
		}
		// Each shown mission is saved in missionInfoList, one entry per button.
		Assert.Equal(count, pc.missionInfoList.Length);
	}

	[Fact]
	public void TheMapsButtonsAndSignsFollowThePlayersState()
	{
		// Nine won, no free spins and all tasks collected: the offer, task, new-weapon and spinner
		// signs are hidden, and the online reward does not spin.
		Player(9);
		pc.freeSpinCount = 0;
		foreach (PlayerConfiguration.DailyTask t in gs.dailyTaskController.todayTask()) t.isCollected = true;
		MapScene.Open();
		Assert.False(entry.specialOffBtn.activeSelf || entry.dailyTaskBtn.activeSelf || entry.newSprite.gameObject.activeSelf || entry.spinnerNewSignObject.activeSelf);
		Assert.False(entry.onlineRewardBtn.GetComponent<TweenRotation>().enabled);

		// Ten won, 1000 experience and a new weapon: all of those show, while the daily task
		// button stays still.
		Player(10, experience: 1000);
		pc.newWeapons = new[] { gs.weapons[2].id };
		MapScene.Open();
		Assert.True(entry.specialOffBtn.activeSelf && entry.dailyTaskBtn.activeSelf && entry.newSprite.gameObject.activeSelf && entry.spinnerNewSignObject.activeSelf);
		Assert.False(entry.dailyTaskBtn.GetComponent<TweenScale>().enabled);
		Assert.True(entry.fromFirstLoadObject.activeSelf);
		Click("DebugBtn");
		Transform grid = Find("DebugMissions/Grid").transform;
		// The debug list has 145 entries, and clicking the third one makes mission 2 the next
		// mission.
		Assert.Equal(145, grid.childCount);
		Assert.Equal("1_" + missions[2].missionName, grid.GetChild(2).Find("Label").GetComponent<UILabel>().text);
		Click(grid.GetChild(2).gameObject);
		Assert.Same(missions[2], LevelController.nextMission);
	}

	// The interstitial comes a second after the first map of a session, from the network the ad server's shares pick.
	[Theory]
	[InlineData(true, 0f, 1f, 0f, "showChartBoost()")]
	[InlineData(true, 0f, 0f, 1f, "showApplovin()")]
	[InlineData(false, 0f, 1f, 0f, null)]
	public void TheFirstMapOfASessionShowsAnInterstitial(bool enabled, float house, float chartboost, float applovin, string call)
	{
		Player(3);
		FTAdSetting.isEnableAd = enabled;
		FTAdSetting.ad_ftgames_per = house;
		FTAdSetting.ad_chartboost_per = chartboost;
		FTAdSetting.ad_applovin_per = applovin;
		MapScene.Open();
		// Nothing is called at opening; a second later comes the network the shares pick, or none
		// when ads are disabled. Each call is compared by its name after the last dot.
		Assert.False(Called("showChartBoost()") || Called("showApplovin()"));
		Host.RunSeconds(1f);
		Assert.Equal(call, Host.androidCalls.Select(c => c.Substring(c.LastIndexOf('.') + 1)).FirstOrDefault(c => c.StartsWith("show")));
	}

	// Later maps: a coin toss for an interstitial once per newly won mission, for non-payers only.
	[Theory]
	[InlineData(false, 3)]
	[InlineData(true, 0)]
	public void LaterMapsConsiderAnInterstitialOnlyForNonPayersAfterANewMission(bool payer, int lastBigAdLevel)
	{
		Player(2);
		// A non-payer who wins a third mission has lastBigAdLevel set to 3, while a payer's stays
		// 0.
		pc.isRMBPlayer = payer;
		Won(2);
		MapScene.Open();
		Assert.Equal(lastBigAdLevel, pc.lastBigAdLevel);
	}

	[Fact]
	public void AnInterstitialDueAfterTheMapWasLeftIsDropped()
	{
		Player(3);
		FTAdSetting.ad_ftgames_per = 0f;
		FTAdSetting.ad_chartboost_per = 1f;
		MapScene.Open();
		// Leaving for the shop before the second has passed drops the ad that was due.
		Click("ShopBtn");
		Host.RunSeconds(2f);
		Assert.False(Called("showChartBoost()"));
	}

	// (missions won, rateShowIndex, rated already, a mission won this session) -> the prompt shows.
	[Theory]
	[InlineData(6, 0, false, true, true)]
	[InlineData(5, 0, false, true, false)]
	[InlineData(12, 1, false, true, true)]
	[InlineData(6, 0, true, true, false)]
	public void TheRatePromptFollowsTheMissionCounts(int count, int index, bool rated, bool wonNow, bool shows)
	{
		// Player(count − 1) plus the win this session makes count missions won.
		Player(count - 1);
		if (wonNow) Won(count - 1);
		else { pc.missionPrecess[count - 1] = true; gs.notShowAdThisSession = false; }
		pc.rateShowIndex = index;
		pc.hasRated = rated;
		MapScene.Open();
		Assert.Equal(shows, entry.ratePopupObject.activeSelf);
	}

	[Fact]
	public void TheRatePromptShowsOncePerSessionAndRatingEndsIt()
	{
		Player(11);
		Won(11);
		MapScene.Open();
		// Once closed, the prompt does not come back at the next map of the same session.
		Click("RatePopup/Close");
		MapScene.Open();
		Assert.False(entry.ratePopupObject.activeSelf);
		// After a Reload, the thirteenth win brings it again; Rate opens the market and saves
		// hasRated.
		Reload();
		Won(12);
		MapScene.Open();
		Click("RatePopup/Rate");
		Assert.Equal("market://details?id=com.lantevan.sniperzombie", Host.openedUrls.Single());
		Assert.True(Reload().playerConfiguration.hasRated);
	}

	[Fact]
	public void TheRateButtonOpensTheMarketAndHeldFourSecondsTheGiftDialogInstead()
	{
		Player(3);
		MapScene.Open();
		Click("RateBtn");
		Assert.Equal("market://details?id=com.lantevan.sniperzombie", Host.openedUrls.Single());
		GameObject rate = Find("RateBtn");
		// Held, the button calls showGiftDialog between 3.5 and 4.1 s, and the click after the
		// hold opens no second market page.
		rate.SendMessage("OnPress", true);
		Host.RunSeconds(3.5f);
		Assert.False(Called("showGiftDialog()"));
		Host.RunSeconds(0.6f);
		Assert.True(Called("showGiftDialog()"));
		rate.SendMessage("OnPress", false);
		rate.SendMessage("OnClick");
		Assert.Single(Host.openedUrls);
	}

	[Fact]
	public void EscapeFirstClosesAShownVideoAndClosesPopups()
	{
		Player(3);
		Heyzap.HZIncentivizedAd.available = true;
		levels.transmitObject = gs.weapons[2];
		MapScene.Open();
		// The first Escape closes both the playing video and the new-weapon notice; only the
		// second Escape quits.
		Click("Map/vungleGold");
		Assert.True(Heyzap.HZIncentivizedAd.showing);
		Press(KeyCode.Escape);
		Assert.False(Host.quit || Heyzap.HZIncentivizedAd.showing);
		Assert.False(entry.newWeaponNotification);
		Press(KeyCode.Escape);
		Assert.True(Host.quit);
	}

	[Fact]
	public void TheRewardedVideoGoldShowsAtTheFirstPollAfterAVideoIsReady()
	{
		Player(3);
		MapScene.Open();
		// By 15 s the poll has logged that no video is available. Once one is, the button does not
		// show by 19 s but does by 21 s.
		Host.RunSeconds(15f);
		Assert.Contains("NOTIsVungleAvailable", Host.errors);
		Heyzap.HZIncentivizedAd.available = true;
		Host.RunSeconds(4f);
		Assert.False(entry.vungleGold.activeSelf);
		Host.RunSeconds(2f);
		Assert.True(entry.vungleGold.activeSelf);
		// tvBtn starts the video and logs the click event.
		Click("tvBtn");
		Assert.True(Called("showVungle()") && Called("countlyEvent(CLICK_VUNGLE)"));
	}

	[Fact]
	public void TheOfferHidesWhenItsWindowEndsOrOnceBoughtToday_OnlyAPaidAnswerCredits()
	{
		Player(10);
		MapScene.Open();
		Assert.Equal(pc.specialOffIndex == 0 ? "2" : "1", Find("SpecialOffPopup(Clone)/sprite").GetComponent<UISprite>().spriteName);
		// While isInstallFreedom is set, Buy makes no payment call.
		gs.isInstallFreedom = true;
		Click("SpecialOffPopup(Clone)/Buy");
		Assert.False(Called("purchasePay(" + gs.weaponConfiguration.specialOffPayments[pc.specialOffIndex].sku + ")"));
		gs.isInstallFreedom = false;

		// After a Reload the offer popup does not open on its own.
		Reload();
		MapScene.Open();
		Assert.Null(GameObject.Find("SpecialOffPopup(Clone)"));
		Click("specialOffBtn");
		// A window that started 2 minutes ago and lasts 1 is over, so within two frames the popup
		// and the button are gone.
		pc.specialOffStartTime = System.DateTime.Now.ToLocalTime().AddMinutes(-2).Ticks.ToString();
		pc.specialOffDurationMin = 1;
		Host.RunFrames(2);
		Assert.Null(GameObject.Find("SpecialOffPopup(Clone)"));
		Assert.False(entry.specialOffBtn.activeSelf);

		WeaponConfiguration.Payment offer = gs.weaponConfiguration.specialOffPayments[0];
		// A paid answer marks the player as a payer and credits gold that includes the offer's.
		gs.OnPaySuccess(offer.sku);
		Assert.True(pc.isRMBPlayer);
		Assert.Equal(10 + 40 + offer.resource.gold, pc.resource.gold);
		// With the duration cleared, the offer stays hidden on the next map.
		Reload().playerConfiguration.specialOffDurationMin = 0;
		MapScene.Open();
		Assert.Null(GameObject.Find("SpecialOffPopup(Clone)"));
		Assert.False(entry.specialOffBtn.activeSelf);
	}

	[Fact]
	public void AnOfferIndexBeyondThePaymentsLogsAnErrorAndBuysNothing()
	{
		Player(10);
		MapScene.Open();
		Click("SpecialOffPopup(Clone)/Close");
		// Index 5 is past the payments: the error is logged, and Buy then makes no purchasePay
		// call.
		pc.specialOffIndex = 5;
		Click("specialOffBtn");
		Assert.Contains("specialOffPayments index error:5", Host.errors);
		Host.androidCalls.Clear();
		Click("SpecialOffPopup(Clone)/Buy");
		Assert.False(Host.androidCalls.Exists(c => c.Contains("purchasePay")));
	}

	[Fact]
	public void TheDailyTaskRewardForAllThreePaysOnce_TheOfferwallTaskGoesToTheOfferwall()
	{
		Player(3);
		PlayerConfiguration.DailyTask[] today = gs.dailyTaskController.todayTask();
		// The first three tasks are done and collected, so the all-tasks reward is ready.
		foreach (PlayerConfiguration.DailyTask t in today.Take(3)) { t.process = t.goalProcess; t.isCollected = true; }
		MapScene.Open();
		Click("dailyTaskBtn");
		Assert.Equal("b1", Find("DailyTasks(Clone)/rewardBtnBg").GetComponent<UISprite>().spriteName);
		// Two clicks pay it once: 4 gold and 2500 cash.
		Click("DailyTasks(Clone)/Reward");
		Click("DailyTasks(Clone)/Reward");
		Assert.Equal(new Resource(10 + 4, 1000 + 2500), pc.resource);
		// Within 1.1 s the task button hides.
		Host.RunSeconds(1.1f);
		Assert.False(entry.dailyTaskBtn.activeSelf);

		Player(3);
		today = gs.dailyTaskController.todayTask();
		MapScene.Open();
		Click("dailyTaskBtn");
		// Task 8 is the offerwall task: its button reads GO and opens the offerwall without paying
		// anything.
		DailyTaskCell offerwall = Popup<DailyTaskViewController>().cellParent.GetComponentsInChildren<DailyTaskCell>().Single(c => c.task == pc.dailyTasks[8]);
		Assert.Equal("GO", offerwall.btnLabel.text);
		Click(offerwall.btn);
		Assert.True(Called("showOfferWall()"));
		Assert.Equal(new Resource(10, 1000), pc.resource);
	}

	[Fact]
	public void TheOnlineRewardNeedsLevelFiveAndItsSecondStepPaysOneGoldAndTwoHundredAfterThreeAndAHalfMinutes()
	{
		Player(3);
		MapScene.Open();
		// Below level 5 the reward is locked: the timer reads zero, yet Collect pays nothing.
		Host.RunSeconds(95f);
		Click("onlineRewardBtn");
		Assert.True(Find("OnlineRewards(Clone)/unlockWord").activeSelf);
		Assert.Null(GameObject.Find("OnlineRewards(Clone)/rewardParent"));
		Assert.Equal("00:00:00", Text("OnlineRewards(Clone)/timeLabel"));
		Click("OnlineRewards(Clone)/Collect");
		Assert.Equal(new Resource(10, 1000), pc.resource);

		// With 1000 experience, the first step pays 200 cash.
		pc.experience = 1000;
		Click("OnlineRewards(Clone)/Close");
		Click("onlineRewardBtn");
		Click("OnlineRewards(Clone)/Collect");
		Click("OnlineRewards(Clone)/Close");
		// A trip to the profile and back leaves a single CountdownTimer.
		Click("ProfileBtn");
		Click("TopBar/Back");
		Assert.Single(Object.FindObjectsOfType(typeof(CountdownTimer)));
		// 225 s later the second step pays 1 gold and 200 cash: 10 + 1 gold and 1000 + 200 + 200
		// cash.
		Host.RunSeconds(225f);
		Click("onlineRewardBtn");
		Click("OnlineRewards(Clone)/Collect");
		Assert.Equal(new Resource(11, 1400), pc.resource);
	}

	[Fact]
	public void TheFailRecommendationComesFromTheSecondFailureAndBuysWhenThePlayerCanPay()
	{
		Player(3, gold: 500, cash: 100000);
		// One failure brings no recommendation.
		gs.failTimes = 1;
		MapScene.Open();
		Assert.Null(Popup<FailRecommendViewController>());

		Reload();
		gs.failTimes = 2;
		MapScene.Open();
		// With money enough, Confirm buys at once: the price is paid, and the pack gains 5 of an
		// item or 1 of anything else.
		WeaponConfiguration.FailRecommendItem f = Popup<FailRecommendViewController>().fItem;
		int had = gs.getPackItemNum(f.item.id);
		Click("FailRecommend(Clone)/Confirm");
		Assert.Null(GameObject.Find("LuckOfMoney(Clone)"));
		Assert.Equal(new Resource(500, 100000) - f.item.resource * (f.isItem ? 5 : 1), pc.resource);
		Assert.Equal(had + (f.isItem ? 5 : 1), gs.getPackItemNum(f.item.id));
	}

	[Fact]
	public void TheNotEnoughMoneyPopupOpensTheOfferwallOrClosesOnEscape()
	{
		Player(3, gold: 0, cash: 0);
		MapScene.Open();
		// Short of gold, the popup shows the gold wording and a FreeGold button that opens the
		// offerwall; short of cash, it shows the cash wording, and Escape closes it.
		entry.ShowLuckOfMoney(new Resource(3, 0));
		Assert.Equal("You don't have enough gold!", Text("LuckOfMoney(Clone)/word"));
		Click("LuckOfMoney(Clone)/FreeGold");
		Assert.True(Called("showOfferWall()"));
		Assert.Null(GameObject.Find("LuckOfMoney(Clone)"));
		entry.ShowLuckOfMoney(new Resource(0, 300));
		Assert.Equal("You don't have enough game cash!", Text("LuckOfMoney(Clone)/word"));
		Press(KeyCode.Escape);
		Assert.Null(GameObject.Find("LuckOfMoney(Clone)"));
	}

	[Fact]
	public void TheSettingsPopupShowsTheSavedSwitchesAndEscapeClosesIt()
	{
		Player(3);
		// Saved sound off shows as DOWN, while notifications and music show as UP.
		pc.isSoundOn = false;
		gs.isNotification = true;
		MapScene.Open();
		Click("SettingBtn");
		PanelSettingController s = Popup<PanelSettingController>();
		Assert.Equal(new[] { SnipUISwitcher.MODE.UP, SnipUISwitcher.MODE.DOWN, SnipUISwitcher.MODE.UP }, new[] { s.notificationSwitcher.mode, s.soundSwitch.mode, s.musicSwitch.mode });
		// Switching sound back on restores full volume and is saved.
		Click("PanelSetting/soundSwitch");
		Assert.Equal(1f, NGUITools.soundVolume);
		Assert.True(Reload().playerConfiguration.isSoundOn);
		Press(KeyCode.Escape);
		Assert.False(s);
	}
}
