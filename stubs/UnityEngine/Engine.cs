// Engine stand-in: the scene's bookkeeping behind Unity's API (live objects, messages by reflection,
// activation, destruction, coroutine stepping, level loading). Internal; driven by UnityHost.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityHost;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static int fixedSteps;
		internal const int Normal = 0, Fixed = 1, End = 2;
		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		// The method Unity would call for a message: any access level, 0 or 1 parameter, most derived first.
		internal static MethodInfo Find(Type type, string name, bool withArg)
		{
			MethodInfo r;
			if (methods.TryGetValue((type, name, withArg), out r)) return r;
			MethodInfo zero = null, one = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 0 && zero == null) zero = m;
					if (n == 1 && one == null) one = m;
				}
			return methods[(type, name, withArg)] = withArg ? one ?? zero : zero ?? one;
		}

		internal static bool Call(MonoBehaviour b, string name) { return Call(b, name, null, false); }
		internal static bool Call(MonoBehaviour b, string name, object value, bool hasValue)
		{
			MethodInfo m = Find(b.GetType(), name, hasValue);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			Type pt = ps.Length == 0 ? null : ps[0].ParameterType;
			object[] args = pt == null ? null : new object[] { hasValue ? value : pt.IsValueType ? Activator.CreateInstance(pt) : null };
			try
			{
				IEnumerator e = m.Invoke(b, args) as IEnumerator;
				if (e != null) b.StartCoroutine(e, null);
			}
			catch (TargetInvocationException x) { Debug.LogException(x.InnerException); }
			catch (ArgumentException x) { Debug.LogError(b.GetType().Name + "." + name + ": wrong argument: " + x.Message); }
			return true;
		}

		// dir: 0 the object, -1 it and its parents (active objects only, like Unity).
		internal static void Message(GameObject go, string name, object value, bool hasValue, SendMessageOptions options, int dir)
		{
			List<GameObject> targets = new List<GameObject>();
			if (dir < 0) for (Transform t = go.transform; (object)t != null; t = t.m_Parent) targets.Add(t.gameObject);
			else targets.Add(go);
			bool received = false;
			foreach (GameObject g in targets)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && Call((MonoBehaviour)c, name, value, hasValue)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("nothing on " + go.name + " takes " + name);
		}

		internal static void Wake(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake");
			if (b.m_Enabled && !b.destroyed && b.m_GameObject.activeInHierarchy) Live(b, true);
		}
		// OnEnable / OnDisable, each only once per change.
		internal static void Live(MonoBehaviour b, bool on)
		{
			if (b.live == on) return;
			b.live = on;
			Call(b, on ? "OnEnable" : "OnDisable");
		}

		// go's active-in-hierarchy state has just changed: Awake/OnEnable or OnDisable down its active subtree.
		internal static void Activate(GameObject go, bool on) { Walk(go, on, true); }
		static void Walk(GameObject g, bool on, bool root)
		{
			if (!root && !g.m_Active) return;
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if ((object)b == null || b.destroyed) continue;
				if (on)
				{
					if (!g.activeInHierarchy) return;
					if (!b.awoken) Wake(b);
					else if (b.m_Enabled) Live(b, true);
				}
				else
				{
					Stop(b, k => true);
					Live(b, false);
				}
			}
			foreach (Transform t in g.transform.children.ToArray()) Walk(t.gameObject, on, false);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject go = o as GameObject;
			if ((object)go != null)
			{
				if (go.activeInHierarchy) Walk(go, false, true);
				List<GameObject> tree = new List<GameObject>();
				Gather(go, tree);
				foreach (GameObject g in tree) foreach (Component c in g.components.ToArray()) Kill(c);
				foreach (GameObject g in tree) { g.destroyed = true; objects.Remove(g); }
				go.transform.Link(null);
			}
			else if (o is Transform) Debug.LogError("Destroy: a Transform goes only with its GameObject (" + o.name + ")");
			else if (o is Component)
			{
				Component c = (Component)o;
				MonoBehaviour b = c as MonoBehaviour;
				if ((object)b != null) Live(b, false);
				Kill(c);
				c.m_GameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}
		static void Gather(GameObject g, List<GameObject> tree) { tree.Add(g); foreach (Transform t in g.transform.children) Gather(t.gameObject, tree); }
		static void Kill(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b != null)
			{
				Stop(b, k => true);
				if (b.awoken && !b.destroyed) Call(b, "OnDestroy");
				behaviours.Remove(b);
			}
			c.destroyed = true;
		}

		internal static void Stop(MonoBehaviour b, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines) if ((object)c.owner == b && which(c)) c.done = true;
		}

		// Runs a coroutine to its next yield and records what it waits for.
		internal static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { more = false; Debug.LogException(e); }
			if (!more || c.done)
			{
				c.done = true;
				foreach (Coroutine p in coroutines.ToArray()) if (!p.done && p.wait == c) Step(p);
				return;
			}
			object y = c.routine.Current;
			if (y is IEnumerator) y = c.owner.StartCoroutine((IEnumerator)y, null);
			c.wait = y;
			c.frame = Time.frameCount;
			c.fixedStep = fixedSteps;
			if (y is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)y).m_Seconds;
		}

		internal static void RunCoroutines(int phase)
		{
			foreach (Coroutine c in coroutines.ToArray()) if (!c.done && Ready(c, phase)) Step(c);
			coroutines.RemoveAll(c => c.done);
		}
		static bool Ready(Coroutine c, int phase)
		{
			object w = c.wait;
			if (w is WaitForEndOfFrame) return phase == End;
			if (w is WaitForFixedUpdate) return phase == Fixed && fixedSteps > c.fixedStep;
			if (phase != Normal || Time.frameCount <= c.frame) return false;
			if (w is WaitForSeconds) return Time.time >= c.until;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		internal static void LoadLevel(string name, int index)
		{
			foreach (GameObject go in objects.ToArray())
				if ((object)go.transform.m_Parent == null && !go.keep && !go.isAsset) DestroyNow(go);
			Application.loadedLevelName = name;
			Time.levelStart = Time.m_Time;
			Host.loadedLevels.Add(name);
			// Unity loads a level from its scene file, but here the new level's objects come only
			// from the host's sceneBuilder, so with no sceneBuilder set nothing new is made.
			if (Host.sceneBuilder != null) Host.sceneBuilder(name);
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.m_GameObject.activeInHierarchy) Call(b, "OnLevelWasLoaded", index, true);
		}
	}
}
