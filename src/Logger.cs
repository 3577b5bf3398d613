/*
 * Sends log messages to Unity's logger and mirrors each one to the scene's DebugLogWindow, doing
 * nothing unless logEnabled is true. logEnabled reads false in non-debug builds whatever the
 * logger setting, and tagged messages reach the window as "tag : message".
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Client.Framework.Core;
using Client.Framework.DebugSystem;

/// Class Logger
/// <summary>
/// Note: Simple Wrapper class for Logger.Log
/// that only outputs in a Debug Build of the game
/// </summary>
public static class Logger
{
    public static bool logEnabled
    {
        get
        {
            // The setter changes Unity's logger flag in any build, but outside a debug build the
            // getter still reports false.
            return Debug.isDebugBuild ? UnityEngine.Debug.logger.logEnabled : false;
        }

        set
        {
            UnityEngine.Debug.logger.logEnabled = value;
        }
    }

    public static void Log(object message)
    {
        if (!logEnabled)
        {
            return;
        }

        // Unity's logger gets the message first, then the window copy is sent through
        // SceneSingleton's Instance.
        UnityEngine.Debug.logger.Log(message);

        // DebugLogWindowにも流す
        SceneSingleton<DebugLogWindow>.Instance.Log (message);
    }

    public static void Log(string tag, object message)
    {
        if (!logEnabled)
        {
            return;
        }

        UnityEngine.Debug.logger.Log(tag, message);

        // DebugLogWindowにも流す
        SceneSingleton<DebugLogWindow>.Instance.Log (tag+" : "+message);
    }

    public static void Log(string tag, object message, UnityEngine.Object context)
    {
        if (!logEnabled)
        {
            return;
        }

        UnityEngine.Debug.logger.Log(tag, message, context);

        // DebugLogWindowにも流す
        SceneSingleton<DebugLogWindow>.Instance.Log (tag+" : "+message);
    }

    public static void LogError(object message)
    {
        // Goes through the tagged overload with an empty tag, so the window line begins with " :
        // ".
        LogError(string.Empty, message);
    }

    public static void LogError(string tag, object message)
    {
        if (!logEnabled)
        {
            return;
        }

        UnityEngine.Debug.logger.LogError(tag, message);

        // DebugLogWindowにも流す
        SceneSingleton<DebugLogWindow>.Instance.Log (tag+" : "+message);
    }

    public static void LogWarning(object message)
    {
        LogWarning(string.Empty, message);
    }

    public static void LogWarning(string tag, object message)
    {
        if (!logEnabled)
        {
            return;
        }

        // The window gets the message without its tag, unlike the other tagged overloads.
        UnityEngine.Debug.logger.LogWarning(tag, message);

        // DebugLogWindowにも流す
        SceneSingleton<DebugLogWindow>.Instance.Log (message);
    }
}
