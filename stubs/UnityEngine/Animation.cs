// Engine stand-in: Unity's legacy Animation, AnimationState, AnimationClip and AnimationEvent (no poses): states
// advance in time each frame (speed, wrap mode, queues) and fire their clips' events on the GameObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public float time;
		public int intParameter;
		public string functionName;
	}

	public sealed class AnimationClip : Object
	{
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public float length { get; internal set; }
		public WrapMode wrapMode;
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public sealed class AnimationState
	{
		internal AnimationClip m_Clip;
		internal bool queued, waiting;
		public string name;
		public bool enabled;
		public float speed = 1f, time;
		public WrapMode wrapMode;
		public float length { get { return m_Clip.length; } }
		public float normalizedTime { get { return length == 0f ? 0f : time / length; } set { time = value * length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		// Clips the host registered for every Animation (UnityHost.Host.RegisterClip).
		internal static Dictionary<string, AnimationClip> shared = new Dictionary<string, AnimationClip>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] List<AnimationState> states = new List<AnimationState>();
		[NonSerialized] bool started;

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationClip c = (AnimationClip)Instantiate(clip);
			c.name = newName;
			clips.RemoveAll(x => x.name == newName);
			clips.Add(c);
		}

		// The state of a clip this Animation has (its default clip, those added, then the host's), or null.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name && !x.queued);
				if (s != null) return s;
				AnimationClip c = clip != null && clip.name == name ? clip : clips.Find(x => x.name == name);
				if (c == null) shared.TryGetValue(name, out c);
				if (c == null) return null;
				states.Add(s = new AnimationState { name = name, m_Clip = c, wrapMode = c.wrapMode });
				return s;
			}
		}
		public IEnumerator GetEnumerator()
		{
			if (clip != null) _ = this[clip.name];
			foreach (AnimationClip c in clips) _ = this[c.name];
			foreach (string n in new List<string>(shared.Keys)) _ = this[n];
			return states.ToArray().GetEnumerator();
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public bool Play() { return clip != null && Play(clip.name); }
		// Stops the others; a state that is already playing goes on from where it is.
		public bool Play(string animation)
		{
			AnimationState p = Find(animation);
			if (p == null) return false;
			foreach (AnimationState s in states.ToArray()) if (s != p) Halt(s);
			p.enabled = true; p.waiting = false;
			return true;
		}
		// No poses to blend here: the state takes over at once.
		public void CrossFade(string animation) { Play(animation); }
		// A copy of the state that plays once all the others have stopped.
		public AnimationState PlayQueued(string animation)
		{
			AnimationState p = Find(animation);
			if (p == null) return null;
			AnimationState q = new AnimationState { name = animation + " (queued)", m_Clip = p.m_Clip, speed = p.speed, wrapMode = p.wrapMode, queued = true, waiting = true };
			states.Add(q);
			NextQueued();
			return q;
		}
		public void Stop() { states.RemoveAll(s => s.waiting); foreach (AnimationState s in states.ToArray()) Halt(s); }
		// Would pose the model at the states' current times: no model here.
		public void Sample() { }

		AnimationState Find(string animation)
		{
			AnimationState p = this[animation];
			if (p == null) Debug.LogWarning(name + " has no animation " + animation);
			return p;
		}
		void Halt(AnimationState s)
		{
			if (s.waiting) return;
			s.enabled = false; s.time = 0f;
			if (s.queued) states.Remove(s);
		}
		void NextQueued()
		{
			AnimationState q = states.Find(s => s.waiting);
			if (q != null && !states.Exists(s => s.enabled && !s.waiting)) { q.waiting = false; q.enabled = true; }
		}

		// One frame (run by the host after Update): times advance, events between the old and the new
		// time fire; a Default clip plays once, stopping and rewinding at its end, Loop and PingPong go round, ClampForever holds.
		internal void Step(float dt)
		{
			if (!started) { started = true; if (playAutomatically && clip != null && !isPlaying) Play(); }
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled || s.waiting || !states.Contains(s)) continue;
				WrapMode w = s.wrapMode;
				bool cycle = w == WrapMode.Loop || w == WrapMode.PingPong, once = !cycle && w != WrapMode.ClampForever;
				float L = s.length, t0 = s.time, t1 = t0 + dt * s.speed;
				bool end = once && t1 >= L;
				if (end) t1 = L;
				s.time = t1;
				foreach (AnimationEvent e in s.m_Clip.events.ToArray())
				{
					if (cycle && L > 0f)
						for (int k = (int)Math.Floor(t0 / L); k <= (int)Math.Floor(t1 / L); k++)
						{
							float a = k * L + (w == WrapMode.PingPong && k % 2 == 1 ? L - e.time : e.time);
							if (a >= t0 && a < t1) Fire(e);
						}
					else if (e.time >= t0 && (e.time < t1 || end && e.time <= L)) Fire(e);
				}
				if (destroyed || !gameObject.activeInHierarchy) return;
				if (end && s.time >= L) Halt(s);
			}
			NextQueued();
		}

		// Unity's AnimationEvent call: each script on the GameObject with the function gets the parameter its signature takes.
		void Fire(AnimationEvent e)
		{
			bool received = false;
			foreach (Component c in gameObject.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				MethodInfo m = (object)b == null || b.destroyed ? null : Engine.Find(b.GetType(), e.functionName, true);
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				Type t = ps.Length == 1 ? ps[0].ParameterType : null;
				object arg = t == typeof(int) ? e.intParameter : t != null && t.IsEnum ? Enum.ToObject(t, e.intParameter) : t == typeof(AnimationEvent) ? e : null;
				Engine.Call(b, e.functionName, arg, t != null);
				received = true;
			}
			if (!received) Debug.LogError("animation event " + e.functionName + ": no script on " + name + " has it");
		}

		internal static void StepAll(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Animation a in go.GetComponents<Animation>()) if (!a.destroyed && a.enabled) a.Step(dt);
		}
	}
}
