// The map scene "GamePanel" as its scene file would hold it (Unity's scenes and prefabs are not in the project):
// GameObjects with the game's components and the inspector fields they read, and the prefabs the map instantiates.
// Also the profile scene; the shops, battles and endless mode are built by the files beside it, and a screen that names
// no root script ("propsManager") gets its top bar only. Shared by the example and the tests.
using System.IO;
using System.Reflection;
using Lantevan.BannerAd;
using Lantevan.Base;
using Lantevan.Transport;
using UnityEngine;
using UnityHost;
using Object = UnityEngine.Object;

public static class MapScene
{
	public const string Name = "GamePanel";

	static AdServer server;

	// The game starts on the map: the scene loads, then its scripts start. The ad-setting, Christmas-flag and house-ad
	// servers are the loopback stand-in serving the files of site (by default the program's "site" folder; missing:
	// 404) from a copy in which "{server}" names the server; the house ads' images are cached beside it.
	public static void Open(string site = null)
	{
		if (server != null) server.Stop();
		string folder = Path.Combine(Path.GetTempPath(), "sniperzombie-" + System.Environment.ProcessId) + "/";
		if (Directory.Exists(folder)) Directory.Delete(folder, true);
		else System.AppDomain.CurrentDomain.ProcessExit += (o, a) => Directory.Delete(folder, true);
		Directory.CreateDirectory(folder + "site");
		server = new AdServer(folder + "site");
		site = site ?? Path.Combine(System.AppContext.BaseDirectory, "site");
		if (Directory.Exists(site))
			foreach (string f in Directory.GetFiles(site))
				if (f.EndsWith(".png")) File.Copy(f, folder + "site/" + Path.GetFileName(f));
				else File.WriteAllText(folder + "site/" + Path.GetFileName(f), File.ReadAllText(f).Replace("{server}", server.url));
		FTAdSettingTransport.BASE_URL = server.url + "felad?pname=";
		FTPartyTransport.BASE_URL = server.url + "chris?k=chris";
		AdsTransport.BASE_URL = server.url + "gamead?pname=";
		GameADContacts.cacheRoot = folder + "cache/";
		GameAdCache.EnsureFolder();
		Host.sceneBuilder = Build;
		Application.LoadLevel(Name);
		// The servers' answers (the ad settings, the house ads and their images, the Christmas flag) come in before the
		// map picks its interstitial, each within a frame: the same frames on every run.
		for (int i = 0; i < 8; i++)
		{
			Host.AwaitWWW();
			Host.Frame();
		}
	}

	static void Build(string scene)
	{
		if (scene == Name) Map();
		else if (scene == "profile") Profile();
		else if (ShopScenes.Build(scene) || BattleScene.Build(scene) || EndlessScene.Build(scene)) { }
		else if (scene != "Loading") TopBar(Go("UI Root", null).transform);
	}

