// Engine stand-in: Unity's Application (levels load at the end of the frame through the host's scene builder;
// OpenURL and Quit are recorded for the host).
using UnityHost;

namespace UnityEngine
{
	public sealed class Application
	{
		internal static AsyncOperation pending;
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel { get { return pending != null; } }
		public static RuntimePlatform platform = RuntimePlatform.Android;

		public static void LoadLevel(string name) { LoadLevelAsync(name); }
		public static void LoadLevel(int index) { LoadLevelAsync(index); }
		public static AsyncOperation LoadLevelAsync(int index)
		{
			if (index < 0 || index >= Host.levelNames.Count) { Debug.LogError("LoadLevel: no scene " + index); return null; }
			return LoadLevelAsync(Host.levelNames[index]);
		}
		public static AsyncOperation LoadLevelAsync(string name)
		{
			if (!Host.levelNames.Contains(name)) Host.levelNames.Add(name);
			return pending = new AsyncOperation { level = name };
		}
		public static void OpenURL(string url) { Host.openedUrls.Add(url); }
		public static void Quit() { Host.quit = true; }
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		internal string level;
		public bool isDone { get; internal set; }
	}
}
