/*
 * Shows one randomly chosen entry from the shared banner list as a clickable IMGUI ad at the
 * transform's position. Refresh picks the entry. Show picks again and enables the component so
 * that OnGUI runs, and Hide disables it. A click anywhere on the ad opens the entry's market link
 * and reports the click with the entry's package name.
 */
using UnityEngine;
using System.Collections.Generic;
using Lantevan.Base;
using Lantevan.BannerAd;

[AddComponentMenu("BannerAd/SlidAd")]
public class FTSlideAd : MonoBehaviour
{
	public Texture2D background;

	public Texture2D downloadNormal;

	public Texture2D downloadPress;

	public Font titleFont;

	public Font desFont;

	public float scale = 1f;

	private List<BannerAdSource> _src;

	private BannerAdSource _current;

	private GUIButton _download;

	private GUIStyle _desStyle;

	private GUIStyle _titleStyle;

	private void Awake()
	{
		if (FTBannerAdSource.instance != null)
		{
			this._src = FTBannerAdSource.instance.icons;
		}
		this._desStyle = new GUIStyle();
		this._desStyle.font = this.desFont;
		this._desStyle.normal.textColor = Color.white;
		this._titleStyle = new GUIStyle();
		this._titleStyle.font = this.titleFont;
		this._titleStyle.normal.textColor = Color.white;
		this._download = new GUIButton();
		this.Refresh();
	}

	public void Refresh()
	{
		if (this._src != null && this._src.Count > 0)
		{
			// Random.Range with ints excludes the upper bound, so the index stays inside the list.
			// With an empty or missing list, the previous choice is kept.
			this._current = this._src[Random.Range(0, this._src.Count)];
			return;
		}
		Debug.LogWarning("Can not get slide ads");
	}

	public void Show()
	{
		this.Refresh();
		base.enabled = true;
	}

	public void Hide()
	{
		base.enabled = false;
	}

	private void OnGUI()
	{
		if (this._current == null)
		{
			return;
		}
		// The transform's x and y are used directly as GUI coordinates in standard units, before
		// scaling.
		float x = base.transform.position.x;
		float y = base.transform.position.y;
		Matrix4x4 matrix = GUI.matrix;
		if (this._current.isBannerBar)
		{
			this.DrawSlideAdWithBanner(x, y);
		}
		else
		{
			this.DrawSlideAdWithText(x, y);
		}
		GUI.matrix = matrix;
	}

	private void DrawSlideAdWithText(float x, float y)
	{
		// scale shrinks or enlarges the whole ad on top of the screen-rate scaling.
		GUI.matrix = Matrix4x4.Scale(new Vector3(ScreenUtil.rateX * this.scale, ScreenUtil.rateY * this.scale, 1f));
		GUISupport.DrawTexture(this.background, x, y, 1f);
		GUISupport.DrawTexture(this._current.icon, x + 8f, y + 5f, 1f);
		GUI.Label(new Rect(x + 130f, y + 20f, 400f, 100f), this._current.gameName, this._titleStyle);
		GUI.Label(new Rect(x + 130f, y + 50f, 400f, 100f), this._current.desc, this._desStyle);
		// The download button is drawn for its normal and pressed looks, but its result is not
		// read; the full-size invisible button below handles the click.
		this._download.OnGUI(this.downloadNormal, this.downloadPress, x + 370f, y + 65f);
		if (GUI.Button(new Rect(x, y, this.background.width, this.background.height), GUIContent.none, GUIStyle.none))
		{
			Application.OpenURL(this._current.marketLink);
			AndroidUtil.SubmitClickBanner(this._current.packageName);
		}
	}

	private void DrawSlideAdWithBanner(float x, float y)
	{
		GUI.matrix = Matrix4x4.Scale(new Vector3(ScreenUtil.rateX * this.scale, ScreenUtil.rateY * this.scale, 1f));
		GUISupport.DrawTexture(this._current.icon, x, y, 1f);
		if (GUI.Button(new Rect(x, y, this._current.icon.width, this._current.icon.height), GUIContent.none, GUIStyle.none))
		{
			Application.OpenURL(this._current.marketLink);
			AndroidUtil.SubmitClickBanner(this._current.packageName);
		}
	}
}
