// Issue 10: the ad library. The ads, settings and flag come from the loopback AdServer; images are cached on disk.
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using Lantevan.BannerAd;
using Lantevan.Base;
using Lantevan.Transport;
using UnityEngine;
using UnityHost;
using Xunit;
using static TestScene;

/// <summary>
/// Drives the ad library end to end through the scene host, with one loopback AdServer serving
/// files from a temporary site folder. Fresh resets the host, starts the server and points the
/// library's URLs and cache root at it on its first call only, then wipes the temporary root and
/// rebuilds the cache and site folders. Ad writes an ad's image into the site and returns its JSON
/// entry, and Serve writes the list the loader fetches. Load starts a loader and Until runs frames
/// until it is done. The server, URLs and cache root are static and shared by every test, so Fresh
/// must run before Ad, which reads server.url.
/// </summary>
public class AdLibraryTests
{
	/// <summary>
	/// Everything under root is deleted by each Fresh; site is the folder the AdServer serves, and
	/// the cache lives beside it under root.
	/// </summary>
	static string root = Path.Combine(Path.GetTempPath(), "adlib-tests"), site = root + "/site/";
	/// <summary>
	/// The Data folder next to this source file, found through Here.
	/// </summary>
	static string data = Path.GetDirectoryName(Here()) + "/Data/";
	static AdServer server;

	/// <summary>
	/// The compiler fills path with the path of the calling source file, which here is this file.
	/// </summary>
	static string Here([System.Runtime.CompilerServices.CallerFilePath] string path = "") { return path; }

	// A clean scene, ad source, disk cache and server folder; the game's server URLs and cache root point here.
	static void Fresh()
	{
		Host.Reset();
		// Created only once; later calls keep the same server and URLs, so a test that changes a
		// URL must put it back.
		if (server == null)
		{
			GameADContacts.cacheRoot = root + "/cache/";
			server = new AdServer(site);
			AdsTransport.BASE_URL = server.url + "ads?pname=";
			FTAdSettingTransport.BASE_URL = server.url + "felad?pname=";
			FTPartyTransport.BASE_URL = server.url + "chris?k=chris";
		}
		// Deleting root clears both the previous test's cache and its served files before they are
		// recreated.
		if (Directory.Exists(root)) Directory.Delete(root, true);
		GameAdCache.EnsureFolder();
		Directory.CreateDirectory(site);
		// h.png and s.png are the two feature images every featured Ad links to.
		File.Copy(data + "feature.png", site + "h.png");
		File.Copy(data + "feature.png", site + "s.png");
		// "ERROR" is also what a failed or short settings reply leaves, as the settings test
		// checks.
		FTAdSetting.cutoff = "ERROR";
		NewSource();
	}

	// One ad of the server's list, with its own icon or banner image on the server.
	static string Ad(string pkg, bool feature = true, bool banner = false)
	{
		// Only the file name part of pkg names the image, so Ad("../../evil") writes evil_icon.png
		// inside the site folder.
		string image = Path.GetFileName(pkg) + (banner ? "_banner.png" : "_icon.png");
		File.Copy(data + (banner ? "banner.png" : "icon.png"), site + image, true);
		// Built by concatenation, so pkg must hold no quote or backslash; with feature false the
		// two feature links are left out and the ad cannot be featured.
		return "{\"packageName\":\"" + pkg + "\",\"gameName\":\"Game " + pkg + "\",\"desc\":\"About " + pkg + "\",\"marketLink\":\"market://details?id="
			+ pkg + "\",\"httpLink\":\"http://x/" + pkg + "\",\"" + (banner ? "bannerLink" : "iconLink") + "\":\"" + server.url + image + "\""
			+ (feature ? ",\"featureHLink\":\"" + server.url + "h.png\",\"featureSLink\":\"" + server.url + "s.png\"}" : "}");
	}

	static void Serve(params string[] ads)
	{
		// Written to the file named "ads", the path the AdsTransport URL requests.
		File.WriteAllText(site + "ads", "{\"ads\":[" + string.Join(",", ads) + "]}");
	}

