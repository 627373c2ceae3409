// SDK stand-in: the Heyzap ad SDK calls the game makes. No ads here: a video is available only when a test sets
// HZIncentivizedAd.available; a shown video stays on screen until the back key closes it, and its display listener
// hears then whether it was watched to the end ("incentivized_result_complete", after `length` seconds) or not.
namespace Heyzap
{
	public static class HeyzapAds
	{
		// True when an ad on screen took the back key (and closed).
		public static bool OnBackPressed()
		{
			bool b = HZIncentivizedAd.showing;
			HZIncentivizedAd.showing = false;
			if (b && HZIncentivizedAd.listener != null)
				HZIncentivizedAd.listener(UnityEngine.Time.realtimeSinceStartup - HZIncentivizedAd.shownAt >= HZIncentivizedAd.length
					? "incentivized_result_complete" : "incentivized_result_incomplete", "");
			return b;
		}
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		public static bool available;
		public static bool showing;
		internal const float length = 15f;
		internal static float shownAt;
		internal static AdDisplayListener listener;

		public static void SetDisplayListener(AdDisplayListener displayListener)
		{
			listener = displayListener;
		}

		public static bool IsAvailable()
		{
			return available;
		}

		public static void Show()
		{
			if (!available) return;
			available = false;
			showing = true;
			shownAt = UnityEngine.Time.realtimeSinceStartup;
		}
	}
}
