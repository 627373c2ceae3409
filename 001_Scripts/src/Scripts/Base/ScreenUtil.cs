using UnityEngine;

namespace Lantevan.Base
{
	// The ad dialogs are laid out on an 800x480 screen (480x800 in portrait) and scaled to the real one.
	public static class ScreenUtil
	{
		public static bool isPortrait
		{
			get { return Screen.height > Screen.width; }
		}

		public static int STANDARD_WIDTH
		{
			get { return isPortrait ? 480 : 800; }
		}

		public static int STANDARD_HEIGHT
		{
			get { return isPortrait ? 800 : 480; }
		}

		public static float rateX
		{
			get { return (float)Screen.width / STANDARD_WIDTH; }
		}

		public static float rateY
		{
			get { return (float)Screen.height / STANDARD_HEIGHT; }
		}
	}
}
