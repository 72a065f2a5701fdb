/*
 * Wraps Unity's Debug logging so that info, warning and error messages, with or without a context
 * object, are written only while GlobalConfig.isDebugMode is true; otherwise each call does
 * nothing.
 */
using UnityEngine;

public class DebugLog
{

    public static void Log(string msg)
    {
        if (GlobalConfig.isDebugMode)
        {
            Debug.Log(msg);
        }
    }

    /// <summary>
    /// The context object is passed to Unity so the console can link the entry to that object.
    /// </summary>
    public static void Log(string msg, Object context)
    {
        if (GlobalConfig.isDebugMode)
        {
            Debug.Log(msg, context);
        }
    }

    public static void LogError(string msg)
    {
        if (GlobalConfig.isDebugMode)
        {
            Debug.LogError(msg);
        }
    }

    public static void LogError(string msg, Object context)
    {
        if (GlobalConfig.isDebugMode)
        {
            Debug.LogError(msg, context);
        }
    }

    public static void LogWarning(string msg)
    {
        if (GlobalConfig.isDebugMode)
        {
            Debug.LogWarning(msg);
        }
    }

    public static void LogWarning(string msg, Object context)
    {
        if (GlobalConfig.isDebugMode)
        {
            Debug.LogWarning(msg, context);
        }
    }
}
