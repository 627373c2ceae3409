// Engine stand-in: Unity's Input (keys, mouse and touches as the host sets them; Down/Up only in the frame of the change).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public sealed class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static List<KeyValuePair<KeyCode, bool>> pending = new List<KeyValuePair<KeyCode, bool>>();
		internal static Touch[] m_Touches = new Touch[0];
		internal static Touch[] newTouches;

		// Called by the host at the start of a frame.
		internal static void NextFrame()
		{
			down.Clear(); up.Clear();
			foreach (KeyValuePair<KeyCode, bool> p in pending)
			{
				if (p.Value && held.Add(p.Key)) down.Add(p.Key);
				if (!p.Value && held.Remove(p.Key)) up.Add(p.Key);
			}
			pending.Clear();
			if (newTouches != null) { m_Touches = newTouches; newTouches = null; return; }
			List<Touch> left = new List<Touch>();
			foreach (Touch t in m_Touches)
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
				Touch s = t; s.phase = TouchPhase.Stationary; s.deltaPosition = Vector2.zero;
				left.Add(s);
			}
			m_Touches = left.ToArray();
		}
		internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); pending.Clear(); m_Touches = new Touch[0]; newTouches = null; mousePosition = Vector3.zero; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		/// <summary>
		/// This changes only when the host calls SetMouse, unlike Unity's, which follows the real
		/// pointer.
		/// </summary>
		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get { return (Touch[])m_Touches.Clone(); } }
	}
}
