// Shared by the test classes (with "using static TestScene"): a new game as at a first start, the saved game read anew,
// and the objects a test builds as a scene would hold them.
using System.Reflection;
using UnityEngine;
using UnityHost;
using Xunit;
using Object = UnityEngine.Object;

public static class TestScene
{
	public static GameSetting gs { get { return GameSetting.GetInstance(); } }
	public static PlayerConfiguration pc { get { return gs.playerConfiguration; } }
	public static WeaponConfiguration cfg { get { return gs.weaponConfiguration; } }

	// A new GameSetting over the saved game, as when the game starts again.
	public static GameSetting Reload()
	{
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
		typeof(FTBannerAdSource).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new FTBannerAdSource());
	}

	// The online-reward timer's statics as at a new start of the program.
	public static void ResetCountdownTimer()
	{
		foreach (string f in new[] { "timer", "frame", "step", "isStart", "isCompleted" })
		{
			FieldInfo fi = typeof(CountdownTimer).GetField(f, BindingFlags.NonPublic | BindingFlags.Static);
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

	// Inspector fields left empty get what the scene puts there: a child named as the field holding the widget or the
	// game's own part (wired the same way).
	public static T Wire<T>(T c, int depth = 2) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			System.Type t = f.FieldType;
			if ((f.GetValue(c) as Object) != null || f.IsDefined(typeof(HideInInspector), false)) continue;
			if (t == typeof(GameObject)) f.SetValue(c, Go(f.Name, c.transform));
			else if (t == typeof(Transform)) f.SetValue(c, Go(f.Name, c.transform).transform);
			else if ((typeof(UIWidget).IsAssignableFrom(t) && !t.IsAbstract) || t == typeof(UISlider) || t == typeof(UICalcExpression)) f.SetValue(c, Go(f.Name, c.transform).AddComponent(t));
			else if (depth > 0 && typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly == typeof(SnipUIManager).Assembly && !t.IsAbstract)
				f.SetValue(c, Wire(Go(f.Name, c.transform).AddComponent(t), depth - 1));
		}
		return c;
	}

	// A key pressed for a frame and released.
	public static void Key(KeyCode key)
	{
		Host.SetKey(key, true);
		Host.Frame();
		Host.SetKey(key, false);
		Host.Frame();
	}
	// A hit on a zombie's "head" or "body" as a shot sends it.
	public static void Hit(FSMZombieAI z, string part, float damage) { z.transform.Find(part).gameObject.SendMessage("ApplyDamage", damage); }
	public static void NoErrors() { Assert.True(Host.errors.Count == 0, string.Join("\n", Host.errors)); }
}
