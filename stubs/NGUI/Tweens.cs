// NGUI 2.x stand-in: UITweener and TweenAlpha/Position/Rotation/Scale/FOV interpolating over real time (NGUI's
// default ignores Time.timeScale), and TypewriterEffect with the game's ShowText/isFinished/finishLabel.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float mLast = -1f;

	protected virtual void OnEnable () { mLast = Time.realtimeSinceStartup; }

	// Real seconds since the last call (at most 1).
	protected float UpdateRealTimeDelta ()
	{
		float now = Time.realtimeSinceStartup;
		float delta = (mLast < 0f) ? 0f : Mathf.Clamp(now - mLast, 0f, 1f);
		mLast = now;
		return delta;
	}
}

public abstract class UITweener : IgnoreTimeScale
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	float mFactor = 0f;
	float mDirection = 1f;

	void Start () { Update(); }

	// Advances the factor by real time over duration; Once stops at the end, Loop wraps, PingPong turns back.
	void Update ()
	{
		mFactor += mDirection * ((duration > 0f) ? 1f / duration : 1000f) * UpdateRealTimeDelta();
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = -mDirection; }
		}
		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
		}
		else Sample(mFactor, false);
	}

	public void Sample (float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

	// Back to the start of the current direction.
	public void Reset ()
	{
		mFactor = (mDirection < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	abstract protected void OnUpdate (float factor, bool isFinished);

	// The tweener of type T on go (added if missing), restarted forwards once over duration.
	static public T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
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
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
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
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

// Types the label's text a character at a time (four times slower after . ! ? and line breaks), on game time.
[RequireComponent(typeof(UILabel))]
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 40;
	UILabel mLabel;
	string mText;
	int mOffset = 0;
	float mNextChar = 0f;

	// With no ShowText before Start, it types the label's own text.
	void Start () { if (mText == null) ShowText(GetComponent<UILabel>().text); }

	void Update ()
	{
		if (mText == null || mOffset >= mText.Length || mNextChar > Time.time) return;
		mNextChar = Time.time + 1f / Mathf.Max(1, charsPerSecond);
		mLabel.text = mText.Substring(0, ++mOffset);
	}

	// The game's addition: starts typing text from an empty label.
	public void ShowText (string text)
	{
		if (mLabel == null) mLabel = GetComponent<UILabel>();
		mText = text ?? "";
		mOffset = 0;
		mNextChar = 0f;
		mLabel.text = "";
	}

	public bool isFinished () { return mText == null || mOffset >= mText.Length; }

	// Shows the whole text at once.
	public void finishLabel ()
	{
		if (mText == null) return;
		mOffset = mText.Length;
		mLabel.text = mText;
	}
}
