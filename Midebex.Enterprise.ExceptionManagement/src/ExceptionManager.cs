/*
 * Builds one entry (local time, each extra name/value pair on its own line, then the exception
 * text), writes it to the trace listeners, and appends it to the log file as well when the
 * settings name one. The static Publish takes its settings from the application configuration,
 * while the instance overload takes them as an argument.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Text;
using Midebex.Enterprise.ExceptionManagement.Contracts;

namespace Midebex.Enterprise.ExceptionManagement
{
    /// <summary>
    /// Publishes an exception and the extra name/value pairs its caller adds, where an operator
    /// reads them: the trace listeners, and the log file named by the
    /// "ExceptionManagement.LogFile" setting when it is set.
    /// </summary>
    public sealed class ExceptionManager : IExceptionPublisher
    {
        public const string LOG_FILE_SETTING = "ExceptionManagement.LogFile";

        /// <summary>
        /// Serializes the appends made within this process, so two entries published at once are
        /// written one after the other in the file.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// Only this class creates instances, so other code publishes through the static Publish or
        /// through the IExceptionPublisher interface.
        /// </summary>
        private ExceptionManager() { }

        public static void Publish(Exception exception, NameValueCollection additionalInfo)
        {
            new ExceptionManager().Publish(exception, additionalInfo, ConfigurationManager.AppSettings);
        }

        public void Publish(Exception exception, NameValueCollection additionalInfo, NameValueCollection configSettings)
        {
            StringBuilder entry = new StringBuilder();
            entry.AppendFormat("{0:yyyy-MM-dd HH:mm:ss} Exception published{1}", DateTime.Now, Environment.NewLine);
            if (additionalInfo != null)
            {
                foreach (string name in additionalInfo.AllKeys)
                {
                    entry.AppendFormat("{0}: {1}{2}", name, additionalInfo[name], Environment.NewLine);
                }
            }
            // A null exception still yields an entry, with a placeholder in place of the exception
            // text.
            entry.AppendLine(exception == null ? "(no exception)" : exception.ToString());

            Trace.WriteLine(entry.ToString());
            // With no settings, or an empty setting, the entry goes to trace only.
            string logFile = configSettings == null ? null : configSettings[LOG_FILE_SETTING];
            if (!string.IsNullOrEmpty(logFile))
            {
                lock (_lock)
                {
                    File.AppendAllText(logFile, entry.ToString() + Environment.NewLine);
                }
            }
        }
    }
}
