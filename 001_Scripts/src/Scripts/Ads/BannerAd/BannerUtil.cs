/*
 * Opens the Android market page for a package: toMarket for a given package, ToRate for this app's
 * own package name.
 */
using UnityEngine;

namespace Lantevan.BannerAd
{
    public static class BannerUtil
    {
        public static void toMarket(string packageName)
        {
            Application.OpenURL("http://market.android.com/details?id=" + packageName);
        }

        public static void ToRate()
        {
            Application.OpenURL("http://market.android.com/details?id=" + PlatformUtil.packageName);
        }
    }
}
