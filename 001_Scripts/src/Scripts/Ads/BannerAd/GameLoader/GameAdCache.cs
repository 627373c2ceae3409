/*
 * Manages the on-disk image cache folders and the stored per-package feature-ad records.
 * GameAdCache takes its paths from GameADContacts.cacheRoot and creates both folders the first
 * time the class is used. LocalAdInfoPackage saves its list of LocalAdInfo entries as JSON in
 * PlayerPrefs and finds entries by package name.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

namespace Lantevan.BannerAd
{
	public class GameAdCache
	{
		/// <summary>
		/// Runs before the first use of any static member, so the root and icon folders exist
		/// before any path is built; a later change to cacheRoot needs EnsureFolder to be called
		/// again.
		/// </summary>
		static GameAdCache()
		{
			EnsureFolder();
		}

		public GameAdCache()
		{
		}

		public static string CACHE_ROOT
		{
			get { return GameADContacts.cacheRoot; }
		}

		public static string CACHE_ICON_ROOT
		{
			get { return CACHE_ROOT + "icon/"; }
		}

        public static void EnsureFolder()
        {
            if (!Directory.Exists(CACHE_ROOT))
            {
                Directory.CreateDirectory(CACHE_ROOT);
            }

            if (!Directory.Exists(CACHE_ICON_ROOT))
            {
                Directory.CreateDirectory(CACHE_ICON_ROOT);
            }
        }

        public static bool ExistIcon(string fileName)
        {
            return File.Exists(CACHE_ICON_ROOT + fileName);
        }

        public static bool Exist(string filename)
        {
            return File.Exists(CACHE_ROOT + filename);
        }
	}

    public class LocalAdInfoPackage
    {
        public static string LOCAL_AD_INFO_PACKAGE_PREFERENCE = "bannerad_localAdInfoPackage_preference";
        public static string CURRENT_FEATURE_AD_INFO_PREFERENCE = "bannerad_currentFeaturedAd_preference";

        public List<LocalAdInfo> localAdInfoList = new List<LocalAdInfo>();

        public static LocalAdInfoPackage LoadLocalAdInfoPackage()
        {
            // When nothing is stored, "{}" gives a package whose list is the empty one from its
            // field initializer.
            var json = PlayerPrefs.GetString(LOCAL_AD_INFO_PACKAGE_PREFERENCE, "{}");
            return JsonMapper.ToObject<LocalAdInfoPackage>(json);
        }

        public void Save()
        {
            var json = JsonMapper.ToJson(this);
            PlayerPrefs.SetString(LOCAL_AD_INFO_PACKAGE_PREFERENCE, json);
        }

        //return null if contains no target packageName
        public LocalAdInfo Contains(string pkgName)
        {
            for (int i = 0; i < localAdInfoList.Count; i++)
            {
                var cur = localAdInfoList[i];
                if (cur.packageName == pkgName)
                {
                    return cur;
                }
            }
            return null;
        }

        public void Remove(LocalAdInfo info)
        {
            foreach (var cur in localAdInfoList)
            {
                if (cur.Equals(info))
                {
                    // Returns right after the removal, so the foreach exits before it would
                    // continue over the changed list.
                    localAdInfoList.Remove(cur);
                    return;
                }
            }
        }
    }

    public class LocalAdInfo
    {
        public string packageName;
        public int showCount;

        /// <summary>
        /// This parameterless constructor lets JsonMapper rebuild entries from saved JSON.
        /// </summary>
        public LocalAdInfo()
        {
            showCount = 0;
        }

        public LocalAdInfo(string packageName)
        {
            this.packageName = packageName;
            showCount = 0;
        }

        /// <summary>
        /// Matches on packageName only; Remove uses this overload, not object.Equals.
        /// </summary>
        public bool Equals(LocalAdInfo info)
        {
            if (packageName == info.packageName)
            {
                return true;
            }
            return false;
        }

        public void DebugPrint()
        {
            Debug.Log(packageName);
        }
    }
}
