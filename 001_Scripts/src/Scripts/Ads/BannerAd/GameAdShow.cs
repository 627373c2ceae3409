/*
 * Shows the feature ad full screen with close and download buttons, and counts how often it is
 * shown. Awake loads the local ad info package and copies the feature ad's texture, links and
 * package name from the shared source, plus the matching local record. Hide only sets a flag, and
 * Update deactivates the object on the next frame; releasing Escape sets the same flag. OnDestroy
 * saves the package and PlayerPrefs, so changed counts persist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lantevan.Base;
using Lantevan.BannerAd;

[AddComponentMenu("BannerAd/GameAdShow")]
public class GameAdShow : MonoBehaviour
{
	public Texture2D closeNormal;

	public Texture2D closePress;

	public Texture2D downLoadNormal;

	public Texture2D downLoadPress;

	private Texture2D _displayAds;

	private GUIButton _close;

	private GUIButton _downLoad;

	private LocalAdInfoPackage _adInfoPkg;

	private LocalAdInfo _featureAdInfo;

	private string _packageName;

	private string _marketLink;

	private string _httpLink;

	private bool _needHide;

	public float scale = 1f;

	public bool autoAddShowCount = true;

	private void Awake()
	{
		this._close = new GUIButton();
		this._downLoad = new GUIButton();
		this._adInfoPkg = LocalAdInfoPackage.LoadLocalAdInfoPackage();
		if (FTBannerAdSource.instance == null)
		{
			DebugUtil.Log("BannerAd Source is Null");
			return;
		}
		FeatureADSource featureAd = FTBannerAdSource.instance.featureAd;
		if (featureAd != null && this._adInfoPkg != null)
		{
			this._displayAds = featureAd.ad;
			// Contains returns the stored record for this package, not a bool; the null checks
			// below cover the case where no record comes back.
			this._featureAdInfo = this._adInfoPkg.Contains(featureAd.packageName);
			this._marketLink = featureAd.marketLink;
			this._httpLink = featureAd.httpLink;
			this._packageName = featureAd.packageName;
		}
		this._needHide = false;

    }

	public void Show()
	{
		// Activation runs OnEnable first, which requests a hide when there is no local record. The
		// flag reset below then clears that request whenever a texture exists.
		base.gameObject.SetActive(true);
		if (this._displayAds == null)
		{
			this.Hide();
			return;
		}
		this._needHide = false;
		if (this.autoAddShowCount)
		{
			this.AddShowCount();
		}
	}

	public void Hide()
	{
		this._needHide = true;
	}

	public void AddShowCount()
	{
		if (this._featureAdInfo != null)
		{
			this._featureAdInfo.showCount++;
		}
	}

	private void OnDestroy()
	{
		if (this._adInfoPkg != null)
		{
			this._adInfoPkg.Save();
		}
		PlayerPrefs.Save();
	}

	private void OnEnable()
	{
		if (this._featureAdInfo == null)
		{
			this.Hide();
		}
	}

	private void OnGUI()
	{
		if (this._displayAds != null)
		{
			float x = base.transform.position.x;
			float y = base.transform.position.y;
			Matrix4x4 matrix = GUI.matrix;
			// The translation centers the scaled ad. With a 1280-pixel screen, an 800-unit-wide
			// ad, scale 1 and rateX 1, the offset is (1280 - 800) / 2 = 240.
			GUI.matrix = Matrix4x4.TRS(new Vector3((Screen.width - this._displayAds.width * this.scale * ScreenUtil.rateX) / 2f, (Screen.height - this._displayAds.height * this.scale * ScreenUtil.rateY) / 2f, 0f), Quaternion.identity, new Vector3(ScreenUtil.rateX * this.scale, ScreenUtil.rateY * this.scale, 1f));
			GUISupport.DrawTexture(this._displayAds, x, y, ScreenUtil.STANDARD_WIDTH, ScreenUtil.STANDARD_HEIGHT, 1f);
			// The close button's offset depends on orientation: 323 units in portrait and 700 in
			// landscape.
			if (this._close.OnGUI(this.closeNormal, this.closePress, x + (ScreenUtil.isPortrait ? 323 : 700), y, this.closeNormal.width, this.closeNormal.height))
			{
				this.Hide();
			}
			if (this._downLoad.OnGUI(this.downLoadNormal, this.downLoadPress, x + (ScreenUtil.STANDARD_WIDTH / 2 - this.downLoadNormal.width / 2), y + (ScreenUtil.STANDARD_HEIGHT * 3 / 4) + (ScreenUtil.isPortrait ? 50 : 0), this.downLoadNormal.width, this.downLoadNormal.height))
			{
				Application.OpenURL(this._marketLink);
				if (this._featureAdInfo != null)
				{
					// A download click overwrites the show count with 6 instead of incrementing
					// it.
					this._featureAdInfo.showCount = 6;
				}
				this.Hide();
				AndroidUtil.SubmitClickFeature(this._packageName);
			}
			GUI.matrix = matrix;
		}
	}

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			this._needHide = true;
		}
		if (this._needHide)
		{
			base.gameObject.SetActive(false);
		}
	}

	public IEnumerator LoadAdsFromDisk()
	{
		bool isPortrait = ScreenUtil.isPortrait;
		if (this._featureAdInfo != null)
		{
			var path = GameADContacts.GenerateSavePathBy(this._featureAdInfo.packageName, isPortrait);
			if (path != null && path.Length > 0)
			{
				WWW www = new WWW("file://" + path);
				// Polls once per frame until the file read finishes.
				while (!www.isDone)
				{
					yield return 0;
				}
				if (www.error != null)
				{
					Debug.Log(www.error);
				}
				else
				{
					this._displayAds = www.texture;
				}
			}
			// If no texture came from disk, the record is removed from a freshly loaded package
			// and that package is saved. The cached record is then cleared, so later counting and
			// OnEnable treat the ad as absent.
			if (this._displayAds == null)
			{
				LocalAdInfoPackage localAdInfoPackage = LocalAdInfoPackage.LoadLocalAdInfoPackage();
				localAdInfoPackage.Remove(this._featureAdInfo);
				localAdInfoPackage.Save();
				Debug.Log("no ads in disk cache");
				this._featureAdInfo = null;
				PlayerPrefs.Save();
			}
		}
		else
		{
			Debug.Log("Maybe something is wrong...no feature ad at current...");
			yield break;
		}
	}
}
