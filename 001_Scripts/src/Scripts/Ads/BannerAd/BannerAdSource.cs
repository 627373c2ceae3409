/*
 * Holds one banner ad as FTGameAdLoader builds it: its image, market and web links, package name,
 * description and game name. All of these are set once in the constructor and are read-only after
 * that.
 */
using UnityEngine;

namespace Lantevan.BannerAd
{
    public class BannerAdSource
    {
        private Texture2D _icon;
		private string _marketLink;
        private string _httpLink;
		private string _packageName;
        private string _desc;
        private string _gameName;
		
        /// <summary>
        /// True when the image came from the ad's bannerLink, false when it came from its iconLink.
        /// </summary>
        public readonly bool isBannerBar;

		public BannerAdSource(Texture2D tex, string marketLink,string httpLink, string packageName,string desc,string gameName,bool isBannerBar)
        {
            _icon = tex;
            _marketLink = marketLink;
            _httpLink = httpLink;
            _packageName = packageName;
	        _desc = desc;
	        _gameName = gameName;
			
	        this.isBannerBar = isBannerBar;
        }

        public Texture2D icon { get { return _icon; } }


        public string marketLink { get { return _marketLink; } } 

        public string httpLink { get { return _httpLink; } }

        public string packageName { get { return _packageName; } }

        public string desc { get { return _desc; } }
		
        public string gameName { get { return _gameName; } }
    }
}
