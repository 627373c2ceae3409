/*
 * Draws a landscape quit-confirmation dialog with IMGUI that promotes up to two entries from the
 * shared banner list. Awake builds the text and button styles, caches the list and sets the
 * object's active state from showOnAwake. Show reactivates the object only when there is something
 * to promote. Each OnGUI pass lays out the background, title, items and buttons in
 * standard-resolution coordinates under a scaling matrix. Yes quits the application, while No and
 * the corner hit area deactivate the object.
 */
using UnityEngine;
using System.Collections.Generic;
using Lantevan.Base;
using Lantevan.BannerAd;

[AddComponentMenu("BannerAd/ExitDialog_Landscape")]
public class FTExitDialogAdLandscape : MonoBehaviour
{
	public Texture2D background;

	public Texture2D itemBackground;

	public Texture2D button;

	public Texture2D okButton;

	public Font titleFont;

	public Font desFont;

	private GUIStyle _desStyle;

	private GUIStyle _titleStyle;

	private List<BannerAdSource> _src;

	public bool showOnAwake;

	private GUIStyle _buttonStyle;

	private void Awake()
	{
		this._desStyle = new GUIStyle();
		this._desStyle.font = this.desFont;
		this._desStyle.normal.textColor = Color.black;
		this._titleStyle = new GUIStyle();
		this._titleStyle.font = this.titleFont;
		this._titleStyle.normal.textColor = Color.black;
		// The list reference is cached, not copied, so banners added to the source after Awake are
		// still drawn.
		if (FTBannerAdSource.instance != null)
		{
			this._src = FTBannerAdSource.instance.icons;
		}
		this._buttonStyle = new GUIStyle();
		this._buttonStyle.font = this.desFont;
		this._buttonStyle.normal.textColor = Color.black;
		this._buttonStyle.normal.background = this.okButton;
		this._buttonStyle.alignment = TextAnchor.MiddleCenter;
		// With showOnAwake false the object is deactivated at once, so OnGUI does not run until
		// Show is called.
		base.gameObject.active = this.showOnAwake;
	}

	public bool Show()
	{
		// Refuses to open when there is nothing to promote, and the false result tells the caller
		// the dialog stayed hidden.
		if (this._src == null || this._src.Count == 0)
		{
			return false;
		}
		base.gameObject.SetActive(true);
		return true;
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	private void OnGUI()
	{
		if (this._src == null || this._src.Count == 0)
		{
			return;
		}
		Matrix4x4 matrix = GUI.matrix;
		float midX = ScreenUtil.STANDARD_WIDTH / 2;
		float midY = ScreenUtil.STANDARD_HEIGHT / 2;
		// Coordinates below are in standard-resolution units and the scale maps them to the real
		// screen. The saved matrix is put back at the end so other GUI code is not affected.
		GUI.matrix = Matrix4x4.Scale(new Vector3(ScreenUtil.rateX, ScreenUtil.rateY, 1f));
		GUISupport.DrawTextureMiddle(this.background, midX, midY, 1f, 1.2f);
		this.DrawTitle(midX - 130f, midY - 190f);
		// Only the first two entries are drawn; with three or more, the rest are ignored.
		if (this._src.Count == 1)
		{
			this.DrawItem(midX, midY - 70f, this._src[0]);
		}
		else
		{
			this.DrawItem(midX, midY - 70f, this._src[0]);
			this.DrawItem(midX, midY + 80f, this._src[1]);
		}
		this.DrawYesButton(midX - 150f, midY + 190f, 100f, 50f);
		this.DrawNoButton(midX + 150f, midY + 190f, 100f, 50f);
		// Invisible hit area near the dialog's top-right corner that hides the dialog.
		if (GUI.Button(new Rect(midX + 290f, midY - 210f, 50f, 50f), GUIContent.none, GUIStyle.none))
		{
			this.Hide();
		}
		GUI.matrix = matrix;
	}

	/// <summary>
	/// Centers the texture on (midX, midY) at its own pixel size; a 200x100 texture at (400, 300)
	/// is drawn from (300, 250).
	/// </summary>
	private void DrawTextureMiddle(Texture2D tex, float midX, float midY)
	{
		GUISupport.DrawTexture(tex, midX - tex.width / 2, midY - tex.height / 2, 1f);
	}

	private void DrawItem(float midX, float midY, BannerAdSource src)
	{
		this.DrawTextureMiddle(this.itemBackground, midX, midY);
		if (src.isBannerBar)
		{
			this.DrawItemWithBanner(midX, midY, src);
			return;
		}
		this.DrawItemWithText(midX, midY, src);
	}

	private void DrawItemWithBanner(float midX, float midY, BannerAdSource src)
	{
		GUISupport.DrawTextureMiddle(src.icon, midX, midY, 1f, 1f);
		int width = src.icon.width;
		int height = src.icon.height;
		if (GUI.Button(new Rect(midX - width / 2, midY - height / 2, width, height), GUIContent.none, GUIStyle.none))
		{
			Application.OpenURL(src.marketLink);
		}
	}

	private void DrawItemWithText(float midX, float midY, BannerAdSource src)
	{
		this.DrawDownLoad(midX + 100f, midY + 45f, src);
		this.DrawTextureMiddle(src.icon, midX - 200f, midY);
		GUI.Label(new Rect(midX - 120f, midY - 45f, 400f, 50f), src.gameName, this._titleStyle);
		GUI.Label(new Rect(midX - 120f, midY - 10f, 600f, 50f), src.desc, this._desStyle);
	}

	private void DrawDownLoad(float midX, float midY, BannerAdSource src)
	{
		if (GUI.Button(new Rect(midX - this.button.width / 2, midY - this.button.height / 2, this.button.width, this.button.height), this.button, GUIStyle.none))
		{
			Application.OpenURL(src.marketLink);
		}
		GUI.Label(new Rect(midX - 50f, midY - 10f, 200f, 200f), "Download", this._desStyle);
	}

	private void DrawYesButton(float midX, float midY, float width, float height)
	{
		width *= 1.2f;
		if (GUI.Button(new Rect(midX - width / 2f, midY - height / 2f, width, height), "Yes", this._buttonStyle))
		{
			Application.Quit();
		}
	}

	private void DrawNoButton(float midX, float midY, float width, float height)
	{
		width *= 1.2f;
		if (GUI.Button(new Rect(midX - width / 2f, midY - height / 2f, width, height), "No", this._buttonStyle))
		{
			base.gameObject.active = false;
		}
	}

	private void DrawTitle(float x, float y)
	{
		// The title is drawn white, but the same style draws item names in black later in this
		// pass, so the color is set back right after.
		this._titleStyle.normal.textColor = Color.white;
		GUI.Label(new Rect(x, y, 400f, 200f), "Are you sure to QUIT?", this._titleStyle);
		this._titleStyle.normal.textColor = Color.black;
	}
}