	// Frames until done (the HTTP answers come on other threads).
	static void Until(System.Func<bool> done)
	{
		// At most 500 frames with 5 ms sleeps, so about 2.5 seconds or more before the assert
		// fails; the sleeps give the HTTP threads time to answer.
		for (int i = 0; i < 500 && !done(); i++) { Host.Frame(); Thread.Sleep(5); }
		Assert.True(done());
	}

	static void Load()
	{
		FTGameAdLoader loader = new GameObject("GameAdLoader").AddComponent<FTGameAdLoader>();
		loader.StartExcuteLoadDefault();
		// Not done straight after the start, so the load must be asynchronous.
		Assert.False(loader.isDone);
		Until(() => loader.isDone);
	}

	static Texture2D Tex(int w, int h) { return new Texture2D(w, h); }

	static void Saved(string pkg, int showCount)
	{
		LocalAdInfoPackage p = new LocalAdInfoPackage();
		// A package holding only this entry, with the given show count.
		p.localAdInfoList.Add(new LocalAdInfo(pkg) { showCount = showCount });
		p.Save();
	}

	// A GUI.Button click at a point of the 800x480 (480x800) layout, scaled to the screen as the dialogs are.
	static void ClickAt(float x, float y)
	{
		GUIHost.Click(new Vector2(x * ScreenUtil.rateX, y * ScreenUtil.rateY));
		Host.Frame();
	}

	// Mouse press and release at a screen point from the top-left, for the library's own GUIButton.
	static void Press(float x, float y)
	{
		// Mouse positions count up from the bottom, so y is flipped: y = 30 on a 640-high screen
		// becomes 610.
		Vector3 p = new Vector3(x, Screen.height - y, 0f);
		// Press and release each get their own frame.
		Host.SetMouse(p, 0, true);
		Host.Frame();
		Host.SetMouse(p, 0, false);
		Host.Frame();
	}

	// Job 1
	[Fact]
	public void LoadingTheAdsCachesTheFeaturedImageAndTwoBannersAndReadsThemBackFromTheCache()
	{
		Fresh();
		Serve(Ad("com.a"), Ad("com.b", banner: true), Ad("com.c"));
		Load();
		FeatureADSource f = FTBannerAdSource.instance.featureAd;
		Assert.Equal("com.a", f.packageName);
		Assert.Equal("market://details?id=com.a", f.marketLink);
		Assert.Equal(800, f.ad.width);
		// The featured image is cached as the package name plus _LANDSCAPE.jpg.
		Assert.True(File.Exists(GameAdCache.CACHE_ROOT + "com.a_LANDSCAPE.jpg"));
		Assert.Equal(2, FTBannerAdSource.instance.icons.Count);
		BannerAdSource icon = FTBannerAdSource.instance.icons[0], banner = FTBannerAdSource.instance.icons[1];
		Assert.Equal(new object[] { "com.a", false, 100, "Game com.a", "About com.a" }, new object[] { icon.packageName, icon.isBannerBar, icon.icon.width, icon.gameName, icon.desc });
		Assert.Equal(new object[] { "com.b", true, 400 }, new object[] { banner.packageName, banner.isBannerBar, banner.icon.width });
		// com.c's icon is not cached, since only two icons are loaded.
		Assert.True(GameAdCache.ExistIcon("com.a_icon.png") && GameAdCache.ExistIcon("com.b_banner.png") && !GameAdCache.ExistIcon("com.c_icon.png"));
		Assert.Equal(0, LocalAdInfoPackage.LoadLocalAdInfoPackage().Contains("com.a").showCount);

		// Next start: the server has lost the images; they come from the cache.
		foreach (string png in Directory.GetFiles(site, "*.png")) File.Delete(png);
		NewSource();
		Load();
		Assert.Equal(800, FTBannerAdSource.instance.featureAd.ad.width);
		Assert.Equal(new[] { 100, 400 }, FTBannerAdSource.instance.icons.ConvertAll(s => s.icon.width).ToArray());
	}

