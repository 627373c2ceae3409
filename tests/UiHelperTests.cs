// Issue 4, the game's UI helpers: layout expressions, tween banners, mission words, long press and switches, grids and stars.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityHost;
using Xunit;
using static TestScene;

public class UiHelperTests
{
	/// <summary>
	/// Makes a named object, parents it if a parent is given, and resets its local position to zero
	/// and scale to one, so each layout assertion below starts from a known transform.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}

	/// <summary>
	/// manualHeight sets how many UI units the screen's height counts for: 640 below gives one unit
	/// per pixel at 640 high, and 480 gives 0.75 units per pixel.
	/// </summary>
	static GameObject UiRoot(int manualHeight)
	{
		GameObject root = Child(null, "UI Root");
		root.AddComponent<UIRoot>().manualHeight = manualHeight;
		return root;
	}

	/// <summary>
	/// Builds a UICalcExpression from the x, width and height expression strings; the anchors are
	/// what the "a…" variables in those strings read from.
	/// </summary>
	static UICalcExpression Calc(GameObject parent, string name, string x, string w, string h, params Transform[] anchors)
	{
		UICalcExpression calc = Child(parent, name).AddComponent<UICalcExpression>();
		calc.positionXExpression = x;
		calc.widthExpression = w;
		calc.heightExpression = h;
		calc.anchors = anchors;
		return calc;
	}

	// Job 1: x is measured from the screen's left edge in UI units (LeftRightUIController mirrors "197" and "w-197").
	[Fact]
	public void CalcExpressionPlacesAndSizesWidgetForScreenWidth()
	{
		Host.Reset();
		Screen.SetResolution(1136, 640, true);
		GameObject root = UiRoot(640);
		Transform aim = Calc(root, "AimBtn", "w-197", "(w-100)/2", "64").transform;
		// One frame lets the expression lay itself out.
		Host.RunFrames(1);
		// At 1136 wide and a height of 640, "w-197" is 939 from the left edge; the centre is 568,
		// so the local x is 371, and the width is (1136-100)/2 = 518.
		Assert.Equal(1136 / 2f - 197, aim.localPosition.x, 2);
		Assert.Equal(518f, aim.localScale.x, 2);
		Assert.Equal(64f, aim.localScale.y, 2);

		// Changing the resolution alone must re-run the layout: at 960 wide, x is 960-197-480 =
		// 283 and the width is (960-100)/2 = 430.
		Screen.SetResolution(960, 640, true);
		Host.RunFrames(1);
		Assert.Equal(480f - 197, aim.localPosition.x, 2);
		Assert.Equal(430f, aim.localScale.x, 2);
	}

	/// <summary>
	/// The rows check precedence (3*4 before +), parentheses, left-to-right subtraction (10-4-3 is
	/// 3, not 9), unary minus (-960/4+300 = 60) and spaces around names (0.5*200+50 = 150).
	/// </summary>
	[Theory]
	[InlineData("2+3*4", 14f)]
	[InlineData("(2+3)*4", 20f)]
	[InlineData("10-4-3", 3f)]
	[InlineData("-w/4+300", 60f)]
	[InlineData(" 0.5 * aw + a12x ", 150f)]
	public void CalcExpressionKeepsPrecedenceAndResolvesVariables(string expression, float expected)
	{
		Host.Reset();
		Dictionary<string, float> vars = new Dictionary<string, float> { { "w", 960f }, { "aw", 200f }, { "a12x", 50f } };
		// The expression is parsed once into a stack, then evaluated with a delegate that resolves
		// each variable name; a name missing from vars would make the dictionary throw.
		ArrayList stack = CalcExpression.GetCalcStack(expression);
		Assert.Equal(expected, CalcExpression.Calc(stack, delegate(string name) { return vars[name]; }), 3);
	}

