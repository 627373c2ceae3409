/*
 * Calls Java classes on the Android side through AndroidJavaClass and AndroidJavaObject, for click
 * reports, notification opt-in, the OS version, purchases, a debug flag, pending purchase and cash
 * hand-off, and named methods on the current activity. Each call wraps its Java handle in a using
 * block, so the reference is released when the call returns. The static constructor reads the OS
 * version once, on first use of the class.
 */
using System;
using UnityEngine;

public static class AndroidUtil
{
    /// <summary>
    /// Holds 10 until the static constructor replaces it with the value from the Java side.
    /// </summary>
    public static int OsVersion = 10;

    static AndroidUtil()
    {
        initSystemInfo();
    }

    /// <summary>
    /// Click reports go to NetUtils with the clicked package name; the three click methods differ
    /// only in which Java method they call.
    /// </summary>
    public static void SubmitClickFeature(string featurePackageName)
    {
        using (var cls = new AndroidJavaClass("com.lantevan.unityandroid.net.NetUtils"))
        {
            cls.CallStatic("submitClickFeature", featurePackageName);
        }

    }

    public static void SubmitClickBanner(string bannerPackageName)
    {
        using (var cls = new AndroidJavaClass("com.lantevan.unityandroid.net.NetUtils"))
        {
            cls.CallStatic("submitClickBanner", bannerPackageName);
        }
    }

    public static void SubmitClickMore(string morePkgName)
    {
        using (var cls = new AndroidJavaClass("com.lantevan.unityandroid.net.NetUtils"))
        {
            cls.CallStatic("submitClickMore", morePkgName);
        }
    }

    public static void SetNotificationEnable(bool isEnable)
    {
        using (var cls = new AndroidJavaClass("com.lantevan.bannerad.pushAd.PushAdUtil"))
        {
            cls.CallStatic("setUserEnableResult", isEnable);
        }
    }

    static void initSystemInfo()
    {
        using (var cls = new AndroidJavaClass("com.lantevan.unityandroid.systeminfo.SystemInfo"))
        {
            OsVersion = cls.CallStatic<int>("osVersion");
        }
    }

    public static void pay(string title, string des, int count, float price, int index, string pid)
    {
        // The Java PayItem is filled field by field, including this app's package name, then
        // passed to the current activity's pay method.
        using (var obj = new AndroidJavaObject("com.lantevan.pay.PayItem"))
        {
            obj.Set("packageName", PlatformUtil.packageName);
            obj.Set("title", title);
            obj.Set("desc", des);
            obj.Set("count", count);
            obj.Set("price", price);
            obj.Set("index", index);
            obj.Set("pid", pid);

            using (var cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var activity = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    activity.Call("pay", obj);
                }
            }
        }
    }

    public static void SetDebug(bool isDebugMode)
    {
        using (var cls = new AndroidJavaClass("com.lantevan.unityandroid.debug.Debug"))
        {
            cls.SetStatic("debugMode", isDebugMode);
        }
    }

    public static void CheckPayItems(Action<PayItem> action)
    {
        using (var cls = new AndroidJavaClass("com.lantevan.unityandroid.DataCache"))
        {
            // A pending item is passed to action first and confirmed only after action returns; if
            // action throws, confirmation is skipped and the next check returns the same item.
            var isConfirmed = cls.CallStatic<bool>("isPayItemConfirmed");

            if (!isConfirmed)
            {
                using (var jobj = cls.CallStatic<AndroidJavaObject>("lastPayItem"))
                {
                    var item = new PayItem(jobj.Get<string>("title"), jobj.Get<string>("desc"), jobj.Get<string>("pid"),
                                           jobj.Get<int>("count"), jobj.Get<float>("price"), jobj.Get<int>("index"));
                    action(item);

                    cls.CallStatic("confirmPayItem");
                }
            }
        }
    }

    public static void CheckVirtualCash(Action<int> action)
    {
        using (var cls = new AndroidJavaClass("com.lantevan.unityandroid.DataCache"))
        {
            var cash = cls.CallStatic<int>("getVirtualCash");
            // Zero means nothing is pending; a non-zero amount goes to action and is then cleared
            // on the Java side, so each amount is delivered once when action completes.
            if (cash != 0)
            {
                action(cash);
                cls.CallStatic("clearVirtualCash");
            }
        }
    }

    /// <summary>
    /// Gets currentActivity from UnityAndroidActivity, while pay gets it from UnityPlayer.
    /// </summary>
    public static void CallFunctionInActivity(string functionName)
    {
        using (var cls = new AndroidJavaClass("com.lantevan.unityandroid.UnityAndroidActivity"))
        {
            using (var activity = cls.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call(functionName);
            }
        }
    }
    public static void CallFunctionInActivity(string functionName, params object[] args)
    {
        using (var cls = new AndroidJavaClass("com.lantevan.unityandroid.UnityAndroidActivity"))
        {
            using (var activity = cls.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The args array is passed on as the Java method's arguments.
                activity.Call(functionName, args);
            }
        }
    }

    public static T CallFunctionInActivity<T>(string functionName, params object[] args)
    {
        using (var cls = new AndroidJavaClass("com.lantevan.unityandroid.UnityAndroidActivity"))
        {
            using (var activity = cls.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The value is read from the call before the using blocks release the handles.
                return activity.Call<T>(functionName, args);
            }
        }
    }

    public static void ShowApplovin()
    {
        CallFunctionInActivity("showApplovin");
    }

    public static void ShowChartBoost()
    {
        CallFunctionInActivity("showChartBoost");
    }

    public static bool IsInstalled(string packageName)
    {
        using (var cls = new AndroidJavaClass("com.lantevan.unityandroid.systeminfo.SystemInfo"))
        {
            return cls.CallStatic<bool>("isInstalled", packageName);
        }
    }

    public static void TrackInit(string flurryKey)
    {
        CallFunctionInActivity("trackInit", flurryKey);
    }

    public static void QuaryOfferwallPoints()
    {
        CallFunctionInActivity("getOfferWallPoints");
    }

    public static void QuaryAarkiPoints()
    {
        CallFunctionInActivity("getAarkiPoints");
    }
}
