// The start: the game's map screen ("GamePanel") on the engine stand-in, driven by typed commands:
//   click <object name or path>[#n] | press <key> | drag <dx> <dy> | slide <name or path> <value 0..1> | tap <x> <y>
//   | wait <seconds> | show | android <message> | quit
// It prints what the game asks of the outside: scenes, URLs, Android calls, errors. The game's own log is muted.
// "veteran" as argument starts from a saved player past the tutorial (12 missions, one won and two lost this session,
// 100 gold and 10000 cash).
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Linq;
using UnityEngine;
using UnityHost;

static class Program
{
	static TextWriter o;
	static int levels, urls, calls, errors;

	static void Main(string[] args)
	{
		o = Console.Out;
		Console.SetOut(TextWriter.Null);
		Console.SetError(TextWriter.Null);
		Host.Reset();
		UnityEngine.Random.seed = 1; // the same run for the same commands
		if (args.Contains("veteran"))
		{
			GameSetting gs = GameSetting.GetInstance();
			PlayerConfiguration p = gs.playerConfiguration;
			p.tutorialsState = 49;
			p.experience = 1497; // three short of level 6: his first won mission or endless run levels him up
			p.resource = new Resource(100, 10000);
			for (int i = 0; i < 11; i++) p.missionPrecess[i] = true;
			gs.completeMission(gs.staticMissionContent.missions[11]);
			gs.failTimes = 2;
		}
		Heyzap.HZIncentivizedAd.available = true;
		o.WriteLine("Heyzap has a rewarded video ready; billing answers unpaid.");
		MapScene.Open();
		Report();
		for (string line; (line = Console.In.ReadLine()) != null; )
		{
			string[] w = line.Trim().Split(new[] { ' ' }, 2);
			string arg = w.Length > 1 ? w[1].Trim() : "";
			if (w[0] == "quit") break;
			else if (w[0] == "show") Show();
			else if (w[0] == "wait")
			{
				float s;
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s)) { o.WriteLine("wait <seconds>"); continue; }
				Host.RunSeconds(s);
			}
			else if (w[0] == "press")
			{
				KeyCode key;
				if (!Enum.TryParse(arg, true, out key)) { o.WriteLine("no key " + arg); continue; }
				Host.SetKey(key, true);
				Host.Frame();
				Host.SetKey(key, false);
				Host.RunFrames(3);
			}
			else if (w[0] == "click")
			{
				GameObject go = Find(arg);
				if (go == null) { o.WriteLine("no active object " + arg); continue; }
				MapScene.Click(go);
				Host.RunFrames(3);
			}
			else if (w[0] == "drag")
			{
				Vector2 by;
				if (!Point(arg, out by)) { o.WriteLine("drag <dx> <dy>"); continue; }
				Drag(by);
			}
			else if (w[0] == "slide")
			{
				int at = arg.LastIndexOf(' ');
				string name = at < 0 ? "" : arg.Substring(0, at).Trim();
				float v;
				GameObject go = Find(name);
				if (at < 0 || !float.TryParse(arg.Substring(at + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out v) || v < 0 || v > 1)
					o.WriteLine("slide <name or path> <value 0..1>");
				else if (go == null) o.WriteLine("no active object " + name);
				else if (!Slide(go, v)) o.WriteLine("no slider to drag on " + name);
			}
			else if (w[0] == "tap")
			{
				Vector2 at;
				if (!Point(arg, out at)) { o.WriteLine("tap <x> <y>"); continue; }
				MapScene.Tap(at.x, at.y);
				Host.RunFrames(3);
			}
			else if (w[0] == "android")
			{
				// What the Android side's UnitySendMessage("AndroidMessageReceiver", "AndroidMsgReceiver", message) does.
				GameObject receiver = GameObject.Find("AndroidMessageReceiver");
				if (receiver == null) { o.WriteLine("no AndroidMessageReceiver in this scene"); continue; }
				receiver.SendMessage("AndroidMsgReceiver", arg);
				Host.RunFrames(3);
			}
			else if (w[0] != "") o.WriteLine("commands: click <object name or path>[#n] | press <key> | drag <dx> <dy> | slide <name or path> <value 0..1> | tap <x> <y> | wait <seconds> | show | android <message> | quit");
			Report();
			if (Host.quit) { o.WriteLine("the game quit"); break; }
		}
	}

	// What the game asked of the outside since the last report.
	static void Report()
	{
		for (; levels < Host.loadedLevels.Count; levels++)
		{
			string s = Host.loadedLevels[levels];
			o.WriteLine("scene: " + s + (s == MapScene.Name ? " (the map)" : s == "profile" ? "" : s == "Loading" ? " (on to the next)"
				: ""));
		}
		for (; urls < Host.openedUrls.Count; urls++) o.WriteLine("url: " + Host.openedUrls[urls]);
		for (; calls < Host.androidCalls.Count; calls++)
		{
			string c = Host.androidCalls[calls];
			int i = c.LastIndexOf('.', c.IndexOf('(') < 0 ? c.Length - 1 : c.IndexOf('('));
			if (!c.Contains(".get ")) o.WriteLine("android: " + c.Substring(i + 1));
		}
		for (; errors < Host.errors.Count; errors++) o.WriteLine("error: " + Host.errors[errors].Split('\n')[0]);
	}

	// The active object of that name or path; "<name or path>#n" is the n-th of them in the order show lists them (the
	// cells a screen clones from one prefab share their name).
	static GameObject Find(string arg)
	{
		int n, at = arg.LastIndexOf('#');
		if (at < 0 || !int.TryParse(arg.Substring(at + 1), out n)) return GameObject.Find(arg);
		string[] path = arg.Substring(0, at).Trim('/').Split('/');
		foreach (GameObject root in Host.Roots())
			foreach (Transform t in root.GetComponentsInChildren<Transform>())
			{
				Transform p = t;
				int i = path.Length - 1;
				for (; i >= 0 && p != null && p.name == path[i]; i--) p = p.parent;
				if (i < 0 && --n == 0) return t.gameObject;
			}
		return null;
	}

	// Two numbers "x y".
	static bool Point(string arg, out Vector2 p)
	{
		string[] d = arg.Split(' ');
		float x = 0, y = 0;
		bool ok = d.Length == 2 && float.TryParse(d[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& float.TryParse(d[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
		p = new Vector2(x, y);
		return ok;
	}

	// One finger dragged across the screen from its middle over ten frames, then lifted.
	static void Drag(Vector2 by)
	{
		Vector2 at = new Vector2(Screen.width / 2f, Screen.height / 2f), step = by * 0.1f;
		Host.SetTouches(new Touch { fingerId = 1, position = at, phase = TouchPhase.Began });
		Host.Frame();
		for (int i = 0; i < 10; i++)
		{
			at += step;
			Host.SetTouches(new Touch { fingerId = 1, position = at, deltaPosition = step, phase = TouchPhase.Moved });
			Host.Frame();
		}
		Host.SetTouches(new Touch { fingerId = 1, position = at, phase = TouchPhase.Ended });
		Host.RunFrames(3);
	}

	// A finger pressed on the slider's thumb, dragged over ten frames to where value lies along the slider and lifted, as
	// NGUI's UICamera hands it to the object under it: go is the slider or an object that passes its touches on to one.
	static bool Slide(GameObject go, float value)
	{
		UISlider s = go.GetComponent<UISlider>();
		foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
			foreach (FieldInfo f in b.GetType().GetFields())
				if (s == null && f.FieldType == typeof(UISlider) && b.GetType().GetMethod("OnDrag", BindingFlags.Instance
					| BindingFlags.Public | BindingFlags.NonPublic) != null) s = f.GetValue(b) as UISlider;
		UICamera ui = null;
		for (Transform t = go.transform; t != null && ui == null; t = t.parent) ui = t.GetComponentInChildren<UICamera>();
		if (s == null || s.GetComponent<BoxCollider>() == null || ui == null) return false;
		Camera cam = UICamera.currentCamera = ui.GetComponent<Camera>();
		Vector2 from = MapScene.SliderPoint(s, cam, s.sliderValue), to = MapScene.SliderPoint(s, cam, value);
		UICamera.lastTouchPosition = from;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		for (int i = 1; i <= 10; i++)
		{
			Host.Frame();
			UICamera.lastTouchPosition = from + (to - from) * (i / 10f);
			if (go) go.SendMessage("OnDrag", (to - from) * 0.1f, SendMessageOptions.DontRequireReceiver);
		}
		Host.Frame();
		if (go) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Host.RunFrames(3);
		return true;
	}

	// The active objects, indented by depth, with the texts of their labels; * marks what takes clicks. In battle, each
	// live zombie with its hp and where its head is on the screen (from its middle; behind the camera: not in view).
	static void Show()
	{
		foreach (GameObject root in Host.Roots()) Show(root.transform, "");
		if (GUIHost.labels.Count > 0) o.WriteLine("on screen (OnGUI): " + string.Join(" | ", GUIHost.labels));
		Camera cam = Camera.main;
		foreach (GameObject z in GameObject.FindGameObjectsWithTag("Zombie"))
		{
			FSMZombieAI ai = z.GetComponent<FSMZombieAI>();
			if (ai == null || !ai.isLive || cam == null) continue;
			Transform head = z.transform.Find("head");
			Vector3 p = cam.WorldToScreenPoint(head != null ? head.position : z.transform.position);
			o.WriteLine("zombie " + z.name + " hp " + ai.hp + (p.z <= 0 ? " not in view" : string.Format(CultureInfo.InvariantCulture,
				" head at screen {0:0} {1:0} (from the middle)", p.x - Screen.width / 2f, p.y - Screen.height / 2f)));
		}
	}
	static void Show(Transform t, string indent)
	{
		if (!t.gameObject.activeSelf) return;
		UILabel label = t.GetComponent<UILabel>();
		bool button = t.GetComponents<MonoBehaviour>().Any(b => b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public
			| BindingFlags.NonPublic).Any(m => m.Name == "OnClick" || m.Name == "OnPress"));
		UISlider slider = t.GetComponent<UISlider>();
		SnipUISwitcher switcher = t.GetComponent<SnipUISwitcher>();
		SlotGrid reel = t.GetComponent<SlotGrid>();
		CasinoTableSpinItem wheel = t.GetComponent<CasinoTableSpinItem>();
		string at = "";
		if (reel != null)
		{
			// the reel's cells moved up from where it started (SlotGrid's own count) and the item that brings to the window
			float start = (float)typeof(SlotGrid).GetField("originalY", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(reel);
			int k = (int)((t.position.y - start) / t.GetComponent<UIGrid>().cellHeight + 0.5f);
			at = " at " + k + (k < t.childCount ? " " + t.GetChild(k).GetComponent<UISprite>().spriteName : "");
		}
		o.WriteLine(indent + (button ? "*" : "") + t.name + (label != null && label.text != "" ? " \"" + label.text + "\"" : "")
			+ (slider != null ? string.Format(CultureInfo.InvariantCulture, " {0:0.##}", slider.sliderValue) : "")
			+ (switcher != null ? " " + switcher.mode : "") + at
			+ (wheel != null ? string.Format(CultureInfo.InvariantCulture, " at {0:0} degrees", wheel.transform.eulerAngles.z) : ""));
		foreach (Transform c in t) Show(c, indent + "  ");
	}
}
