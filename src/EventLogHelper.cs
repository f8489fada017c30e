/*
 * Static logging helper that sends each message both to the console and to a log4net logger. The
 * Write methods fill in the process's main module name as the default source, then pass everything
 * to WriteToLog. WriteToLog echoes the bare message to the console and logs source plus message at
 * the log4net level that matches the EventLogEntryType. LogException builds a detailed error entry
 * from an exception and returns a shorter summary. The static constructor runs before any member
 * is used and sets up the module name, the logger and the configuration.
 */
using log4net;
using System;
using System.Diagnostics;
using System.Text;

namespace Util
{
    public static class EventLogHelper
    {
        static EventLogHelper()
        {
            // Computed once per process, so every one-argument Write call reports the same source.
            ModuleName = Process.GetCurrentProcess().MainModule.ModuleName;
            m_log = LogManager.GetLogger(typeof(EventLogHelper));
            // With no arguments, log4net reads its settings from the application's configuration
            // file.
            log4net.Config.XmlConfigurator.Configure();
        }

        private static string ModuleName;
        private static ILog m_log;

        #region  Output
        /// <summary>
        /// 写控制台消息
        /// </summary>
        public static void OutputMessage(string msg)
        {
            // The prefix is the bracketed local time in 24-hour form, followed by a tab.
            string dateStr = "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]\t";
            Console.Out.WriteLine(dateStr + msg);
        }

        /// <summary>
        /// 打印跟踪信息
        /// </summary>
        public static void TraceInformation(string message)
        {
            Console.WriteLine(message);
        }
        /// <summary>
        /// 打印跟踪信息-警告
        /// </summary>
        public static void TraceWarning(string message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// 打印跟踪信息-断点错误
        /// </summary>
        public static void TraceError(string message)
        {
            Console.WriteLine(message);
        }
        #endregion
        #region  Write

        /// <summary>
        /// 输出information消息
        /// </summary>
        public static void WriteInformationMessage(string message)
        {
            // The process module name stands in for the source, so callers need not pass one.
            EventLogHelper.WriteInformationMessage(EventLogHelper.ModuleName, message);
        }

        /// <summary>
        /// 输出information消息
        /// </summary>
        public static void WriteInformationMessage(string source, string message)
        {
            EventLogHelper.WriteToLog(source, message, EventLogEntryType.Information);
        }

        /// <summary>
        /// 输出警告信息
        /// </summary>
        public static void WriteWarningMessage(string message)
        {
            EventLogHelper.WriteWarningMessage(EventLogHelper.ModuleName, message);
        }
        public static void WriteWarningMessage(string source, string message)
        {
            EventLogHelper.WriteToLog(source, message, EventLogEntryType.Warning);
        }

        /// <summary>
        /// 输出错误信息
        /// </summary>
        public static void WriteErrorMessage(string message)
        {
            EventLogHelper.WriteErrorMessage(EventLogHelper.ModuleName, message);
        }
        public static void WriteErrorMessage(string source, string message)
        {
            EventLogHelper.WriteToLog(source, message, EventLogEntryType.Error);
        }

        #endregion

        #region  系统日志

        /// <summary>
        /// 输出错误信息
        /// </summary>
        /// <returns>返回描述文字</returns>
        public static string LogException(Exception ex)
        {
            // Only the source and message are returned to the caller, while the logged text also
            // carries the stack trace and target site.
            string errMsg = ex.Source + "\r\n"
                + ex.Message + "\r\n";
            StringBuilder errLog = new StringBuilder(ex.Message + "\r\n");
            errLog.AppendFormat(
                "{0}\r\n{1}\r\n", ex.StackTrace, ex.TargetSite);
            if (ex.InnerException != null)
            {
                // An exception's ToString includes its type, message and stack trace, and those of
                // any deeper inner exceptions.
                errLog.AppendLine(ex.InnerException.ToString());
            }

            // ex.Source may be null; string concatenation in WriteToLog treats it as empty.
            WriteToLog(ex.Source, errLog.ToString(), EventLogEntryType.Error);

            return errMsg;
        }

        /// <summary>
        /// 写入日志文件
        /// </summary>
        public static void WriteToLog(string source, string message, EventLogEntryType type)
        {
            // With no logger, nothing is written, not even to the console.
            if (m_log != null)
            {
                // Any failure while logging is swallowed, so logging never throws into the caller.
                try
                {
                    string log = source + "\r\n" + message + "\r\n";

                    // Other entry types, such as the audit values, match no case and are dropped.
                    switch (type)
                    {
                        case EventLogEntryType.Information:
                            TraceInformation(message);
                            m_log.Info(log);
                            break;
                        case EventLogEntryType.Warning:
                            TraceWarning(message);
                            m_log.Warn(log);
                            break;
                        case EventLogEntryType.Error:
                            TraceError(message);
                            m_log.Error(log);
                            break;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion
    }
}
