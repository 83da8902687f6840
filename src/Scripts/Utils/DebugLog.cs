/*
 * Log calls compile away unless ENABLE_DEBUG_LOG is defined; LogError always logs.
 */
using System.Diagnostics;
using UnityEngine;

public static class DebugLog
{

    [Conditional("ENABLE_DEBUG_LOG")]
    public static void Log(object content)
    {
        UnityEngine.Debug.Log(content);
    }


    public static void LogError(object content)
    {
        UnityEngine.Debug.LogError(content);
    }

}
