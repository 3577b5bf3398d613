/*
 * Forwards assertions, logging and line drawing to UnityEngine.Debug, but only when isDebugBuild
 * reports a debug build; in any other build every call returns without output. A failed assertion
 * is reported through LogError and then pauses the editor through Break, so both of its steps pass
 * through the same debug-build check.
 */
using System;
using System.Diagnostics;
using UnityEngine;

/// Class Debug
/// <summary>
/// Note: Simple Wrapper class for Debug.Log
/// that only outputs in a Debug Build of the game
/// </summary>
public static class Debug
{
    /// <summary>
    /// Returns before looking at the flag in release builds; a false flag logs the message as an
    /// error and then calls Break.
    /// </summary>
    public static void Assert(bool flag, string message = "Assert Failed!!")
    {
        if (!isDebugBuild)
        {
            return;
        }
        if (flag)
        {
            return;
        }

        LogError(message);
        Break();
    }

    /// <summary>
    /// This overload does not test isDebugBuild itself, but LogError and Break each do, so release
    /// builds still produce no output.
    /// </summary>
    public static void Assert(bool flag, object message)
    {
        if (flag)
        {
            return;
        }

        LogError(message);
        Break();
    }

    public static void Pause()
    {
        if (!isDebugBuild)
        {
            return;
        }

    }

    /// <summary>
    /// Both Assert overloads call this after logging, so a failed assertion pauses play in the
    /// editor.
    /// </summary>
    public static void Break()
    {
        if (!isDebugBuild)
        {
            return;
        }

        UnityEngine.Debug.Break();
    }

    public static void Log(object message)
    {
        if (!isDebugBuild)
        {
            return;
        }

        UnityEngine.Debug.Log(message);
    }

    public static void Log(object message, UnityEngine.Object context)
    {
        if (!isDebugBuild)
        {
            return;
        }

        UnityEngine.Debug.Log(message, context);
    }

    public static void LogError(object message)
    {
        if (!isDebugBuild)
        {
            return;
        }

        UnityEngine.Debug.LogError(message);
    }

    public static void LogError(object message, UnityEngine.Object context)
    {
        if (!isDebugBuild)
        {
            return;
        }

        UnityEngine.Debug.LogError(message, context);
    }

    public static void LogWarning(object message)
    {
        if (!isDebugBuild)
        {
            return;
        }

        UnityEngine.Debug.LogWarning(message);
    }

    public static void LogWarning(object message, UnityEngine.Object context)
    {
        if (!isDebugBuild)
        {
            return;
        }

        UnityEngine.Debug.LogWarning(message, context);
    }

    public static void DrawLine(Vector3 v1, Vector3 v2, Color c)
    {
        if (!isDebugBuild)
        {
            return;
        }

        UnityEngine.Debug.DrawLine(v1, v2, c);
    }

    /// <summary>
    /// Behaves exactly like Log(object), forwarding to UnityEngine.Debug.Log.
    /// </summary>
    public static void WriteLine(object message)
    {
        if (!isDebugBuild)
        {
            return;
        }

        UnityEngine.Debug.Log(message);
    }

    /// <summary>
    /// Read afresh on every call, so each gate follows Unity's current build flag rather than a
    /// cached value.
    /// </summary>
    public static bool isDebugBuild
    {
        get
        {
            return UnityEngine.Debug.isDebugBuild;
        }
    }
}
