// NGUI 2.x stand-in: UIRoot (with the game's GetFixedWidth/GetFixedPosition/GetOriginalPosition), UIPanel, UIGrid,
// UIDraggablePanel (with the game's dragListener), SpringPanel and UIScrollBar; layout only, no rendering or clipping.
using UnityEngine;
using System.Collections.Generic;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	// The UI's height in its own units (the game's roots are of fixed size).
	public int activeHeight { get { return Mathf.Max(2, manualHeight); } }

	void Start () { Update(); }

	// Scales the root so that activeHeight units span the screen's height.
	void Update ()
	{
		float s = 2f / activeHeight;
		transform.localScale = new Vector3(s, s, s);
	}

	// The UI's width in its units.
	public float GetFixedWidth () { return activeHeight * (float)Screen.width / Screen.height; }

	// A world position in the root's units with x from the screen's left edge (the layout expressions' "w-197" mirrors
	// "197"); GetOriginalPosition is the inverse.
	public Vector3 GetFixedPosition (Vector3 world) { return transform.InverseTransformPoint(world) + new Vector3(GetFixedWidth() / 2f, 0f, 0f); }

	public Vector3 GetOriginalPosition (Vector3 fixedPosition) { return transform.TransformPoint(fixedPosition - new Vector3(GetFixedWidth() / 2f, 0f, 0f)); }
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	// Centre x, y and size z, w of the clipped area, in the panel's space.
	public Vector4 clipRange;
	public Vector2 clipSoftness = new Vector2(40f, 40f);
	public List<UIWidget> widgets = new List<UIWidget>();

	public Transform cachedTransform { get { return transform; } }

	public void AddWidget (UIWidget w) { if (w != null && !widgets.Contains(w)) widgets.Add(w); }

	public void RemoveWidget (UIWidget w) { widgets.Remove(w); }

	// Drops destroyed widgets and takes in the children whose nearest panel is this one.
	public void Refresh ()
	{
		widgets.RemoveAll(w => w == null);
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>()) if (w.panel == this) AddWidget(w);
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;
	bool mStarted = false;

	void Start () { mStarted = true; Reposition(); }

	void Update () { if (repositionNow) { repositionNow = false; Reposition(); } }

	// Puts the active children in cells from the grid's origin, rightwards then downwards (before Start: on Start).
	public void Reposition ()
	{
		if (!mStarted) { repositionNow = true; return; }
		Transform myTrans = transform;
		int x = 0, y = 0;
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!NGUITools.GetActive(t.gameObject)) continue;
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) : new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public delegate void DragListener (float rate);

	// The game's addition: told the scroll position (0: content start at the view's edge, 1: content end) when the panel moves.
	public DragListener dragListener;

	// Moves the content by relative (panel units); the clipped view keeps its place on screen.
	public void MoveRelative (Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = GetComponent<UIPanel>();
		Vector4 cr = p.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		p.clipRange = cr;
		UpdateScrollbars();
	}

	// Measures the children's widgets against the clip along the axis where the content overflows more.
	public void UpdateScrollbars ()
	{
		if (dragListener == null) return;
		Vector4 cr = GetComponent<UIPanel>().clipRange;
		Vector2 lo = new Vector2(float.MaxValue, float.MaxValue), hi = -lo;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			Vector2 po = w.pivotOffset, rs = w.relativeSize;
			for (int c = 0; c < 4; ++c)
			{
				Vector3 p = transform.InverseTransformPoint(w.cachedTransform.TransformPoint(
					new Vector3((po.x + (c & 1)) * rs.x, (po.y - (c >> 1)) * rs.y, 0f)));
				lo = new Vector2(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y));
				hi = new Vector2(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y));
			}
		}
		float overX = (hi.x - lo.x) - cr.z, overY = (hi.y - lo.y) - cr.w;
		float rate = 0f;
		if (overY >= overX && overY > 0f) rate = (hi.y - (cr.y + cr.w * 0.5f)) / overY;
		else if (overX > 0f) rate = ((cr.x - cr.z * 0.5f) - lo.x) / overX;
		dragListener(rate);
	}
}

// Slides its panel to target on real time: each frame strength * seconds of the way left, the clip going the other
// way so that the view stays; it stops on arrival (within a hundredth), or when the game disables it.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength;
	float lastReal;

	void OnEnable () { lastReal = Time.realtimeSinceStartup; }

	void Update ()
	{
		float now = Time.realtimeSinceStartup;
		Vector3 left = target - transform.localPosition;
		Vector3 move = left * Mathf.Clamp01(strength * (now - lastReal));
		lastReal = now;
		if ((left - move).magnitude < 0.01f) { move = left; enabled = false; }
		transform.localPosition += move;
		UIPanel p = GetComponent<UIPanel>();
		Vector4 clip = p.clipRange;
		clip.x -= move.x;
		clip.y -= move.y;
		p.clipRange = clip;
		if (GetComponent<UIDraggablePanel>() != null) GetComponent<UIDraggablePanel>().UpdateScrollbars();
	}

	static public SpringPanel Begin (GameObject go, Vector3 pos, float strength)
	{
		if (go.GetComponent<SpringPanel>() == null) go.AddComponent<SpringPanel>();
		SpringPanel sp = go.GetComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}

public class UIScrollBar : MonoBehaviour
{
	// The bar is drawn by NGUI from its panel's scroll; nothing is drawn here.
	public void ForceUpdate ()
	{
	}
}