	[Fact]
	public void CalcExpressionFollowsAnchorsAndLaysOutBeforeItsOwnStart()
	{
		Host.Reset();
		GameObject root = UiRoot(640);
		UICalcExpression bar = Calc(root, "Bar", "w-300", "200", "");
		UICalcExpression icon = Calc(root, "Icon", "", "", "");
		// "ax" and "aw" read the first anchor (Bar) and "a1w-a0w" is Icon's width minus Bar's:
		// 260-200 = 60.
		UICalcExpression label = Calc(root, "Label", "ax+aw/2+10", "a1w-a0w", "", bar.transform, icon.transform);
		// Icon's width is its x scale, set before the first frame so Label sees 260.
		icon.transform.localScale = new Vector3(260, 1, 1);
		Host.RunFrames(1);
		// the anchor is laid out first; 960 wide: bar at 660 from the left, 200 wide
		Assert.Equal(660 + 100 + 10 - 480f, label.transform.localPosition.x, 2);
		Assert.Equal(60f, label.transform.localScale.x, 2);

		// a cell lays out its parts in its own Start, before theirs (EquipTableWeaponCell)
		UICalcExpression fixedPart = Calc(root, "Fixed", "197", "", "");
		// Called directly, with no frame run, as a parent cell would from its own Start: "197"
		// still lands at 197-480 = -283.
		fixedPart.buildStack();
		fixedPart.CalcValues();
		Assert.Equal(197 - 480f, fixedPart.transform.localPosition.x, 2);
	}

