// The start: the game's map screen ("GamePanel") on the engine stand-in, driven by typed commands:
//   click <object name or path> | press <key> | wait <seconds> | show | quit
// It prints what the game asks of the outside: scenes, URLs, Android calls, errors. The game's own log is muted.
// "veteran" as argument starts from a saved player past the tutorial (12 missions, one won and two lost this session).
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
		if (args.Contains("veteran"))
		{
			GameSetting gs = GameSetting.GetInstance();
			PlayerConfiguration p = gs.playerConfiguration;
			p.tutorialsState = 49;
			p.experience = 1000;
			p.resource = new Resource(10, 1000);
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
				GameObject go = GameObject.Find(arg);
				if (go == null) { o.WriteLine("no active object " + arg); continue; }
				MapScene.Click(go);
				Host.RunFrames(3);
			}
			else if (w[0] != "") o.WriteLine("commands: click <object name or path> | press <key> | wait <seconds> | show | quit");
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

	// The active objects, indented by depth, with the texts of their labels; * marks what takes clicks.
	static void Show()
	{
		foreach (GameObject root in Host.Roots()) Show(root.transform, "");
	}
	static void Show(Transform t, string indent)
	{
		if (!t.gameObject.activeSelf) return;
		UILabel label = t.GetComponent<UILabel>();
		bool button = t.GetComponents<MonoBehaviour>().Any(b => b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public
			| BindingFlags.NonPublic).Any(m => m.Name == "OnClick" || m.Name == "OnPress"));
		o.WriteLine(indent + (button ? "*" : "") + t.name + (label != null && label.text != "" ? " \"" + label.text + "\"" : ""));
		foreach (Transform c in t) Show(c, indent + "  ");
	}
}
