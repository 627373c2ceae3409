/*
 * Keeps one shared registry of house ads: banner entries added through AddBannerAds, and a single
 * feature ad that each SetFeatureAd call replaces. The dialogs and the slide ad read the list
 * through icons, which returns the live list, so entries added later still reach them.
 */
using UnityEngine;
using System.Collections.Generic;
using Lantevan.BannerAd;

public class FTBannerAdSource
{
	private static FTBannerAdSource _instance;

	private List<BannerAdSource> _bannerAds;

	private FeatureADSource _featureAdSrc;

	public static FTBannerAdSource instance
	{
		get
		{
			return FTBannerAdSource._instance;
		}
	}

	public FeatureADSource featureAd
	{
		get
		{
			return this._featureAdSrc;
		}
	}

	static FTBannerAdSource()
	{
		if (FTBannerAdSource._instance == null)
		{
			FTBannerAdSource._instance = new FTBannerAdSource();
		}
	}

	public FTBannerAdSource()
	{
		this._bannerAds = new List<BannerAdSource>();
	}

	public void SetFeatureAd(Texture2D tex, string marketLink, string httpLink, string packageName)
	{
		this._featureAdSrc = new FeatureADSource(tex, marketLink, httpLink, packageName);
	}

	public void AddBannerAds(BannerAdSource src)
	{
		this._bannerAds.Add(src);
	}

	public List<BannerAdSource> icons
	{
		get
		{
			return this._bannerAds;
		}
	}
}