	[Fact]
	public void TheFeaturedAdIsTheFirstNotShownFiveTimesWithBothImagesAndFitsTheScreen()
	{
		Fresh();
		// com.a has already been shown five times, com.b has no feature links, so com.c is
		// featured; the local list then holds com.a and com.c.
		Saved("com.a", 5);
		Serve(Ad("com.a"), Ad("com.b", feature: false), Ad("com.c"), Ad("com.d"));
		Load();
		Assert.Equal("com.c", FTBannerAdSource.instance.featureAd.packageName);
		LocalAdInfoPackage p = LocalAdInfoPackage.LoadLocalAdInfoPackage();
		Assert.Equal(new[] { "com.a", "com.c" }, p.localAdInfoList.ConvertAll(i => i.packageName).ToArray());
		Assert.Equal(2, FTBannerAdSource.instance.icons.Count);

		// None left to feature: the banners still load.
		Fresh();
		// Seven shows also rule com.a out, and com.b still has no feature links.
		Saved("com.a", 7);
		Serve(Ad("com.a"), Ad("com.b", feature: false));
		Load();
		Assert.Null(FTBannerAdSource.instance.featureAd);
		Assert.Equal(2, FTBannerAdSource.instance.icons.Count);

		// Portrait: the portrait image, cached under its own name.
		Fresh();
		Screen.SetResolution(480, 800, true);
		// With h.png gone the portrait load still succeeds.
		File.Delete(site + "h.png");
		Serve(Ad("com.a"));
		Load();
		Assert.Equal("com.a", FTBannerAdSource.instance.featureAd.packageName);
		Assert.True(File.Exists(GameAdCache.CACHE_ROOT + "com.a_PORTRAIT.jpg"));
	}

	[Fact]
	public void InstalledGamesFailedFetchesAndBadNamesLoadNothing()
	{
		Fresh();
		Serve(Ad("com.a"), Ad("com.b"));
		// Every game now counts as installed; the call log shows each ad, com.b included, was
		// checked.
		new AndroidJavaClass("com.lantevan.unityandroid.systeminfo.SystemInfo").SetStatic("isInstalled", true);
		Load();
		Assert.Null(FTBannerAdSource.instance.featureAd);
		Assert.Empty(FTBannerAdSource.instance.icons);
		Assert.Contains("com.lantevan.unityandroid.systeminfo.SystemInfo.isInstalled(com.b)", Host.androidCalls);

		// No list on the server, or no server.
		Fresh();
		// Fresh deleted the site folder, so the server has no ads list.
		Load();
		Assert.Contains("can't get adInfo from server", Host.errors);
		Assert.Null(FTBannerAdSource.instance.featureAd);
		string url = AdsTransport.BASE_URL;
		// A loopback address where no server answers.
		AdsTransport.BASE_URL = "http://127.0.0.1:1/ads?pname=";
		Fresh();
		Load();
		// Put back before the assert, so a failure cannot leave the shared URL changed for later
		// tests.
		AdsTransport.BASE_URL = url;
		Assert.Contains("can't get adInfo from server", Host.errors);

		// Images missing on the server: nothing shown, nothing cached.
		Fresh();
		Serve(Ad("com.a"));
		// Deleted after Serve, because Ad copies the images in.
		foreach (string png in Directory.GetFiles(site, "*.png")) File.Delete(png);
		Load();
		Assert.Null(FTBannerAdSource.instance.featureAd);
		Assert.Empty(FTBannerAdSource.instance.icons);
		Assert.Empty(Directory.GetFiles(GameAdCache.CACHE_ROOT, "*", SearchOption.AllDirectories));

		// A name that would write outside the cache.
		Fresh();
		// The package name carries parent-folder steps; the load must refuse it and write nothing
		// outside the cache.
		Serve(Ad("../../evil"));
		Load();
		Assert.Contains("Invalid feature ad package name: ../../evil", Host.errors);
		Assert.Null(FTBannerAdSource.instance.featureAd);
		Assert.False(File.Exists(GameAdCache.CACHE_ROOT + "../../evil_LANDSCAPE.jpg"));
	}

