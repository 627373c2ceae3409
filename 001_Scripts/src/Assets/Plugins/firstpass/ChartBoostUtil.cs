/*
 * Static wrapper whose Show call forwards directly to AndroidUtil.ShowChartBoost without extra
 * handling.
 */
using UnityEngine;

public static class ChartBoostUtil {

    public static void Init(){

    }
    public static void Show() {

        AndroidUtil.ShowChartBoost();
        
    }
}
