// NGUI 2.x stand-in: UITweener and TweenAlpha/Position/Rotation/Scale/FOV interpolating over real time (NGUI's
// tweens ignore Time.timeScale), and TypewriterEffect with the game's ShowText/isFinished/finishLabel.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	float at;           // how far along, 0 to 1
	bool back;          // a PingPong on its way back
	float lastReal;

	void OnEnable () { lastReal = Time.realtimeSinceStartup; }

	// Moves along by the real seconds since the last frame over duration (a zero duration ends at once);
	// Once stops at the end, Loop starts again, PingPong turns round at each end.
	void Update ()
	{
		float now = Time.realtimeSinceStartup;
		float step = (duration > 0f) ? (now - lastReal) / duration : 1f;
		lastReal = now;
		at += back ? -step : step;
		if (style == Style.Once && at >= 1f)
		{
			Sample(1f, true);
			enabled = false;
			return;
		}
		if (style == Style.Loop) at = Mathf.Repeat(at, 1f);
		if (style == Style.PingPong)
			while (at > 1f || at < 0f) { at = (at > 1f) ? 2f - at : -at; back = !back; }
		Sample(at, false);
	}

	public void Sample (float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

	// To the end it is moving away from.
	public void Reset ()
	{
		at = back ? 1f : 0f;
		Sample(at, false);
	}

	abstract protected void OnUpdate (float factor, bool isFinished);

	// The tweener of type T on go (added if missing), restarted forwards once over duration.
	static public T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.at = 0f;
		comp.back = false;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	UIWidget mWidget;
	UIPanel mPanel;
	bool mCached = false;

	// The alpha of the object's UIPanel, or else of the first UIWidget in it or its children.
	public float alpha
	{
		get { Cache(); return (mWidget != null) ? mWidget.alpha : (mPanel != null) ? mPanel.alpha : 0f; }
		set { Cache(); if (mWidget != null) mWidget.alpha = value; else if (mPanel != null) mPanel.alpha = value; }
	}

	void Cache ()
	{
		if (mCached) return;
		mCached = true;
		mPanel = GetComponent<UIPanel>();
		if (mPanel == null) mWidget = GetComponentInChildren<UIWidget>();
	}

	protected override void OnUpdate (float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }

	static public TweenAlpha Begin (GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float factor, bool isFinished) { transform.localPosition = from * (1f - factor) + to * factor; }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate (float factor, bool isFinished) { transform.localScale = from * (1f - factor) + to * factor; }
}

public class TweenFOV : UITweener
{
	public float from = 45f;
	public float to = 45f;

	public float fov { get { return GetComponent<Camera>().fieldOfView; } set { GetComponent<Camera>().fieldOfView = value; } }

	protected override void OnUpdate (float factor, bool isFinished) { fov = Mathf.Lerp(from, to, factor); }

	static public TweenFOV Begin (GameObject go, float duration, float to)
	{
		TweenFOV comp = UITweener.Begin<TweenFOV>(go, duration);
		comp.from = comp.fov;
		comp.to = to;
		return comp;
	}
}

// Types the label's text one character a frame at most, charsPerSecond at most, on game time.
[RequireComponent(typeof(UILabel))]
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 40;
	string whole;       // the text to type; null before any
	int typed;          // how many of its characters the label shows
	float nextTime;     // when the next one may come

	// With no ShowText before Start, it types the label's own text.
	void Start () { if (whole == null) ShowText(GetComponent<UILabel>().text); }

	void Update ()
	{
		if (isFinished() || Time.time < nextTime) return;
		nextTime = Time.time + 1f / Mathf.Max(1, charsPerSecond);
		typed++;
		GetComponent<UILabel>().text = whole.Substring(0, typed);
	}

	// The game's addition: starts typing text from an empty label.
	public void ShowText (string text)
	{
		whole = text ?? "";
		typed = 0;
		nextTime = 0f;
		GetComponent<UILabel>().text = "";
	}

	public bool isFinished () { return whole == null || typed >= whole.Length; }

	// Shows the whole text at once.
	public void finishLabel ()
	{
		if (whole == null) return;
		typed = whole.Length;
		GetComponent<UILabel>().text = whole;
	}
}
