/*
 * Wraps PlayerPrefs with typed getters and setters, where each getter takes a default for missing
 * keys; booleans are stored as ints.
 */
using UnityEngine;

namespace Lantevan.Base
{
public static class DefaultPreferenceUtil
{
    public static void SetBoolean(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static bool GetBoolean(string key,bool defaultValue)
    {
        // A stored 1 reads as true and any other value as false; a missing key uses the default,
        // stored as 1 or 0.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static int GetInt(string key,int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void Save()
    {
        // Writes pending preference changes to disk.
        PlayerPrefs.Save();
    }
}

public class IOUtil
{
    public IOUtil()
    {
    }
}
}
