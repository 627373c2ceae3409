// Engine stand-in: Unity's immediate-mode GUI for OnGUI (GUI, GUIStyle, GUIContent), with no drawing: a GUI.Button
// answers the click the host gives (UnityHost.GUIHost), and the texts drawn are kept for the host to read.
using System.Collections.Generic;
using UnityEngine;
using UnityHost;

namespace UnityEngine
{
	public class GUIContent
	{
		public static GUIContent none = new GUIContent();
		public string text = "";
	}

	public class GUIStyleState
	{
		public Color textColor;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public static GUIStyle none = new GUIStyle();
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public TextClipping clipping;
	}

	public class GUI
	{
		static Matrix4x4 m_Matrix = Matrix4x4.identity;
		static Color m_Color = Color.white;
		// Each OnGUI pass starts from the identity matrix and white, as in Unity.
		public static Matrix4x4 matrix { get { GUIHost.Begin(); return m_Matrix; } set { GUIHost.Begin(); m_Matrix = value; } }
		public static Color color { get { GUIHost.Begin(); return m_Color; } set { GUIHost.Begin(); m_Color = value; } }
		public static int depth;

		public static bool Button(Rect position, string text, GUIStyle style) { GUIHost.Draw(text); return GUIHost.Hit(position); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return GUIHost.Hit(position); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Button(position, content.text, style); }
		public static void Label(Rect position, string text, GUIStyle style) { GUIHost.Draw(text); }
		/// <summary>
		/// Gives back text unchanged: no typing reaches this stub, while Unity's field returns the
		/// edited text.
		/// </summary>
		public static string TextField(Rect position, string text) { GUIHost.Draw(text); return text; }
		public static void DrawTexture(Rect position, Texture image) { GUIHost.Begin(); }

		internal static void Restart() { m_Matrix = Matrix4x4.identity; m_Color = Color.white; }
	}
}

namespace UnityHost
{
	// Host side of OnGUI: a click for the next frame's GUI.Buttons, and the texts drawn in the last frame.
	public static class GUIHost
	{
		static List<string> drawn = new List<string>();
		static Vector2? click;
		static int clickFrame, frame = -1;

		// screenPoint: GUI coordinates of the screen (pixels from the top-left). The first GUI.Button of the next
		// frame whose rect, through GUI.matrix, holds it answers true; the click is gone after that frame.
		public static void Click(Vector2 screenPoint) { click = screenPoint; clickFrame = Time.frameCount; }

		public static List<string> labels { get { if (frame != Time.frameCount) drawn.Clear(); return drawn; } }

		// Called by Host.Reset.
		internal static void Reset() { click = null; frame = -1; drawn.Clear(); GUI.Restart(); GUI.depth = 0; }

		internal static void Begin()
		{
			if (frame == Time.frameCount) return;
			frame = Time.frameCount;
			drawn.Clear();
			GUI.Restart();
		}
		internal static void Draw(string text) { Begin(); if (!string.IsNullOrEmpty(text)) drawn.Add(text); }
		internal static bool Hit(Rect r)
		{
			Begin();
			if (click == null || frame != clickFrame + 1) return false;
			Vector3 p = GUI.matrix.inverse.MultiplyPoint(new Vector3(click.Value.x, click.Value.y, 0f));
			if (!r.Contains(new Vector2(p.x, p.y))) return false;
			click = null;
			return true;
		}
	}
}