	/// <summary>
	/// A banner part starts hidden, transparent and at scale 0.2; the head-shot test later expects
	/// it back in exactly this state.
	/// </summary>
	static GameObject Banner(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<UISprite>().alpha = 0f;
		go.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// The gold piece is registered as the asset "Gold"; the tests look for its copies as
	/// FlyingGoldController children of a banner.
	/// </summary>
	static GameObject GoldPrefab()
	{
		GameObject gold = Child(null, "Gold");
		FlyingGoldController fly = gold.AddComponent<FlyingGoldController>();
		fly.label = Child(gold, "Label").AddComponent<UILabel>();
		fly.sprite = Child(gold, "Sprite").AddComponent<UISprite>();
		Host.RegisterAsset("Gold", gold);
		return gold;
	}

	/// <summary>
	/// The gold pieces currently under a banner.
	/// </summary>
	static FlyingGoldController[] Golds(GameObject banner) { return banner.GetComponentsInChildren<FlyingGoldController>(); }

	static HeadShotUIController HeadShot()
	{
		GameObject go = Child(null, "HeadShot");
		HeadShotUIController banner = go.AddComponent<HeadShotUIController>();
		banner.headshot = Banner(go, "headshot");
		banner.word = Banner(go, "word");
		banner.gold = GoldPrefab();
		return banner;
	}

	// Job 2
	[Fact]
	public void HeadShotBannerScalesInAndResetsAfterItsDelay()
	{
		Host.Reset();
		HeadShotUIController banner = HeadShot();
		GameObject go = banner.gameObject;
		Host.RunFrames(1);

		// Twenty gold: half a second in, both parts show, the word is at full scale, and a "+20"
		// piece has appeared.
		banner.ShowHeadShot(20);
		Host.RunSeconds(0.5f);
		Assert.True(banner.headshot.activeSelf && banner.word.activeSelf);
		Assert.Equal(1f, banner.word.transform.localScale.x, 3);
		// OnComplete (0.25 s) cuts the 0.3 s fade-in short
		Assert.True(banner.headshot.GetComponent<UISprite>().alpha > 0.7f);
		Assert.Equal("+20", Golds(go)[0].label.text);

		// At 1.7 s the word is mid-fade and the gold piece is gone.
		Host.RunSeconds(1.2f);
		float alpha = banner.word.GetComponent<UISprite>().alpha;
		Assert.True(alpha < 1f && alpha > 0f);
		Assert.Empty(Golds(go));

		// By 2.7 s both parts are hidden again, at scale 0.2 and alpha 0, ready for the next head
		// shot.
		Host.RunSeconds(1f);
		Assert.False(banner.headshot.activeSelf || banner.word.activeSelf);
		Assert.Equal(0.2f, banner.headshot.transform.localScale.x, 3);
		Assert.Equal(0f, banner.word.GetComponent<UISprite>().alpha, 3);
	}

	[Fact]
	public void BannersPayGoldOnlyForHeadShotsWithGoldAndEveryTenthKill()
	{
		Host.Reset();
		HeadShotUIController head = HeadShot();
		GameObject hs = head.gameObject;
		GameObject ks = Child(null, "KillStreak");
		KillStreakUIController streak = ks.AddComponent<KillStreakUIController>();
		streak.num = Banner(ks, "num");
		Child(streak.num, "Label").AddComponent<UILabel>();
		streak.word = Banner(ks, "word");
		streak.gold = head.gold;
		Host.RunFrames(1);

		// Zero gold still shows the head-shot banner but spawns no piece; a streak of 0 shows
		// nothing at all.
		head.ShowHeadShot(0);
		streak.ShowKillStreak(0);
		Host.RunFrames(1);
		Assert.True(head.headshot.activeSelf);
		Assert.Empty(Golds(hs));
		Assert.False(streak.num.activeSelf);

		// A streak of 7 shows its number but pays nothing.
		streak.ShowKillStreak(7);
		Host.RunSeconds(0.3f);
		Assert.Equal("7", streak.num.GetComponentInChildren<UILabel>().text);
		Assert.Equal(1f, streak.word.transform.localScale.x, 3);
		Assert.Empty(Golds(ks));

		// A streak of 20 pays "+20" at once, before any frame runs.
		streak.ShowKillStreak(20);
		Assert.Equal("+20", Golds(ks)[0].label.text);
		Host.RunSeconds(2.5f);
		Assert.False(streak.num.activeSelf);
	}

	// Job 3
	[Fact]
	public void MissionWordsAreTypedInTurnAndRemoved()
	{
		Host.Reset();
		GameObject word = Child(null, "Word");
		word.transform.localScale = new Vector3(30, 30, 1);
		word.AddComponent<UILabel>();
		// Ten characters a second: 0.2 s in, "KILL" shows between one and three letters.
		word.AddComponent<TypewriterEffect>().charsPerSecond = 10;
		word.AddComponent<LabelColorChanger>().color = Color.white;
		word.AddComponent<MissionNotificationWord>();
		Host.RegisterAsset("Word", word);
		GameObject go = Child(null, "MissionNotification");
		MissionNotificationController words = go.AddComponent<MissionNotificationController>();
		words.originalObject = word;
		Host.RunFrames(1);

		words.ShowNotification(new string[] { "KILL", "ALL ZOMBIES" });
		Host.RunSeconds(0.2f);
		UILabel first = go.transform.GetChild(0).GetComponent<UILabel>();
		Assert.Equal(1, go.transform.childCount);
		Assert.True(first.text.Length > 0 && first.text.Length < 4 && "KILL".StartsWith(first.text));

		Host.RunSeconds(0.9f);
		Assert.Equal("KILL", first.text);
		// Once typed, the word is centred on its parent: x is minus half of its width, its
		// relative size times the scale of 30.
		Assert.Equal(-first.relativeSize.x * 30 / 2, first.transform.localPosition.x, 2);
		Assert.Equal(1f, first.color.a, 3);

		// At 1.6 s the second word is created while the first fades and rises.
		Host.RunSeconds(0.5f);
		Assert.Equal(2, go.transform.childCount);
		Assert.True(first.color.a < 1f);
		Assert.True(first.transform.localPosition.y > 0f);

		Host.RunSeconds(0.8f);
		// Unity's bool conversion of a destroyed object is false, so this checks the first word
		// was destroyed by 2.4 s.
		Assert.False(first);
		Assert.Equal(1, go.transform.childCount);
		Assert.StartsWith(go.transform.GetChild(0).GetComponent<UILabel>().text, "ALL ZOMBIES");

		// 5.4 s in, the second word has also gone.
		Host.RunSeconds(3f);
		Assert.Equal(0, go.transform.childCount);
	}

	// Job 4
	[Fact]
	public void LongPressSendsItsMessageAfterTheHoldAndSwallowsTheClick()
	{
		Host.Reset();
		GameObject popup = Child(null, "FirstPurchaseBonus");
		popup.AddComponent<FirstPurchaseBonusController>();
		GameObject other = Child(null, "OtherPopup");
		other.AddComponent<FirstPurchaseBonusController>();
		GameObject button = Child(popup, "Button");
		UIButtonLongPressMessage longPress = button.AddComponent<UIButtonLongPressMessage>();
		// The long press and the click both call "OnClose", but on different popups, so the test
		// can tell which message arrived by which popup is destroyed.
		longPress.target = other;
		longPress.functionName = "OnClose";
		UIButtonMessage click = button.AddComponent<UIButtonMessage>();
		click.target = popup;
		click.functionName = "OnClose";
		Host.RunFrames(1);

		// a short hold sends nothing
		button.SendMessage("OnPress", true);
		// A 1.5 s hold is released before the long press fires.
		Host.RunSeconds(1.5f);
		button.SendMessage("OnPress", false);
		Host.RunSeconds(1f);
		Assert.True(other);

		button.SendMessage("OnPress", true);
		// The hold fires between 1.9 s and 2.1 s, while the finger is still down.
		Host.RunSeconds(1.9f);
		Assert.True(other);
		Host.RunSeconds(0.2f);
		Assert.False(other);
		button.SendMessage("OnPress", false);
		// The click that ends a long press is swallowed; only the next click reaches the popup.
		button.SendMessage("OnClick");
		Host.RunFrames(1);
		Assert.True(popup);
		button.SendMessage("OnClick");
		Host.RunFrames(1);
		Assert.False(popup);
	}

	/// <summary>
	/// A switch sends its state to the panel by the named function; the block slides and the
	/// background's two sprites cross-fade to show that state.
	/// </summary>
	static SnipUISwitcher Switch(GameObject panel, string name, string func, out UISwitcherBg bg)
	{
		GameObject go = Child(panel, name);
		SnipUISwitcher sw = go.AddComponent<SnipUISwitcher>();
		sw.eventListener = panel;
		sw.eventFuncName = func;
		sw.block = Child(go, "Block").transform;
		bg = Child(go, "Bg").AddComponent<UISwitcherBg>();
		bg.upBg = Child(bg.gameObject, "On").AddComponent<UISprite>();
		bg.downBg = Child(bg.gameObject, "Off").AddComponent<UISprite>();
		sw.switcherBg = bg;
		return sw;
	}

	// Job 4, needs GameSetting (issue 3)
	[Fact]
	public void SettingsSwitchSendsItsStateToTheSettingsPanel()
	{
		Host.Reset();
		// The switches read the saved settings, so GameSetting is created from the save first.
		Reload();
		UISwitcherBg bg, unused;
		GameObject panel = Child(null, "PanelSetting");
		PanelSettingController settings = panel.AddComponent<PanelSettingController>();
		settings.notificationSwitcher = Switch(panel, "Notification", "OnUpdateNotification", out unused);
		settings.musicSwitch = Switch(panel, "Music", "OnUpdateMusic", out unused);
		SnipUISwitcher sound = settings.soundSwitch = Switch(panel, "Sound", "OnUpdateSound", out bg);
		bool was = GameSetting.GetInstance().playerConfiguration.isSoundOn;
		Host.RunFrames(1);
		// On its first frame, the switch takes its mode from the saved sound flag.
		Assert.Equal(was ? SnipUISwitcher.MODE.UP : SnipUISwitcher.MODE.DOWN, sound.mode);

		// Toggling twice checks both directions and leaves the setting as it was saved.
		for (int i = 0; i < 2; i++)
		{
			bool on = (i == 0) ? !was : was;
			sound.gameObject.SendMessage("OnPress", true);
			sound.gameObject.SendMessage("OnPress", false);
			// Release alone updates the setting and NGUI's volume before any frame runs.
			Assert.Equal(on, GameSetting.GetInstance().playerConfiguration.isSoundOn);
			Assert.Equal(on ? 1f : 0f, NGUITools.soundVolume);
			Host.RunSeconds(0.3f);
			Assert.Equal(on ? SnipUISwitcher.MODE.UP : SnipUISwitcher.MODE.DOWN, sound.mode);
			// After the 0.3 s tween, the block sits at plus or minus half the switch's distance.
			Assert.Equal(sound.distance * (on ? 0.5f : -0.5f), sound.block.localPosition.x, 3);
			Assert.Equal(on ? 1f : 0f, bg.upBg.alpha, 3);
			Assert.Equal(on ? 0f : 1f, bg.downBg.alpha, 3);
		}
	}

	// Job 5
	[Fact]
	public void GridMidSkipsHiddenChildrenAndTheStarBarShowsTheLevel()
	{
		Host.Reset();
		UIGridMid mid = Child(null, "GridMid").AddComponent<UIGridMid>();
		mid.cellWidth = 342;
		for (int i = 0; i < 4; i++)
			Child(mid.gameObject, "m" + i).transform.localPosition = new Vector3(0, -12, -1);
		// The hidden fourth child is left out of the layout, so three cells centre on 0 at a
		// spacing of 342.
		mid.transform.GetChild(3).gameObject.SetActive(false);
		mid.Reposition();
		Host.RunFrames(1);
		// Reposition zeroes y but keeps each child's z of -1.
		Assert.Equal(new Vector3(-342, 0, -1), mid.transform.GetChild(0).localPosition);
		Assert.Equal(new Vector3(0, 0, -1), mid.transform.GetChild(1).localPosition);
		Assert.Equal(new Vector3(342, 0, -1), mid.transform.GetChild(2).localPosition);

		UIWeaponStarController bar = Child(null, "Stars").AddComponent<UIWeaponStarController>();
		bar.stars = new UISprite[6];
		for (int i = 0; i < 6; i++) bar.stars[i] = Child(bar.gameObject, "star" + i).AddComponent<UISprite>();
		// Five of six stars are used and three are lit; the sixth is hidden.
		bar.setStar(5, 3);
		Assert.Equal(new[] { "star_on", "star_on", "star_on", "star_off", "star_off" }, System.Array.ConvertAll(bar.stars, s => s.spriteName)[0..5]);
		Assert.False(bar.stars[5].gameObject.activeSelf);
	}

	[Fact]
	public void GridMidCentresEveryRow()
	{
		Host.Reset();
		UIGridMid mid = Child(null, "GridMid").AddComponent<UIGridMid>();
		mid.cellWidth = 100;
		mid.cellHeight = 50;
		// Three children at two per line make two rows: a and b at ±50 in the upper row, and c
		// alone centred at 0 in the lower one.
		mid.maxPerLine = 2;
		foreach (string n in new[] { "a", "b", "c" }) Child(mid.gameObject, n);
		Host.RunFrames(1);
		Transform a = mid.transform.GetChild(0), b = mid.transform.GetChild(1), c = mid.transform.GetChild(2);
		// The two 50-high rows span 100, so the rows sit at y 25 and -25.
		Assert.Equal(new Vector3(-50, 25, 0), a.localPosition);
		Assert.Equal(new Vector3(50, 25, 0), b.localPosition);
		Assert.Equal(new Vector3(0, -25, 0), c.localPosition);
	}

	// The map screen: SprintDragContent drags the map's SprintDraggablePanel within FixMapPanelClip's bounds.
	[Fact]
	public void MapDragFollowsThePointerWithinTheMapBounds()
	{
		Host.Reset();
		GameObject root = UiRoot(480);
		GameObject panelGo = Child(root, "MapPanel");
		UIPanel panel = panelGo.AddComponent<UIPanel>();
		panel.clipSoftness = Vector2.zero;
		SprintDraggablePanel drag = panelGo.AddComponent<SprintDraggablePanel>();
		FixMapPanelClip clip = panelGo.AddComponent<FixMapPanelClip>();
		clip.map = Child(panelGo, "Map");
		clip.map.transform.localScale = new Vector3(1600, 700, 1);
		clip.map.AddComponent<SprintDragContent>();
		Host.RunFrames(1);
		// 960x640 at height 480: 720 units wide, the map 880 wider and 277 taller than the view
		Assert.Equal(new Vector4(0, 0, 720, 423), panel.clipRange);
		Assert.Equal(new Vector2(-160, 146), drag.boundsDistance);

		Host.SetMouse(new Vector3(480, 320, 0), 0, true);
		clip.map.SendMessage("OnPress", true);
		Host.SetMouse(new Vector3(630, 280, 0), 0, true);
		// Pointer pixels become UI units at 0.75: 150 right and 40 down move the panel by 112.5
		// and -30.
		clip.map.SendMessage("OnDrag", new Vector2(150, -40));
		Assert.Equal(112.5f, panelGo.transform.localPosition.x, 3);
		Assert.Equal(-30f, panelGo.transform.localPosition.y, 3);
		// The clip range moves opposite to the panel, so the same region stays on screen.
		Assert.Equal(-112.5f, panel.clipRange.x, 3);

		Host.SetMouse(new Vector3(1630, -500, 0), 0, true);
		clip.map.SendMessage("OnDrag", new Vector2(1000, -780));
		// An over-long drag is clamped to half the extra size: 880/2 = 440 across and 277/2 =
		// 138.5 down.
		Assert.Equal(440f, panelGo.transform.localPosition.x, 3);
		Assert.Equal(-138.5f, panelGo.transform.localPosition.y, 3);
		clip.map.SendMessage("OnPress", false);
		// After release, a drag no longer moves the map.
		clip.map.SendMessage("OnDrag", new Vector2(-1000, 0));
		Assert.Equal(440f, panelGo.transform.localPosition.x, 3);
	}
}
