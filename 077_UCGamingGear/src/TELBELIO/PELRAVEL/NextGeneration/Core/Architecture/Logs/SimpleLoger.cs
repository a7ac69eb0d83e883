/*
 * Logger is the static entry point: each call goes to the single SimpleLoger instance, which
 * prefixes a timestamp, level tag, thread id and calling method, then passes the line to Trace.
 * Creating that instance replaces every Trace listener with one FileLogerTraceListener, so any
 * Trace output in the process then goes to the log file.
 */
using System;
using System.Threading;
using System.Diagnostics;

using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Basic;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Logs
{
    class SimpleLoger : ILoger
    {
        public static SimpleLoger Instance = new SimpleLoger();

        SimpleLoger()
        {
            // Clearing the listeners also drops the default listener, so these lines no longer
            // reach debugger output.
            Trace.Listeners.Clear();
            Trace.Listeners.Add(new FileLogerTraceListener());
        }

        #region ILoger

        public void Debug(object msg)
        {
            Trace.WriteLine(Format(msg, "DBG"));
        }

        public void Warn(object msg)
        {
            Trace.WriteLine(Format(msg, "WAR"));
        }

        public void Info(object msg)
        {
            Trace.WriteLine(Format(msg, "INF"));
        }

        public void Error(object msg)
        {
            Trace.WriteLine(Format(msg, "ERR"));
        }

        #endregion
        private string Format(object msg, string category)
        {
            // The thread id is right-aligned in three characters, so thread 7 prints as "|  7|".
            return $"[{DateTime.Now:MM/dd HH:mm:ss.fff}] {category} |{Thread.CurrentThread.ManagedThreadId,3:D}| {GetCallingStack()} | {msg}";
        }

        private static string GetCallingStack()
        {
            // Five frames cover GetMethodName, GetCallingStack, Format, the level method and the
            // Logger method, which reaches the code that called Logger; a direct call on the
            // instance lands one frame further out.
            string[] methodName = ReflectUtil.GetMethodName(5, true, true);
            return methodName[1] + "." + methodName[0];
        }
    }

    public class Logger
    {
        /// <summary>
        /// The file listener reads this on every write. Setting it to false stops file output, but
        /// messages are still formatted and passed to Trace.
        /// </summary>
        public static bool EnableLog = true;

        public static void DisableLog()
        {
            EnableLog = false;
        }


        public static void Debug(object msg)
        {
            SimpleLoger.Instance.Debug(msg);
        }

        public static void Error(object msg)
        {
            SimpleLoger.Instance.Error(msg);
        }
        public static void Info(object msg = null)
        {
            SimpleLoger.Instance.Info(msg);
        }

        public static void Warn(object msg)
        {
            SimpleLoger.Instance.Warn(msg);
        }
    }
}
