/*
 * Static wrapper whose Show call simply forwards to AndroidUtil.ShowApplovin, adding no logic.
 */
using UnityEngine;

public static class ApplovinUtil {

    public static void Show() {
        AndroidUtil.ShowApplovin();
    }
}
