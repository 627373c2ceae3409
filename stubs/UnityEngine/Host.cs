// Host side of the engine stand-in, not part of Unity's API: runs frames, sets input, registers assets,
// builds scenes through sceneBuilder, records what the game asked of the outside, and resets between tests.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityHost
{
	public static partial class Host
	{
		public static float frameTime = 1f / 30f;
		public static Action<string> sceneBuilder;
		public static List<string> levelNames = new List<string>(), loadedLevels = new List<string>();
		public static List<string> openedUrls = new List<string>(), androidCalls = new List<string>(), errors = new List<string>();
		public static bool quit;
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static double fixedTime;

		public static void Reset()
		{
			foreach (GameObject go in Engine.objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			Engine.objects.Clear(); Engine.behaviours.Clear(); Engine.coroutines.Clear(); Engine.destroys.Clear();
			PlayerPrefs.DeleteAll(); Input.Reset(); AndroidJavaObject.Reset(); GUIHost.Reset();
			assets.Clear(); levelNames.Clear(); loadedLevels.Clear(); openedUrls.Clear(); androidCalls.Clear(); errors.Clear();
			quit = false; sceneBuilder = null; frameTime = 1f / 30f; fixedTime = 0;
			Time.m_Time = Time.m_Real = Time.levelStart = 0; Time.m_DeltaTime = 0f; Time.timeScale = 1f; Time.frameCount = 0;
			Time.fixedDeltaTime = 0.02f; Time.maximumDeltaTime = 0.3333333f;
			// Screen size and, on the next line, platform are fixed values here (960 by 640,
			// Android), where Unity reports those of the real device.
			Screen.SetResolution(960, 640, true); Screen.showCursor = true; Screen.lockCursor = false;
			Application.pending = null; Application.loadedLevelName = ""; Application.platform = RuntimePlatform.Android;
			NGUITools.soundVolume = 1f;
			ResetWorld(); WWW.all = System.Threading.Tasks.Task.CompletedTask;
		}

		public static void Frame()
		{
			Time.frameCount++;
			// Each frame lasts frameTime, capped and scaled, rather than the measured time Unity
			// uses.
			Time.m_DeltaTime = Math.Min(frameTime, Time.maximumDeltaTime) * Time.timeScale;
			Input.NextFrame();
			foreach (MonoBehaviour b in Engine.behaviours.ToArray())
				if (!b.started && b.awoken && b.m_Enabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.started = true; Engine.Call(b, "Start"); }
			fixedTime += Time.m_DeltaTime;
			Time.inFixed = true;
			while (Time.fixedDeltaTime > 0f && fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Engine.fixedSteps++;
				Engine.RunCoroutines(Engine.Fixed);
			}
			Time.inFixed = false;
			Each("Update");
			Engine.RunCoroutines(Engine.Normal);
			StepWorld();
			Each("LateUpdate");
			// OnGUI runs once per frame here, while Unity calls it once for each GUI event, at
			// least once for layout and once for repaint.
			Each("OnGUI");
			Engine.RunCoroutines(Engine.End);
			foreach (KeyValuePair<Object, float> d in Engine.destroys.ToArray())
				if (d.Value <= Time.time) { Engine.destroys.Remove(d); Engine.DestroyNow(d.Key); }
			AsyncOperation load = Application.pending;
			if (load != null)
			{
				Application.pending = null;
				Engine.LoadLevel(load.level, levelNames.IndexOf(load.level));
				load.isDone = true;
			}
			Time.m_Time += Time.m_DeltaTime;
			// Real time also moves by frameTime, not by the wall clock as in Unity.
			Time.m_Real += frameTime;
		}
		static void Each(string message)
		{
			foreach (MonoBehaviour b in Engine.behaviours.ToArray())
				if (b.started && b.m_Enabled && !b.destroyed && b.gameObject.activeInHierarchy) Engine.Call(b, message);
		}
		// Waits, running no frame, until every WWW made so far has its answer.
		public static void AwaitWWW() { WWW.all.Wait(); }
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void RunSeconds(float s) { double end = Time.m_Real + s - 1e-6; while (Time.m_Real < end) Frame(); }

		// A GameObject registered here (or made by Prefab) is an asset: out of the scene, no life cycle, cloned by Instantiate.
		public static void RegisterAsset(string path, Object asset)
		{
			assets[path] = asset;
			GameObject go = asset as GameObject;
			if (go != null) MakeAsset(go.transform.root.gameObject);
		}
		public static GameObject Prefab(string name) { GameObject go = new GameObject(name); go.isAsset = true; return go; }
		static void MakeAsset(GameObject go)
		{
			bool was = go.activeInHierarchy;
			go.isAsset = true;
			if (was) Engine.Activate(go, false);
		}

		public static void SetKey(KeyCode key, bool down) { Input.pending.Add(new KeyValuePair<KeyCode, bool>(key, down)); }
		public static void SetMouse(Vector3 pos, int button, bool down) { Input.mousePosition = pos; SetKey(KeyCode.Mouse0 + button, down); }
		public static void SetTouches(params Touch[] touches) { Input.newTouches = touches; }
		public static GameObject[] Roots() { return Engine.objects.FindAll(go => (object)go.transform.parent == null && !go.isAsset).ToArray(); }
	}
}
