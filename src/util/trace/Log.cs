using System;
using System.Diagnostics;

namespace com.sap.nw.nwbc.util.trace
{
    /// <summary>
    /// Writes log lines through System.Diagnostics.Trace.
    /// </summary>
    public static class Log
    {
        public static void LogException(Exception e, string message)
        {
            Trace.TraceError(message + " " + e);
        }
    }

    /// <summary>
    /// Log lines of one ambit; the ambit's type name is the trace category.
    /// </summary>
    public static class Log<TAmbit>
    {
        public static void Warn(params object[] message)
        {
            Write("Warn", message);
        }

        public static void Infrastructure(params object[] message)
        {
            Write("Infrastructure", message);
        }

        public static void Verbose(params object[] message)
        {
            Write("Verbose", message);
        }

        private static void Write(string level, object[] message)
        {
            Trace.WriteLine(string.Concat(message), typeof(TAmbit).Name + " " + level);
        }
    }
}