	// A tap as NGUI sends it to the widget under the finger: the finger rests a frame on the widget (a held button such
	// as FIRE acts then), then lifts.
	public static void Click(GameObject go)
	{
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Host.Frame();
		if (!go) return;
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	// A tap on the ad library's OnGUI dialogs at a point of their 800x480 layout (from the top-left), scaled to the
	// screen as they are: a GUI.Button click and a mouse press and release.
	public static void Tap(float x, float y)
	{
		Vector2 p = new Vector2(x * ScreenUtil.rateX, y * ScreenUtil.rateY);
		GUIHost.Click(p);
		Host.SetMouse(new Vector3(p.x, Screen.height - p.y, 0f), 0, true);
		Host.Frame();
		Host.SetMouse(new Vector3(p.x, Screen.height - p.y, 0f), 0, false);
		Host.Frame();
	}

	// Where a finger on the slider s at value (0..1 along its collider) lies on the screen of the UI camera cam.
	public static Vector2 SliderPoint(UISlider s, Camera cam, float value)
	{
		BoxCollider box = s.GetComponent<BoxCollider>();
		return cam.WorldToScreenPoint(s.transform.TransformPoint(box.center + new Vector3((value - 0.5f) * box.size.x, 0, 0)));
	}

	static void Map()
	{
		Transform ui = Go("UI Root", null).transform;
		Go("Camera", ui).AddComponent<Camera>().tag = "MainCamera";
		// The online-reward timer lives across scenes: it comes with the first scene only.
		if (!Object.FindObjectOfType(typeof(CountdownTimer))) Go("CountdownTimer", null).AddComponent<CountdownTimer>();
		GameObject logic = Go("PanelLogic", ui);
		GameEntry e = logic.AddComponent<GameEntry>();
		e.root = ui.gameObject.AddComponent<UIRoot>();
		e.topBarLogic = TopBar(ui);
		e.topBarGoldObject = e.topBarLogic.goldLabel.gameObject;
		e.topBarCashObject = e.topBarLogic.cashLabel.gameObject;
		e.topBarGoldObject.AddComponent<TweenScale>().enabled = false;
		e.topBarCashObject.AddComponent<TweenScale>().enabled = false;

		Transform map = e.mapButtonPanel = e.vungleGoldWordParent = Go("Map", ui).transform;
		e.killAllMapButton = MissionButton("killAllMapButton");
		e.protectMapButton = MissionButton("protectMapButton");
		e.bossMapButton = MissionButton("bossMapButton");
		e.timeLimitMapButton = MissionButton("timeLimitMapButton");
		e.spinnerBtn = Button(map, "spinnerBtn", logic, "OnSpinner", -420, 200);
		e.bankBtn = Button(map, "bankBtn", logic, "OnPushToBankMap", 420, 200);
		e.tvBtn = Button(map, "tvBtn", logic, "OnShowVungle", -420, -200);
		e.goldenBarBtn = Button(map, "goldenBarBtn", logic, "OnFreeGold", 420, -200);
		e.chrisObject = Button(map, "chrisObject", logic, "OnPushToChris", 0, 230);
		EndlessScene.MapPanel(e, map);
		e.specialOffBtn = Button(map, "specialOffBtn", logic, "OnSpecialOff", -300, 0);
		SpecialOffController countdown = e.specialOffBtn.AddComponent<SpecialOffController>();
		countdown.gameEntry = e;
		countdown.content = Add<UILabel>(e.specialOffBtn.transform, "content");
		e.dailyTaskBtn = Button(map, "dailyTaskBtn", logic, "OnDailyTasks", -300, 100);
		e.dailyTaskBtn.AddComponent<TweenScale>().style = UITweener.Style.PingPong;
		e.onlineRewardBtn = Button(map, "onlineRewardBtn", logic, "OnOnlineRewards", 300, 100);
		e.onlineRewardBtn.AddComponent<TweenRotation>().style = UITweener.Style.Loop;
		e.vungleButton = Button(map, "vungleButton", logic, "OnShowVungle", 300, 0);
		e.vungleGold = Button(map, "vungleGold", logic, "showVideo", 300, -100);
		e.vungleGoldFlyObject = Go("coin", e.vungleGold.transform);
		e.vungleGoldFlyObject.AddComponent<TweenPosition>().style = UITweener.Style.PingPong;
		e.vungleGoldFlyObject.AddComponent<VungleGoldTopController>();
		e.vungleGoldWord = Add<UILabel>(e.vungleGold.transform, "vungleGoldWord").gameObject;
		e.vungleGoldNum = 2;
		e.spinnerNewSignObject = Go("newSign", e.spinnerBtn.transform);

		Transform bottom = Go("BottomPanel", ui).transform;
		Button(bottom, "EquipBtn", logic, "OnEquipManager");
		e.newSprite = Add<UISprite>(Button(bottom, "WeaponBtn", logic, "OnWeaponManager").transform, "newSprite");
		Button(bottom, "ToolsBtn", logic, "OnTools");
		Button(bottom, "SlotBtn", logic, "OnSlot");
		Button(bottom, "CasinoBtn", logic, "OnCasinoTable");
		Button(bottom, "ShopBtn", logic, "OnShop");
		Button(bottom, "BankBtn", logic, "OnPushToBank");
		Button(bottom, "ProfileBtn", logic, "OnProfile");
		Button(bottom, "DebugBtn", logic, "OnDebug");
		GameObject rate = Button(bottom, "RateBtn", logic, "ClickRate");
		Message(rate, logic, "OnPressRateBtn").trigger = UIButtonMessage.Trigger.OnPress;
		Message(rate, logic, "OnReleaseRateBtn").trigger = UIButtonMessage.Trigger.OnRelease;
		e.chrisSigns = new GameObject[] { Go("chrisSign", bottom) };

		e.debugMissionGameObject = Hidden("DebugMissions", ui);
		e.debugMapButtonPanel = Go("Grid", e.debugMissionGameObject.transform).transform;
		e.debugMapButtonPanel.gameObject.AddComponent<UIGrid>();
		GameObject debugButton = Host.Prefab("DebugMapButton");
		debugButton.AddComponent<DebugMapButton>().functionName = "OnStartStory";
		Add<UILabel>(debugButton.transform, "Label");
		e.mapButton = debugButton;
		BattleScene.MapTutorials(e, ui);
		e.fromFirstLoadObject = Hidden("FromFirstLoad", ui);
		e.clickMask2 = Hidden("clickMask2", ui);
		e.gameAdShow = Hidden("GameAdShow", ui).AddComponent<GameAdShow>();
		e.gameAdShow.closeNormal = new Texture2D(60, 60);
		e.gameAdShow.closePress = new Texture2D(60, 60);
		e.gameAdShow.downLoadNormal = new Texture2D(200, 80);
		e.gameAdShow.downLoadPress = new Texture2D(200, 80);
		e.exitDialog = Go("ExitDialog", ui).AddComponent<FTExitDialogAdLandscape>();
		e.exitDialog.background = e.exitDialog.itemBackground = new Texture2D(700, 450);
		e.exitDialog.button = new Texture2D(100, 40);
		e.exitDialog.okButton = new Texture2D(120, 50);
		// The Android side's messages go to this object: Show, Hide and Refresh of the slide ad.
		GameObject receiver = Go("AndroidMessageReceiver", ui);
		receiver.AddComponent<AndroidMessageReceiver>();
		FTSlideAd slide = receiver.AddComponent<FTSlideAd>();
		slide.background = new Texture2D(480, 120);
		slide.downloadNormal = new Texture2D(100, 40);
		slide.downloadPress = new Texture2D(100, 40);
		slide.enabled = false;

		e.missionInfoParent = e.specialOffParent = Go("Popups", ui).transform;
		MissionInfoController info = Prefab<MissionInfoController>("MissionInfo");
		info.difficultyStars = new GameObject[5];
		for (int i = 0; i < 5; i++) info.difficultyStars[i] = Go("star" + i, info.transform);
		e.missionInfoObject = Wire(info, "OnStart", "OnClose").gameObject;
		e.specialOffObject = Wire(Prefab<SpecialOffPopupController>("SpecialOffPopup"), "OnBuy", "OnClose").gameObject;
		DailyTaskViewController tasks = Prefab<DailyTaskViewController>("DailyTasks");
		DailyTaskCell cell = Prefab<DailyTaskCell>("DailyTaskCell");
		cell.btn = Button(cell.transform, "btn", cell.gameObject, "Collect");
		tasks.cell = Wire(cell).gameObject;
		e.dailyTaskObject = Wire(tasks, "OnReward", "OnClose").gameObject;
		tasks.cellParent.gameObject.AddComponent<UIGrid>();
		e.onlineRewardObject = Wire(Prefab<OnlineRewardsViewController>("OnlineRewards"), "OnCollect", "OnClose").gameObject;
		e.failRecommendObject = Wire(Prefab<FailRecommendViewController>("FailRecommend"), "OnConfirm", "OnClose").gameObject;
		e.luckOfMoneyGameObject = Luck();

		e.newWeaponNotification = Wire(Hidden("NewWeaponNotification", ui).AddComponent<NewWeaponNotification>(), "OnBuy", "OnClose");
		e.ratePopupObject = Wire(Hidden("RatePopup", ui).AddComponent<RateController>(), "OnRate", "OnClose").gameObject;
		PanelSettingController settings = Hidden("PanelSetting", ui).AddComponent<PanelSettingController>();
		settings.notificationSwitcher = Switcher(settings, "notificationSwitcher", "OnUpdateNotification");
		settings.soundSwitch = Switcher(settings, "soundSwitch", "OnUpdateSound");
		settings.musicSwitch = Switcher(settings, "musicSwitch", "OnUpdateMusic");
		Wire(settings, "OnClose");
		Button(bottom, "SettingBtn", null, null).AddComponent<UIButtonActivate>().target = settings.gameObject;
	}

	// The not-enough-money popup prefab, with its sound.
	public static GameObject Luck()
	{
		LuckOfMoneyController luck = Prefab<LuckOfMoneyController>("LuckOfMoney");
		luck.clip = Host.Sound("lackOfMoney", 1f);
		return Wire(luck, "OnConfirm", "OnClose", "OnFreeGold").gameObject;
	}

	static void Profile()
	{
		Transform ui = Go("UI Root", null).transform;
		ui.gameObject.AddComponent<UIRoot>();
		TopBar(ui);
		Wire(Add<ProfileManager>(ui, "Profile"), "OnRateUs", "OnMail");
	}

	public static TopBarLogic TopBar(Transform ui)
	{
		TopBarLogic bar = Wire(Add<TopBarLogic>(ui, "TopBar"), "OnBack", "OnFreeGold");
		bar.loadingObject.SetActive(false);
		return bar;
	}

	static GameObject MissionButton(string name)
	{
		MapButton b = Prefab<MapButton>(name);
		b.functionName = "OnShowMissionInfo";
		b.colorChangerSprie = Add<UISprite>(b.transform, "sprite");
		return b.gameObject;
	}

	// An on/off switch telling its owner of each change.
	public static SnipUISwitcher Switcher(Component owner, string name, string function)
	{
		SnipUISwitcher s = Add<SnipUISwitcher>(owner.transform, name);
		s.block = Go("block", s.transform).transform;
		s.switcherBg = Add<UISwitcherBg>(s.transform, "bg");
		s.eventListener = owner.gameObject;
		s.eventFuncName = function;
		return s;
	}

	public static GameObject Go(string name, Transform parent)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		return g;
	}
	public static GameObject Hidden(string name, Transform parent) { GameObject g = Go(name, parent); g.SetActive(false); return g; }
	public static T Add<T>(Transform parent, string name) where T : Component { return Go(name, parent).AddComponent<T>(); }
	public static T Prefab<T>(string name) where T : Component { return Host.Prefab(name).AddComponent<T>(); }

