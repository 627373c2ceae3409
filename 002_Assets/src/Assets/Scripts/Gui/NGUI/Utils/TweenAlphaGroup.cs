using UnityEngine;

/// <summary>
/// Tween the object's alpha factor.
/// </summary>

[AddComponentMenu("NGUI/Tween/AlphaGroup")]
public class TweenAlphaGroup : UITweener
{
	/// <summary>
	/// Tween-able alpha factor, in case you want to use it in your own tweens.
	/// </summary>

	public float alpha
	{
		get
		{
			if (mWidgets != null && mWidgets.Length > 0)
			{
				return mWidgets[0].alpha;
			}
			else if (mPanel != null)
			{
				return mPanel.alpha;
			}
			return 0;
		}
		set
		{
			if (mWidgets != null && mWidgets.Length > 0)
			{
				foreach (UIWidget widget in mWidgets) {
					widget.alpha = value;
				}
			}
			else if (mPanel != null)
			{
				mPanel.alpha = value;
			}
		}
	}
	
	private Transform mTrans;
	
	private UIWidget[] mWidgets;

	private UIPanel mPanel;
	
	public float from = 1.0f;
	
	public float to = 1.0f;

	/// <summary>
	/// When a UIPanel is present, only its alpha is tweened. Otherwise the child widgets collected
	/// here are tweened, so widgets added later are not.
	/// </summary>
	void Awake ()
	{
		mPanel = GetComponent<UIPanel>();
		
		if (mPanel == null) {
			mWidgets = GetComponentsInChildren<UIWidget>();
		}
	}

	/// <summary>
	/// Tween the value.
	/// </summary>

	override protected void OnUpdate (float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenAlphaGroup Begin (GameObject go, float duration, float alpha)
	{
		TweenAlphaGroup comp = UITweener.Begin<TweenAlphaGroup>(go, duration);
		// Starts from the current alpha, so a new tween continues from where the last one stopped.
		comp.from = comp.alpha;
		comp.to = alpha;

		// A zero or negative duration applies the target at once and disables the tween.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
