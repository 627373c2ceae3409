/*
 * Fetches the game ad list from the server through AdsTransport and drops ads whose package is
 * already installed. It then fills FTBannerAdSource with one featured image and up to two banners
 * or icons. Each image is read from the disk cache when present, and otherwise downloaded and
 * cached. A single coroutine, ExcuteLoadCoroutine, runs these steps in order and waits for each to
 * finish. Feature-ad show records persist in PlayerPrefs through LocalAdInfoPackage, which is
 * loaded while the featured ad is chosen and saved afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using Lantevan.BannerAd;
using Lantevan.Base;
using Lantevan.Transport;
using UnityEngine;
using System.IO;

/// <summary>
/// This class is used to load game ad form server
/// It's SINGLETON pattern
/// </summary>
[AddComponentMenu("BannerAd/FTGameLoader")]
[RequireComponent(typeof(FTTransportManager))]
public class FTGameAdLoader : SingletonMonoBehaviour<FTGameAdLoader>
{
    private AdsTransport _transport;
    private bool _isPortrait;

    private LocalAdInfoPackage _localAdInfoPkg;
    private LocalAdInfo _currentLocalFeatureAdInfo;
    public float timeout = 2f;

    private bool _isDone = true;

    private void Awake()
    {
        // When another instance is already registered, only this component is destroyed, and the
        // method returns before a transport is created.
        if (_instance != null && _instance != this)
        {
            Debug.LogError("More than One GameLoader");
            Destroy(this);
            return;
        }

        _transport = new AdsTransport();
        _isPortrait = false;

        _isDone = true;
    }

    private IEnumerator ExcuteLoadCoroutine(BannerAdRemote remote)
    {
        DebugUtil.Log("Start Load Ad from server");

        _isDone = false;

        //send banner list to server
        //get gameAdBanners
        AdsPackage adsPackage = null;

        // Waits for the transport request to finish; the result is then read from _transport.ad,
        // not from the yield.
        yield return _transport.StartGetGameBannerAds(remote);

        adsPackage = _transport.ad;

        // A failed fetch ends the load with nothing added and sets isDone back to true, so
        // anything polling it stops waiting.
        if (adsPackage == null)
        {
            Debug.LogError("can't get adInfo from server");
            _isDone = true;
            yield break;
        }

        DebugUtil.Log("Get AdInfo From Server Success");

        var adsListFromServer = adsPackage.ads;
        //if gameAd is installed, then don't load it
        var uninstalledList = FilterGameAdListIfInstalled(adsListFromServer);
        
        //load Feature Ad
        yield return DownLoadFeatureAd(uninstalledList);

        //load banner Ad
        yield return StartCoroutine(LoadBannerAd(uninstalledList));
        
        // Reached only after both the feature step and the banner step have finished.
        _isDone = true;
    }

    public Coroutine StartExcuteLoad(BannerAdRemote remote)
    {
        // Marks the loader busy; the caller can yield the returned Coroutine to wait for the whole
        // load.
        _isDone = false;
        return StartCoroutine(ExcuteLoadCoroutine(remote));
    }

    public Coroutine StartExcuteLoadDefault()
    {
        // Uses a BannerAdRemote made with its default constructor.
        BannerAdRemote remote = new BannerAdRemote();
        return StartExcuteLoad(remote);
    }

    public bool isDone
    {
        get { return _isDone; }
    }

    private List<GameAdBanner> FilterGameAdListIfInstalled(List<GameAdBanner> adsListFromServer)
    {
        var uninstalledGameAdList = new List<GameAdBanner>();
        // Keeps server order, so the earliest uninstalled entries are the first ones considered
        // for the feature slot and the two banner slots.
        foreach (GameAdBanner info in adsListFromServer)
        {
            //can't show banner Ad if game has already been installed
            if (!PlatformUtil.isInstalled(info.packageName))
            {
                uninstalledGameAdList.Add(info);
            }
        }
        return uninstalledGameAdList;
    }

    #region ">>> Feature Ad"

    private Coroutine DownLoadFeatureAd(List<GameAdBanner> uninstalledList)
    {
        //if server with no feature ad
        //or current featured ad has been installed(no longer uninstalledList if filtered last time)

        var adForDownload = GetFeatureAdForDownload(uninstalledList);
        // Save must follow GetFeatureAdForDownload, which loads _localAdInfoPkg and may add a new
        // entry for the chosen ad; saving here stores that entry even if no image is downloaded.
        _localAdInfoPkg.Save();

        if (adForDownload != null)
        {
            DebugUtil.Log("Get Current Featured Ad info:" + adForDownload.packageName);
            // Returns the running coroutine so the caller's yield waits for the image; the null
            // return below makes that yield wait only one frame.
            return StartCoroutine(LoadImagesFromServerOrCache(adForDownload));
        }
        else
        {
            DebugUtil.Log("No Current Feature ad");
            return null;
        }
    }

    private IEnumerator LoadImagesFromServerOrCache(GameAdBanner ad)
    {
        DebugUtil.Log("Start download Image from server");

        var rootName = GameAdCache.CACHE_ROOT;

        // Orientation chooses both the cache file suffix and the server link, so portrait and
        // landscape images are cached separately.
        var isPortrait = ScreenUtil.isPortrait;

        var savePath = GameADContacts.GenerateSavePathBy(ad.packageName, isPortrait);
        var isOnDisk = false;

        // Rejects package names that would put the file outside the cache root; for example "../x"
        // gives a path that resolves one folder above it.
        if (!IsInsideFolder(savePath, rootName))
        {
            Debug.LogError("Invalid feature ad package name: " + ad.packageName);
            yield break;
        }

        try
        {
            // A cached file is used as it is, and the server copy is not fetched again.
            if (File.Exists(savePath))
            {
                DebugUtil.Log("Image has existed in disk,no need to download");
                isOnDisk = true;
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.StackTrace);
            yield break;
        }

        if (isOnDisk)
        {
            WWW wwwDisk = new WWW("file://" + savePath);

            yield return wwwDisk;

            if (wwwDisk.error != null)
            {
                DebugUtil.Log(wwwDisk.error);
            }
            else
            {
                FTBannerAdSource.instance.SetFeatureAd(wwwDisk.texture, ad.marketLink, ad.httpLink, ad.packageName);
            }
        }
        else
        {
            //load
            var url = isPortrait ? ad.featureSLink : ad.featureHLink;

            // Polled each frame until done; portrait uses featureSLink and landscape uses
            // featureHLink, matching the suffix in savePath.
            WWW www = new WWW(url);
            Debug.Log("ADPATH:" + url);
            while (!www.isDone)
            {
                yield return 0;
            }

            if (www.error != null)
            {
                DebugUtil.Log(www.error);
                DebugUtil.Log("Can't download image from:" + url);
                yield break;
            }

            //if image has not been cached or has been updated

            try
            {
                // The ad is shown before the bytes are written, so a failed write still shows it
                // this session but leaves no cache file and skips the save below.
                FTBannerAdSource.instance.SetFeatureAd(www.texture, ad.marketLink, ad.httpLink, ad.packageName);

                File.WriteAllBytes(savePath, www.bytes);
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.StackTrace);
                yield break;
            }

            //after download save
            _localAdInfoPkg.Save();
        }
    }

    /// <summary>
    /// Compares full paths after making sure the root ends with a separator, so a sibling folder
    /// that shares the prefix fails: with root "/sdcard/.gameAd/", "/sdcard/.gameAdX/a.jpg" does
    /// not match. Any exception while resolving the paths counts as outside.
    /// </summary>
    private static bool IsInsideFolder(string path, string folder)
    {
        try
        {
            var root = Path.GetFullPath(folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, System.StringComparison.Ordinal);
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    private GameAdBanner GetFeatureAdForDownload(List<GameAdBanner> uninstalledGameAdList)
    {
        // Reloads the stored records on every call, and falls back to an empty package when none
        // can be read.
        _localAdInfoPkg = LocalAdInfoPackage.LoadLocalAdInfoPackage();

        if (_localAdInfoPkg == null)
        {
            _localAdInfoPkg = new LocalAdInfoPackage();
        }

        foreach (GameAdBanner info in uninstalledGameAdList)
        {
            // Ads missing either the portrait or the landscape feature link are skipped, because
            // one orientation would have no image.
            if (string.IsNullOrEmpty(info.featureHLink) || string.IsNullOrEmpty(info.featureSLink))
            {
                //banner Ad message package has no image for feature,skip this ad info.
                continue;
            }

            // A package not seen before is recorded with showCount 0 and chosen at once; a known
            // package is chosen while its count is under 5. The first match in list order wins.
            var localInfo = _localAdInfoPkg.Contains(info.packageName);

            if (localInfo == null)
            {
                //create new
                localInfo = new LocalAdInfo(info.packageName);
                _localAdInfoPkg.localAdInfoList.Add(localInfo);
                return info;
            }
            else
            {
                //been shown less than 5 times
                if (localInfo.showCount < 5)
                {
                    return info;
                }
            }
        }
	
        // Null when every candidate lacks a link or has reached 5 shows.
        return null;
    }

    #endregion

    #region "Banner Ad"
    private IEnumerator LoadBannerAd(List<GameAdBanner> uninstalledList)
    {
        // Counts the ads attempted and stops after two. Ads rejected by the path check are not
        // counted, but failed downloads are.
        var currentAdCount = 0;
        foreach (var ad in uninstalledList)
        {
            var bannerLink = ad.bannerLink;
            var iconLink = ad.iconLink;
            string fileName = null;
            bool isBannerBar = false;
            if (!string.IsNullOrEmpty(bannerLink))
            {
                fileName = bannerLink.Substring(bannerLink.LastIndexOf("/") + 1);
                isBannerBar = true;
            }
            else
            {
                fileName = iconLink.Substring(iconLink.LastIndexOf("/") + 1);
                isBannerBar = false;
            }

            // Same containment check as for the feature image, applied to the icon cache folder.
            if (!IsInsideFolder(GameAdCache.CACHE_ICON_ROOT + fileName, GameAdCache.CACHE_ICON_ROOT))
            {
                Debug.LogError("Invalid banner ad file name: " + fileName);
                continue;
            }

            //check if banner exists
            if (GameAdCache.ExistIcon(fileName))
            {
                //read from cache
                WWW www = new WWW("file://" + GameAdCache.CACHE_ICON_ROOT + fileName);
                // Cache hits are keyed only by file name, so the server copy is not fetched while
                // a file with that name exists.
                while (!www.isDone)
                {
                    yield return 0;
                }

                if (www.error != null)
                {
                    Debug.LogError(www.error);
                }
                else
                {
                    FTBannerAdSource.instance.AddBannerAds(new BannerAdSource(www.texture, ad.marketLink, ad.httpLink, ad.packageName, ad.desc, ad.gameName, isBannerBar));
                }
            }
            else
            {
                //update from server
                WWW www = new WWW(isBannerBar ? bannerLink : iconLink);
                while (!www.isDone)
                {
                    yield return 0;
                }

                if (www.error != null)
                {
                    Debug.LogError(www.error);
                }
                else
                {
                    //add to ads list
                    FTBannerAdSource.instance.AddBannerAds(new BannerAdSource(www.texture, ad.marketLink, ad.httpLink, ad.packageName, ad.desc, ad.gameName, isBannerBar));

                    //save to cache
                    try
                    {
                        // A write failure is only logged; the banner was already added above.
                        File.WriteAllBytes(GameAdCache.CACHE_ICON_ROOT + fileName, www.bytes);
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogError(e.StackTrace);
                    }
                }

            }
            currentAdCount++;
            if (currentAdCount >= 2)
            {
                break;
            }
        }
    }
    #endregion
}
