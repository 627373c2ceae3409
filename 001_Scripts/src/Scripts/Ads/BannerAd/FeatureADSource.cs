/*
 * Read-only record for the single feature ad: its texture, market link, web link and package name,
 * all set by the constructor and exposed through getters. FTBannerAdSource creates it, and
 * GameAdShow reads it.
 */
using UnityEngine;

namespace Lantevan.BannerAd
{
	public class FeatureADSource
	{
		private Texture2D _featureAd;

		private string _marketLink;

		private string _httpLink;

		private string _packageName;

		public Texture2D ad
		{
			get
			{
				return this._featureAd;
			}
		}

		public string marketLink
		{
			get
			{
				return this._marketLink;
			}
		}

		public string httpLink
		{
			get
			{
				return this._httpLink;
			}
		}

		public string packageName
		{
			get
			{
				return this._packageName;
			}
		}

		public FeatureADSource(Texture2D texture, string marketLink, string httpLink, string packageName)
		{
			this._featureAd = texture;
			this._marketLink = marketLink;
			this._httpLink = httpLink;
			this._packageName = packageName;
		}
	}
}