	static GameAdShow Featured()
	{
		GameAdShow show = new GameObject("GameAdShow").AddComponent<GameAdShow>();
		show.closeNormal = Tex(60, 60);
		show.closePress = Tex(60, 60);
		show.downLoadNormal = Tex(200, 80);
		show.downLoadPress = Tex(200, 80);
		return show;
	}

	// Job 2
	[Fact]
	public void TheFeaturedAdDownloadOpensTheMarketAndIsNeverShownAgain()
	{
		Fresh();
		Serve(Ad("com.a"));
		Load();
		GameAdShow show = Featured();
		show.Show();
		Host.Frame();
		Assert.True(show.gameObject.activeSelf);
		// Download button: centred, 3/4 down the 800x480 ad, which fills the 960x640 screen.
		Press(400 * ScreenUtil.rateX, 400 * ScreenUtil.rateY);
		Assert.Equal(new[] { "market://details?id=com.a" }, Host.openedUrls.ToArray());
		Assert.Contains("com.lantevan.unityandroid.net.NetUtils.submitClickFeature(com.a)", Host.androidCalls);
		Host.Frame();
		Assert.False(show.gameObject.activeSelf);
		UnityEngine.Object.Destroy(show.gameObject);
		Host.Frame();
		// Read only after the component is destroyed and a frame has run; six is past the
		// five-show limit, so the next load features nothing.
		Assert.Equal(6, LocalAdInfoPackage.LoadLocalAdInfoPackage().Contains("com.a").showCount);
		NewSource();
		Load();
		Assert.Null(FTBannerAdSource.instance.featureAd);
	}

	[Fact]
	public void TheFeaturedAdCountsItsShowsAndHidesOnCloseOrEscapeOrWithNoAd()
	{
		Fresh();
		// Four saved shows plus the two shows below make six.
		Saved("com.a", 4);
		Serve(Ad("com.a"));
		Load();
		GameAdShow show = Featured();
		show.Show();
		Host.Frame();
		// The close button near the ad's top-right corner.
		Press(730 * ScreenUtil.rateX, 30 * ScreenUtil.rateY);
		Host.Frame();
		Assert.False(show.gameObject.activeSelf);
		Assert.Empty(Host.openedUrls);
		show.Show();
		Key(KeyCode.Escape);
		Assert.False(show.gameObject.activeSelf);
		UnityEngine.Object.Destroy(show.gameObject);
		Host.Frame();
		Assert.Equal(6, LocalAdInfoPackage.LoadLocalAdInfoPackage().Contains("com.a").showCount);

		// Nothing loaded: Show hides again.
		Fresh();
		// After Fresh no ad is loaded.
		show = Featured();
		show.Show();
		Host.Frame();
		Assert.False(show.gameObject.activeSelf);
	}

	[Fact]
	public void AFeaturedAdWhoseInfoAnEarlierShowSavedOverStillDownloadsAndHides()
	{
		Fresh();
		Assert.Empty(LocalAdInfoPackage.LoadLocalAdInfoPackage().localAdInfoList);
		Saved("com.b", 5);
		Serve(Ad("com.a"));
		// This show exists while the ads load and is destroyed before a second show displays the
		// ad; the second must still download com.a and hide.
		GameAdShow show = Featured();
		Load();
		UnityEngine.Object.Destroy(show.gameObject);
		Host.Frame();
		show = Featured();
		show.Show();
		Host.Frame();
		Press(400 * ScreenUtil.rateX, 400 * ScreenUtil.rateY);
		Host.Frame();
		Assert.False(show.gameObject.activeSelf);
		Assert.Contains("com.lantevan.unityandroid.net.NetUtils.submitClickFeature(com.a)", Host.androidCalls);
	}

	static MonoBehaviour Exit(System.Type type)
	{
		// dynamic because the landscape and portrait dialogs take the same field names and Show
		// call, and the type is chosen at run time.
		dynamic d = new GameObject("ExitDialog").AddComponent(type);
		d.background = d.itemBackground = Tex(700, 450);
		d.button = Tex(100, 40);
		d.okButton = Tex(120, 50);
		return d;
	}