	public static UIButtonMessage Message(GameObject button, GameObject target, string function)
	{
		UIButtonMessage m = button.AddComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = function;
		return m;
	}
	public static GameObject Button(Transform parent, string name, GameObject target, string function, float x = 0, float y = 0)
	{
		GameObject b = Go(name, parent);
		b.transform.localPosition = new Vector3(x, y, 0);
		if (function != null) Message(b, target, function);
		return b;
	}

	// The fields the scene fills with its own widgets get a child named as the field; each function gets a button
	// on the object (named without its "On") that calls it there.
	public static T Wire<T>(T c, params string[] buttons) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			System.Type t = f.FieldType;
			if ((f.GetValue(c) as Object) != null) continue;
			if (t == typeof(GameObject)) f.SetValue(c, Go(f.Name, c.transform));
			else if (t == typeof(Transform)) f.SetValue(c, Go(f.Name, c.transform).transform);
			else if (typeof(UIWidget).IsAssignableFrom(t) && !t.IsAbstract || t == typeof(UISlider)) f.SetValue(c, Go(f.Name, c.transform).AddComponent(t));
			else if (t == typeof(WeaponUIProgress))
			{
				GameObject g = Go(f.Name, c.transform);
				g.AddComponent<MeshFilter>();
				g.AddComponent<MeshRenderer>();
				f.SetValue(c, g.AddComponent<WeaponUIProgress>());
			}
			else if (t == typeof(UIWeaponStarController))
			{
				UIWeaponStarController s = Add<UIWeaponStarController>(c.transform, f.Name);
				s.stars = new UISprite[5];
				for (int i = 0; i < 5; i++) s.stars[i] = Add<UISprite>(s.transform, "star" + i);
				f.SetValue(c, s);
			}
		}
		foreach (string b in buttons) Button(c.transform, b.StartsWith("On") ? b.Substring(2) : b, c.gameObject, b);
		return c;
	}
}
