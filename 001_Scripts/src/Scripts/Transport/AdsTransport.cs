/*
 * Fetches the list of game ad banners for a package name over HTTP and parses the JSON reply into
 * an AdsPackage. StartGetGameBannerAds runs the load coroutine on FTTransportManager's instance,
 * and callers read `ad` once that coroutine has finished. `ad` stays null while loading, after a
 * network error, or when the reply can't be parsed; the error is only logged. BannerAdRemote
 * supplies the package name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Lantevan.Transport
{
	public class AdsTransport
	{
		public static string BASE_URL = "http://ads.example:8080/ads-server/gamead?pname=";

		private AdsPackage _ad;

		public AdsPackage ad
		{
			get { return this._ad; }
		}

		public Coroutine StartGetGameBannerAds(BannerAdRemote remote)
		{
			return FTTransportManager.instance.StartCoroutine(this.LoadCoroutine(remote));
		}

		private IEnumerator LoadCoroutine(BannerAdRemote remote)
		{
			// Cleared first so that a pending or failed request never shows the previous result.
			this._ad = null;
			WWW www = new WWW(BASE_URL + remote.packageName);
			yield return www;
			if (www.error != null)
			{
				Debug.Log(www.error);
				yield break;
			}
			try
			{
				this._ad = JsonMapper.ToObject<AdsPackage>(www.text);
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
		}
	}

	// The request: whose ads to send.
	public class BannerAdRemote
	{
		public string packageName = PlatformUtil.packageName;
	}

	public class AdsPackage
	{
		public List<GameAdBanner> ads = new List<GameAdBanner>();
	}

	public class GameAdBanner
	{
		public string packageName;
		public string gameName;
		public string desc;
		public string marketLink;
		public string httpLink;
		public string featureHLink;
		public string featureSLink;
		public string bannerLink;
		public string iconLink;
	}
}