	// Job 3
	[Fact]
	public void TheLandscapeExitDialogShowsTheGamesOpensThemQuitsOrHides()
	{
		Fresh();
		dynamic d = Exit(typeof(FTExitDialogAdLandscape));
		Assert.False(d.gameObject.activeSelf);
		// Show answers false while no ads are loaded.
		Assert.False(d.Show());
		Serve(Ad("com.a"), Ad("com.b", banner: true));
		Load();
		Assert.True(d.Show());
		Host.Frame();
		// Labels in the order the dialog draws them.
		Assert.Equal(new[] { "Are you sure to QUIT?", "Download", "Game com.a", "About com.a", "Yes", "No" }, GUIHost.labels.ToArray());
		// The first click opens com.a, the second com.b's banner; 715,55 closes, 550,430 hides and
		// 250,430 quits.
		ClickAt(500, 215);
		ClickAt(400, 320);
		Assert.Equal(new[] { "market://details?id=com.a", "market://details?id=com.b" }, Host.openedUrls.ToArray());
		ClickAt(715, 55);
		Assert.False(d.gameObject.activeSelf);
		d.Show();
		ClickAt(550, 430);
		Assert.False(d.gameObject.activeSelf);
		d.Show();
		ClickAt(250, 430);
		Assert.True(Host.quit);
	}

	[Fact]
	public void ThePortraitExitDialogLaysOutTheSameJobs()
	{
		Fresh();
		Screen.SetResolution(480, 800, true);
		Serve(Ad("com.a"), Ad("com.b", banner: true));
		Load();
		dynamic d = Exit(typeof(FTExitDialogAdPortrait));
		Assert.True(d.Show());
		Host.Frame();
		Assert.Contains("Game com.a", GUIHost.labels);
		// Same jobs at portrait points: two games, then hide at 360,560 and quit at 120,560.
		ClickAt(340, 350);
		ClickAt(240, 460);
		Assert.Equal(new[] { "market://details?id=com.a", "market://details?id=com.b" }, Host.openedUrls.ToArray());
		ClickAt(360, 560);
		Assert.False(d.gameObject.activeSelf);
		d.Show();
		ClickAt(120, 560);
		Assert.True(Host.quit);
	}

	// Job 4
	[Fact]
	public void TheSlideAdOpensItsGameUntilHidden()
	{
		Fresh();
		Serve(Ad("com.b", banner: true));
		Load();
		// No textures are set; the banner ad is still clickable.
		FTSlideAd slide = new GameObject("SlideAd").AddComponent<FTSlideAd>();
		Host.Frame();
		ClickAt(200, 50);
		Assert.Equal(new[] { "market://details?id=com.b" }, Host.openedUrls.ToArray());
		Assert.Contains("com.lantevan.unityandroid.net.NetUtils.submitClickBanner(com.b)", Host.androidCalls);
		slide.Hide();
		ClickAt(200, 50);
		// The click after Hide opens nothing new.
		Assert.Single(Host.openedUrls);

		// An icon ad: background, name and text.
		Fresh();
		Serve(Ad("com.a"));
		Load();
		slide = new GameObject("SlideAd").AddComponent<FTSlideAd>();
		slide.background = Tex(480, 120);
		slide.downloadNormal = slide.downloadPress = Tex(100, 40);
		// Hidden and shown again once its textures are set.
		slide.Hide();
		slide.Show();
		Host.Frame();
		Assert.Equal(new[] { "Game com.a", "About com.a" }, GUIHost.labels.ToArray());
		ClickAt(300, 100);
		Assert.Equal(new[] { "market://details?id=com.a" }, Host.openedUrls.ToArray());
	}

