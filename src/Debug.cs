/*
 * Wraps UnityEngine.Debug so that each log call first records its text in ConsoleWatcher with a
 * matching mode, then forwards the original arguments to Unity's own logger. Every method except
 * isDebugBuild carries [Conditional] on DEVELOPMENT_BUILD, so the compiler removes calls, and the
 * evaluation of their arguments, from code built without that symbol.
 */
using UnityEngine;
using System;
using System.Diagnostics;

#pragma warning disable 0692

public class Debug
{
    /// <summary>
    /// Calls to every method tagged with this symbol vanish at compile time unless
    /// DEVELOPMENT_BUILD is defined where the call is compiled.
    /// </summary>
    private const string ConditionalString = "DEVELOPMENT_BUILD";

    /// <summary>
    /// Not conditional, so it still answers at runtime in any build; DebugMenu checks it to remove
    /// itself outside debug builds.
    /// </summary>
    public static bool isDebugBuild
    {
        get
        {
            return UnityEngine.Debug.isDebugBuild;
        }
    }

    [Conditional(ConditionalString)]
    public static void Log(System.Object message)
    {
        // The text is taken with ToString() before Unity sees the message, so a null message
        // throws here rather than being logged.
        ConsoleWatcher.AddLog(message.ToString(), ConsoleWatcher.LogMessageMode.None);
        UnityEngine.Debug.Log(message);
    }

    [Conditional(ConditionalString)]
    public static void Log(System.Object message, UnityEngine.Object context)
    {
        ConsoleWatcher.AddLog(message.ToString(), ConsoleWatcher.LogMessageMode.None);
        UnityEngine.Debug.Log(message, context);
    }

    [Conditional(ConditionalString)]
    public static void LogError(System.Object message)
    {
        ConsoleWatcher.AddLog(message.ToString(), ConsoleWatcher.LogMessageMode.Error);
        UnityEngine.Debug.LogError(message);
    }

    [Conditional(ConditionalString)]
    public static void LogError(System.Object message, UnityEngine.Object context)
    {
        ConsoleWatcher.AddLog(message.ToString(), ConsoleWatcher.LogMessageMode.Error);
        UnityEngine.Debug.LogError(message, context);
    }

    [Conditional(ConditionalString)]
    public static void LogWarning(System.Object message)
    {
        ConsoleWatcher.AddLog(message.ToString(), ConsoleWatcher.LogMessageMode.Warning);
        UnityEngine.Debug.LogWarning(message);
    }

    [Conditional(ConditionalString)]
    public static void LogWarning(System.Object message, UnityEngine.Object context)
    {
        ConsoleWatcher.AddLog(message.ToString(), ConsoleWatcher.LogMessageMode.Warning);
        UnityEngine.Debug.LogWarning(message, context);
    }

    [Conditional(ConditionalString)]
    public static void LogException(System.Exception exception)
    {
        // Only the exception's Message reaches the console list; the stack trace goes to Unity's
        // log alone.
        ConsoleWatcher.AddLog(exception.Message, ConsoleWatcher.LogMessageMode.Error);
        UnityEngine.Debug.LogException(exception);
    }

    [Conditional(ConditionalString)]
    public static void LogException(System.Exception exception, UnityEngine.Object context)
    {
        ConsoleWatcher.AddLog(exception.Message, ConsoleWatcher.LogMessageMode.Error);
        UnityEngine.Debug.LogException(exception, context);
    }

    [Conditional(ConditionalString)]
    public static void DrawLine(Vector3 startPos, Vector3 endPos, Color color)
    {
        // Drawing calls skip ConsoleWatcher and only forward to Unity.
        UnityEngine.Debug.DrawLine(startPos, endPos, color);
    }

    [Conditional(ConditionalString)]
    public static void DrawRay(Vector3 startPos, Vector3 dir, Color color)
    {
        UnityEngine.Debug.DrawRay(startPos, dir, color);
    }

    [Conditional(ConditionalString)]
    public static void Assert(bool condition)
    {
        // A failed check throws a bare Exception with no message, and without DEVELOPMENT_BUILD
        // the condition expression is never evaluated at all.
        if (condition == false)
            throw new Exception();
    }
}
