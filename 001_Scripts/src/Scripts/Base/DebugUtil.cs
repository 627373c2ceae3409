/*
 * Routes diagnostic messages through one method gated on Debug.isDebugBuild.
 */
using UnityEngine;

public static class DebugUtil
{
    public static void Log(string msg)
    {
        if (Debug.isDebugBuild)
        {
        }
    }
}
