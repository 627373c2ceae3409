// Shared by the test classes (with "using static TestScene"): a new game as at a first start, the saved game read anew,
// and the objects a test builds as a scene would hold them.
using System.Reflection;
using UnityEngine;
using UnityHost;
using Xunit;
using Object = UnityEngine.Object;

public static class TestScene
{
	/// <summary>
	/// Always the current instance, so after Reload these return the new one.
	/// </summary>
	public static GameSetting gs { get { return GameSetting.GetInstance(); } }
	public static PlayerConfiguration pc { get { return gs.playerConfiguration; } }
	public static WeaponConfiguration cfg { get { return gs.weaponConfiguration; } }

	// A new GameSetting over the saved game, as when the game starts again.
	public static GameSetting Reload()
	{
		// Clearing the singleton makes GetInstance build a new GameSetting from what was saved.
		typeof(GameSetting).GetField("mGameSetting", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		return GameSetting.GetInstance();
	}

	// No save, no scene, no next mission, the ad server's cut-off at rest: a new player's game.
	public static GameSetting NewGame()
	{
		Host.Reset();
		Lantevan.Transport.FTAdSetting.cutoff = "ERROR";
		LevelController.nextMission = null;
		NewSource();
		return Reload();
	}

	// The house ads' source as at a new start of the program.
	public static void NewSource()
	{
		// A new instance replaces whatever state earlier tests left in the static source.
		typeof(FTBannerAdSource).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new FTBannerAdSource());
	}

	// The online-reward timer's statics as at a new start of the program.
	public static void ResetCountdownTimer()
	{
		foreach (string f in new[] { "timer", "frame", "step", "isStart", "isCompleted" })
		{
			FieldInfo fi = typeof(CountdownTimer).GetField(f, BindingFlags.NonPublic | BindingFlags.Static);
			// Each static is set to a new instance of its field type, so numbers go back to zero
			// and flags to false.
			fi.SetValue(null, System.Activator.CreateInstance(fi.FieldType));
		}
	}

	public static GameObject Go(string name, Transform parent = null, string tag = null)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		if (tag != null) g.tag = tag;
		return g;
	}
	public static T Add<T>(Transform parent, string name) where T : Component { return Go(name, parent).AddComponent<T>(); }
	// A scene root built inactive: its scripts wake once the scene is complete.
	public static GameObject Root(string name)
	{
		GameObject g = Go(name);
		g.SetActive(false);
		return g;
	}

	// A key pressed for a frame and released.
	public static void Key(KeyCode key)
	{
		// The key is held for one frame and released for the next, so both the press and the
		// release are seen.
		Host.SetKey(key, true);
		Host.Frame();
		Host.SetKey(key, false);
		Host.Frame();
	}
	// A finger put on a slider where value lies along its collider, seen through the UI camera cam, as NGUI hands it on.
	public static void Slide(UISlider s, Camera cam, float value)
	{
		// NGUI reads the camera and the touch position while handling OnPress, so they are set
		// first.
		UICamera.currentCamera = cam;
		UICamera.lastTouchPosition = MapScene.SliderPoint(s, cam, value);
		s.SendMessage("OnPress", true);
		s.SendMessage("OnPress", false);
	}
	// A hit on a zombie's "head" or "body" as a shot sends it.
	public static void Hit(FSMZombieAI z, string part, float damage) { z.transform.Find(part).gameObject.SendMessage("ApplyDamage", damage); }
	/// <summary>
	/// On failure, the message lists every logged error.
	/// </summary>
	public static void NoErrors() { Assert.True(Host.errors.Count == 0, string.Join("\n", Host.errors)); }
}
