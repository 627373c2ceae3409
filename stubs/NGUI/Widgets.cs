// NGUI 2.x stand-in: the widgets (UIWidget, UISprite, UILabel, UITexture), the atlas and the font they read.
// Widgets are data: no geometry or draw calls; sizes come from the transform scale and the font metrics.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	UIPanel mPanel;

	public float alpha { get { return color.a; } set { color.a = value; } }

	public Transform cachedTransform { get { return transform; } }

	// The nearest UIPanel above the widget, which then lists it.
	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
				if (mPanel != null) mPanel.AddWidget(this);
			}
			return mPanel;
		}
		set { mPanel = value; }
	}

	// The top-left corner's offset from the pivot in units of the widget's size, as in 2.x: Center = (-0.5, 0.5).
	public Vector2 pivotOffset { get { int p = (int)pivot; return new Vector2((p % 3) * -0.5f, (p / 3) * 0.5f); } }

	// Size in units of the transform's scale.
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	// No geometry to rebuild here: an enabled, active widget is listed again by its panel.
	public virtual void MarkAsChanged ()
	{
		if (mPanel != null && enabled && NGUITools.GetActive(gameObject)) mPanel.AddWidget(this);
	}

	public virtual void MakePixelPerfect ()
	{
		Transform t = cachedTransform;
		Vector3 p = t.localPosition, s = t.localScale;
		t.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
		t.localScale = new Vector3(Mathf.Round(s.x), Mathf.Round(s.y), 1f);
	}
}

public class UISprite : UIWidget
{
	public string spriteName;

	// No atlas images here: every sprite is a unit square.
	public Rect innerUV { get { return new Rect(0f, 0f, 1f, 1f); } }
}

public class UILabel : UIWidget
{
	public UIFont font;
	public int lineWidth;
	string mText = "";

	public string text { get { return mText; } set { if (value != null) mText = value; } }

	// Printed size in units of the font size (the transform's scale), as 2.x measures it: x the widest line
	// after wrapping at lineWidth, y the number of lines.
	public override Vector2 relativeSize
	{
		get
		{
			string s = mText.Replace("\\n", "\n");
			if (s.Length == 0) return Vector2.one;
			float adv = (font != null) ? font.advance / (float)font.size : 0.5f;
			float scale = cachedTransform.localScale.x;
			int maxChars = (lineWidth > 0 && scale > 0f) ? Mathf.Max(1, Mathf.FloorToInt(lineWidth / scale / adv)) : int.MaxValue;
			int lines = 0, widest = 0;
			foreach (string para in s.Split('\n'))
			{
				int len = 0;
				++lines;
				foreach (string word in para.Split(' '))
				{
					int need = (len == 0) ? word.Length : len + 1 + word.Length;
					if (len > 0 && need > maxChars) { widest = Mathf.Max(widest, len); ++lines; len = word.Length; }
					else len = need;
				}
				widest = Mathf.Max(widest, len);
			}
			return new Vector2(Mathf.Max(widest * adv, (scale > 1f) ? lineWidth / scale : 1f), lines);
		}
	}
}

public class UITexture : UIWidget { }

// Only held in a field (WeaponManagerLogic.weaponAtlas): no images here.
public class UIAtlas : MonoBehaviour { }

public class UIFont : MonoBehaviour
{
	public int size = 16;
	// One advance for every glyph, in pixels: no glyph table here.
	public int advance = 8;
}
