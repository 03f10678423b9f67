/*
 * Logs a message inside a lower-cased rich-text color tag, for example <color=red>.
 */
using UnityEngine;

public static class Debugger
{
    public enum DebuggerColor { Red, Green, Blue }

    public static void Log(string msg, DebuggerColor color)
    {
        Debug.Log("<color=" + color.ToString().ToLower() + ">" + msg + "</color>");
    }
}