	[Fact]
	public void TheNotificationDialogSavesAndPassesOnTheAnswer()
	{
		Fresh();
		FTNotificationEnable n = new GameObject("Notification").AddComponent<FTNotificationEnable>();
		n.background = Tex(480, 420);
		n.title = n.content = Tex(100, 50);
		n.accept = Tex(150, 60);
		n.acceptPress = Tex(150, 60);
		n.no = Tex(150, 60);
		n.noPress = Tex(150, 60);
		Assert.False(n.gameObject.activeSelf);
		// The 480x420 dialog is centred and scaled; Accept sits at (300, 345), No at (15, 350).
		float x = (Screen.width - 480 * ScreenUtil.rateX) / 2f, y = (Screen.height - 420 * ScreenUtil.rateY) / 2f;
		n.Show();
		// Accept's 150x60 image at (300, 345) has its centre at (375, 375); No's at (15, 350) has
		// it at (90, 380).
		Press(x + 375 * ScreenUtil.rateX, y + 375 * ScreenUtil.rateY);
		Host.Frame();
		Assert.False(n.gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("isNotification"));
		Assert.Contains("com.lantevan.bannerad.pushAd.PushAdUtil.setUserEnableResult(True)", Host.androidCalls);
		n.Show();
		Press(x + 90 * ScreenUtil.rateX, y + 380 * ScreenUtil.rateY);
		Host.Frame();
		Assert.False(n.gameObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("isNotification"));
		Assert.Contains("com.lantevan.bannerad.pushAd.PushAdUtil.setUserEnableResult(False)", Host.androidCalls);
	}

	// Job 5
	[Fact]
	public void TheAdSettingsGiveTheBankBonusAndTheFlagIsRead()
	{
		Fresh();
		// Line by line: 1;0;0 gives the two flags true and false, the key line gives the id after
		// "key:", the next lines give two and three shares and the cut-off "1", and the last
		// line's fourth number 0.4 plus C-2, split into name C and count 2.
		File.WriteAllText(site + "felad", "1;0;0\nx\nkey: ca-app-pub-1\n0.3;0.7\n1\n0.5;0.25;0.25\nx\n0.1;0.2;0.3;0.4;C-2\n");
		File.WriteAllText(site + "chris", "1\n");
		FTTransportManager runner = new GameObject("Transports").AddComponent<FTTransportManager>();
		FTAdSettingTransport setting = new FTAdSettingTransport();
		FTPartyTransport party = new FTPartyTransport();
		bool partyDone = false;
		// Wraps the party load so the test knows when it has finished.
		IEnumerator Party() { yield return runner.StartCoroutine(party.LoadCoroutine()); partyDone = true; }
		runner.StartCoroutine(setting.LoadCoroutine());
		runner.StartCoroutine(Party());
		Assert.False(setting.isDone);
		Until(() => setting.isDone && partyDone);
		Assert.True(party.isChris && party.hasReadData);
		Assert.Equal(new object[] { true, false, "ca-app-pub-1", 0.3f, 0.7f, "1", 0.5f, 0.25f, 0.25f, 0.4f, "C", 2 }, new object[] { FTAdSetting.isEnableAd, FTAdSetting.isEnableOfferwallLocal,
			FTAdSetting.admobID, FTAdSetting.offerwall_tapjoy_per, FTAdSetting.offerwall_sponsorpay_per, FTAdSetting.cutoff, FTAdSetting.ad_ftgames_per,
			FTAdSetting.ad_chartboost_per, FTAdSetting.ad_applovin_per, FTAdSetting.v_chartboost, FTAdSetting.v_prior_name, FTAdSetting.v_prior_times });
		// Index 2 names the third ad network.
		Assert.Equal("applovin", FTAdSettingTransport.vName(2));
		GameSetting gs = Reload();
		gs.playerConfiguration.isRMBPlayer = true;
		int gold = gs.playerConfiguration.resource.gold;
		// With cut-off "1" and isRMBPlayer set, this purchase raises gold by 30 and saves the
		// cut-off as 1.
		gs.OnPaySuccess("gold_20");
		Assert.Equal(gold + 30, gs.playerConfiguration.resource.gold);
		Assert.Equal(1, PlayerPrefs.GetInt("cutoff"));

		// Server down: the saved cut-off stands. A bad reply changes nothing. "0" ends the bonus.
		FTAdSetting.cutoff = "ERROR";
		// With no settings on the server the load fails, but the saved cut-off of 1 keeps isCutOff
		// true.
		File.Delete(site + "felad");
		File.WriteAllText(site + "chris", "0\n");
		setting = new FTAdSettingTransport();
		runner.StartCoroutine(setting.LoadCoroutine());
		Until(() => setting.isDone);
		Assert.True(gs.isCutOff);
		// A one-line reply is too short to read, so the cut-off stays "ERROR".
		File.WriteAllText(site + "felad", "1;1;1\n");
		setting = new FTAdSettingTransport();
		runner.StartCoroutine(setting.LoadCoroutine());
		Until(() => setting.isDone);
		Assert.Equal("ERROR", FTAdSetting.cutoff);
		// Its fifth line, "0", ends the bonus and saves 0.
		File.WriteAllText(site + "felad", "1;1;1\nx\nkey:id\n1;0\n0\n1;0;0\n");
		setting = new FTAdSettingTransport();
		runner.StartCoroutine(setting.LoadCoroutine());
		Until(() => setting.isDone);
		Assert.False(gs.isCutOff);
		Assert.Equal(0, PlayerPrefs.GetInt("cutoff"));
		// The party file now holds "0", so the flag reads false.
		partyDone = false;
		runner.StartCoroutine(Party());
		Until(() => partyDone);
		Assert.False(party.isChris);
	}

