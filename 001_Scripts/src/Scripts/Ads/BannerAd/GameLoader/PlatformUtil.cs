/// <summary>
/// Holds a package name and asks AndroidUtil whether a package is installed.
/// </summary>
public static class PlatformUtil
{
    public static string packageName = "com.lantevan.sniperzombie";

    public static bool isInstalled(string packageName)
    {
        return AndroidUtil.IsInstalled(packageName);
    }
}
