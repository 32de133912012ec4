/*
 * Keeps a short in-memory log of messages and draws it as a scrolling, colour-coded list. AddLog
 * can be called from anywhere because the list is static, and OnDisplay reads that same list on
 * each GUI pass.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsoleWatcher : ADebugWatcher
{
    public enum LogMessageMode
    {
        None,
        Warning,
        Error
    }

    private class LogMessage
    {
        public string Text;
        public LogMessageMode Mode;
    };

    private const float LineWidth = 244f;
    private const int LogListSize = 20;

    private Vector2 scrollView = Vector2.zero;
    /// <summary>
    /// The newest message sits at index 0, and AddLog trims the tail so that at most LogListSize
    /// entries remain; for example, the 21st message pushes out the oldest.
    /// </summary>
    static private List<LogMessage> LogMessages = new List<LogMessage>();

    static public void AddLog(string message, LogMessageMode mode)
    {
        LogMessage msg = new LogMessage();
        msg.Text = message;
        msg.Mode = mode;

        LogMessages.Insert(0, msg);

        while (LogMessages.Count > LogListSize)
            LogMessages.RemoveAt(LogMessages.Count - 1);
    }

    public override void OnDisplay()
    {
        GUILayout.BeginVertical("Box");
        scrollView = GUILayout.BeginScrollView(scrollView);
        GUILayout.Label("Console", DebugMenu.Instance.TitleStyle);

        GUIStyle labelStyle = new GUIStyle();
        labelStyle.normal.textColor = Color.white;
        labelStyle.fixedWidth = LineWidth;
        labelStyle.wordWrap = true;

        int i = 0;
        foreach (LogMessage lg in LogMessages)
        {
            labelStyle.normal.textColor = getColorFromMode(lg.Mode);
            // Even rows are dimmed. Multiplying a Color by 0.8 scales all four channels, so white
            // becomes (0.8, 0.8, 0.8, 0.8), alpha included.
            labelStyle.normal.textColor *= (i % 2) == 0 ? 0.8f : 1f;

            GUILayout.Label(lg.Text, labelStyle);
            ++i;
        }

        GUILayout.EndScrollView();
        GUILayout.EndVertical();
    }

    public override void Update()
    {
    }

    /// <summary>
    /// None, and any value not listed, falls through to white.
    /// </summary>
    private Color getColorFromMode(LogMessageMode msgMode)
    {
        Color c = Color.white;

        switch (msgMode)
        {
            case LogMessageMode.Error:
                c = Color.red;
                break;
            case LogMessageMode.Warning:
                c = Color.yellow;
                break;
        }

        return c;
    }
}
