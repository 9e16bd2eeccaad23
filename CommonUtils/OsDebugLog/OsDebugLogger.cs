/*
 * Writes level-tagged messages through Trace, so any added listener, such as a log file, receives
 * them; exceptions are logged as their full ToString text.
 */
using System;
using System.Diagnostics;
namespace CommonUtils.OsDebugLog
{
    public enum LogLevel
    {
        INFO,
        ERROR
    }

    /// <summary>
    /// 经 System.Diagnostics.Trace 写日志（Windows 上即系统调试日志），每行带级别
    /// </summary>
    public class OsDebugLogger
    {
        public void Log(LogLevel level, string message)
        {
            Trace.WriteLine(message, level.ToString());
        }

        public void Log(LogLevel level, Exception ex)
        {
            Log(level, ex.ToString());
        }
    }
}
