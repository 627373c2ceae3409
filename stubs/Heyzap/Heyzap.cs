// SDK stand-in: the Heyzap ad SDK calls the game makes. No ads here: a video is available only when a test sets
// HZIncentivizedAd.available; a shown video stays on screen until the back key closes it.
namespace Heyzap
{
	public static class HeyzapAds
	{
		// True when an ad on screen took the back key (and closed).
		public static bool OnBackPressed()
		{
			bool b = HZIncentivizedAd.showing;
			HZIncentivizedAd.showing = false;
			return b;
		}
	}

	public static class HZIncentivizedAd
	{
		public static bool available;
		public static bool showing;

		public static bool IsAvailable()
		{
			return available;
		}

		public static void Show()
		{
			if (!available) return;
			available = false;
			showing = true;
		}
	}
}
