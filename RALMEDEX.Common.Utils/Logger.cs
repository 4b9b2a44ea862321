using System;
using System.Diagnostics;

namespace RALMEDEX.Common.Utils
{
    /// <summary>
    /// Writes log lines through System.Diagnostics.Trace, so they land in whatever listeners the
    /// program has added (the proxy service adds PerformanceSentryProxyLog.txt).
    /// </summary>
    public static class Logger
    {
        public static void LogLine(string line)
        {
            Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + line);
        }
    }
}
