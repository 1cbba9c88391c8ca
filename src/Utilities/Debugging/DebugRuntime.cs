/*
 * Writes a log, error or warning to the Unity console with the caller's type, member, folder, file
 * name and line appended below the message. Because of the Conditional attributes, calls to these
 * methods are removed entirely, arguments included, unless UNITY_EDITOR or DEVELOPMENT_BUILD is
 * defined where they are called.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Debug = UnityEngine.Debug;
using UnityEngine;

namespace AlriLin.Utilities.Debugging
{
    public static class DebugRuntime
    {
        public enum DebugType
        {
            Log,
            Error,
            Warning
        }

        [Conditional("UNITY_EDITOR")]
        [Conditional("DEVELOPMENT_BUILD")]
        public static void Log(String msg, int stackNumber = 1)
        {
            // Adding one skips this method's own frame: inside Print, frame 0 is Print and frame 1
            // is Log, so the default 1 becomes 2 and names whoever called Log; passing 2 names
            // that caller's caller.
            Print(msg, DebugType.Log, stackNumber + 1);
        }

        [Conditional("UNITY_EDITOR")]
        [Conditional("DEVELOPMENT_BUILD")]
        public static void LogError(String msg, int stackNumber = 1)
        {
            Print(msg, DebugType.Error, stackNumber + 1);
        }

        [Conditional("UNITY_EDITOR")]
        [Conditional("DEVELOPMENT_BUILD")]
        public static void LogWarning(String msg, int stackNumber = 1)
        {
            Print(msg, DebugType.Warning, stackNumber + 1);
        }

        [Conditional("UNITY_EDITOR")]
        [Conditional("DEVELOPMENT_BUILD")]
        private static void Print(String msg, DebugType type, int stackNumber = 1)
        {
            var sb = new StringBuilder();
            sb.AppendLine(msg);

            // File name and line come from debug symbols; without them the file name is null, so
            // the Path line is skipped, FileName is empty and FileLine is 0.
            var stackFrame = new StackFrame(stackNumber, true);
            sb.AppendLine("Caller : " + stackFrame.GetMethod().ReflectedType + "/" +
                          CallerMember(stackFrame.GetMethod().Name));

            var path = stackFrame.GetFileName() ?? string.Empty;
            sb.AppendLine(string.Empty);
            if (path != string.Empty)
            {
                sb.AppendLine("Path : " + Directory.GetParent(path));
            }

            sb.AppendLine(string.Empty);
            sb.AppendLine("FileName : " + Path.GetFileName(stackFrame.GetFileName()));
            sb.AppendLine(string.Empty);
            sb.AppendLine("FileLine : " + stackFrame.GetFileLineNumber());

            switch (type)
            {
                case DebugType.Log:
                    Debug.Log(sb);
                    break;

                case DebugType.Error:
                    Debug.LogError(sb);
                    break;

                case DebugType.Warning:
                    Debug.LogWarning(sb);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Turns the runtime names of constructors, static constructors and finalizers into
        /// readable labels; any other name passes through unchanged.
        /// </summary>
        private static string CallerMember(string callerMemberLine)
        {
            switch (callerMemberLine)
            {
                case ".ctor":
                    return "Constructor";

                case ".cctor":
                    return "StaticConstructor";

                case "Finalize":
                    return "Destructor";

                default:
                    return callerMemberLine;
            }
        }
    }
}