	[Fact]
	public void OnACommaLocaleTheSettingsReadTheServersDecimalsAndTheFlagIsNotDoneBeforeItsAnswer()
	{
		Fresh();
		File.WriteAllText(site + "felad", "1;0;0\nx\nkey: ca-app-pub-1\n0.3;0.7\n1\n0.5;0.25;0.25\n");
		File.WriteAllText(site + "chris", "1\n");
		FTTransportManager runner = new GameObject("Transports").AddComponent<FTTransportManager>();
		FTAdSettingTransport setting = new FTAdSettingTransport();
		FTPartyTransport party = new FTPartyTransport();
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// German formatting uses a comma for decimals, so the settings must still read "0.3" as
		// 0.3; the finally puts the culture back for later tests.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			runner.StartCoroutine(setting.LoadCoroutine());
			runner.StartCoroutine(party.LoadCoroutine());
			// Not done before its answer arrives.
			Assert.False(party.isDone);
			Until(() => setting.isDone && party.isDone);
		}
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
		Assert.True(party.isChris);
		Assert.Equal(new[] { 0.3f, 0.7f, 0.5f, 0.25f, 0.25f }, new[] { FTAdSetting.offerwall_tapjoy_per, FTAdSetting.offerwall_sponsorpay_per,
			FTAdSetting.ad_ftgames_per, FTAdSetting.ad_chartboost_per, FTAdSetting.ad_applovin_per });
	}

	[Fact]
	public void TheNetControllerIsOneThatConnects()
	{
		// Port 8907 on loopback; AcceptTcpClient blocks until the controller connects.
		System.Net.Sockets.TcpListener server = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 8907);
		server.Start();
		try
		{
			SBNetController net = SBNetController.getInstance();
			Assert.NotNull(net);
			Assert.Same(net, SBNetController.getInstance());
			server.AcceptTcpClient().Close();
		}
		finally { server.Stop(); }
	}

	// Job 6
	[Fact]
	public void AndroidMessagesReachTheReceiversObject()
	{
		Fresh();
		GameObject go = new GameObject("Receiver");
		go.AddComponent<AndroidMessageReceiver>();
		FTSlideAd slide = go.AddComponent<FTSlideAd>();
		// Found under "AndroidMessageReceiver" though created as "Receiver", so adding the
		// receiver renames its object.
		Assert.Same(go, GameObject.Find("AndroidMessageReceiver"));
		// What Java's UnitySendMessage("AndroidMessageReceiver", "AndroidMsgReceiver", msg) does.
		go.SendMessage("AndroidMsgReceiver", "Hide");
		Assert.False(slide.enabled);
		go.SendMessage("AndroidMsgReceiver", "Show");
		Assert.True(slide.enabled);
		go.SendMessage("AndroidMsgReceiver", "Unknown");
		Assert.Contains("nothing on AndroidMessageReceiver takes Unknown", Host.errors);
	}
}
