/*
 * Gives the screen's scale against a reference of 800 by 480, or 480 by 800 when the screen is
 * taller than wide; a square screen counts as landscape.
 */
using UnityEngine;

namespace Lantevan.Base
{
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
            // Example: 1080x1920 portrait gives 1080/480 = 2.25 here and 1920/800 = 2.4 for rateY.
            get { return (float)Screen.width / STANDARD_WIDTH; }
        }

        public static float rateY
        {
            get { return (float)Screen.height / STANDARD_HEIGHT; }
        }
    }
}
