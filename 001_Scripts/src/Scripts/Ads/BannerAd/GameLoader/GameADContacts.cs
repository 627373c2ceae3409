/*
 * Holds PlayerPrefs key names and the cache layout for game ads. Feature images are stored as the
 * package name plus an orientation suffix under the cache root.
 */
using Lantevan.Base;

namespace Lantevan.BannerAd
{
    /// <summary>
    /// The GameAdContacts
    /// </summary>
    public static class GameADContacts
    {
        public const string GAME_AD_VERSION_PREFERENCE = "bannerad_game_ad_version_preference";

        public const string GAME_AD_VERSION = "bannerad_game_ad_version";

        public const string GAME_AD_MARKETLINK = "bannerad_game_ad_marketlink";

        public const string GAME_AD_ISCLICKED = "bannerad_game_ad_isclicked";

        public const string GAME_AD_HTTPLINK = "bannerad_game_ad_httplink";

        public const string GAME_AD_FULL_MARKETLINK = "bannerad_game_ad_full_marketlink";

        public const string LOCAL_AD_INFO_PREFERENCE = "bannerad_local_ad_info_preference";

        /// <summary>
        /// This field can be changed, and GameAdCache reads it on every access, so changing it
        /// moves all later cache paths.
        /// </summary>
        public static string cacheRoot = "/sdcard/.gameAd/";

        public const string SUFFIX_PORTRAIT = "_PORTRAIT.jpg";

        public const string SUFFIX_LANDSCAPE = "_LANDSCAPE.jpg";

        public static string currentFeatureAdSuffix
        {
            get { return ScreenUtil.isPortrait ? SUFFIX_PORTRAIT : SUFFIX_LANDSCAPE; }
        }

        //  " [packageName]_[isPortrait] "
        public static string GenerateSavePathBy(string packageName, bool isPortrait)
        {
            // For package "pkg" in portrait with the default root, this gives
            // "/sdcard/.gameAd/pkg_PORTRAIT.jpg".
            return GameAdCache.CACHE_ROOT + packageName + (isPortrait ? SUFFIX_PORTRAIT : SUFFIX_LANDSCAPE);
        }
    }
}
