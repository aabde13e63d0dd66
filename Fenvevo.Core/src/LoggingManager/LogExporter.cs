/*
 * A System.Threading.Timer copies the audit CSV from LoggingMngr.AuditLogPath into the configured
 * folder, first at once and then on every period. The copy holds LoggingMngr.FileLock, which
 * AddRecord also holds while it appends. A second call to AddScheduledExportJob replaces the
 * running timer. Copy errors are only logged.
 */
using System;
using System.IO;
using System.Threading;
using ICSharpCode.Core;
using log4net;

namespace Fenvevo.Core.LoggingManager
{
    /// <summary>
    /// Scheduled export of the audit log: a timer copies AuditLog.csv into the folder named by the
    /// setting AuditLogExportFolder, at once and then every hour. No job is added when the setting
    /// names no folder.
    /// </summary>
    public static class LogExporter
    {
        public const string EXPORT_FOLDER_PROPERTY = "AuditLogExportFolder";
        /// <summary>
        /// 60 * 60 * 1000 = 3,600,000 ms, the timer period in milliseconds.
        /// </summary>
        public const int EXPORT_INTERVAL = 60 * 60 * 1000;

        private static ILog logger = LogManager.GetLogger("remotefax.log");
        /// <summary>
        /// The static field keeps the running timer referenced until a later call disposes it.
        /// </summary>
        private static Timer exportTimer;

        public static void AddScheduledExportJob()
        {
            string folder = PropertyService.Get(EXPORT_FOLDER_PROPERTY);
            if (string.IsNullOrEmpty(folder))
            {
                logger.Debug("LogExporter: no export folder set, no export job");
                return;
            }
            // Disposing the earlier timer first keeps repeated calls from stacking several export
            // jobs.
            if (exportTimer != null)
            {
                exportTimer.Dispose();
            }
            exportTimer = new Timer(Export, folder, 0, EXPORT_INTERVAL);
            logger.Debug("LogExporter: audit log export job into " + folder);
        }

        private static void Export(object state)
        {
            string folder = (string)state;
            try
            {
                // Same lock as LoggingMngr.AddRecord, so the copy never catches a line
                // half-appended.
                lock (LoggingMngr.FileLock)
                {
                    string source = LoggingMngr.AuditLogPath;
                    // No file yet means no record was written; the next tick tries again.
                    if (!File.Exists(source))
                    {
                        return;
                    }
                    Directory.CreateDirectory(folder);
                    // Overwrite is true: each export replaces the previous copy under the same
                    // file name.
                    File.Copy(source, Path.Combine(folder, LoggingMngr.AUDIT_LOG_FILE), true);
                }
                logger.Debug("LogExporter: audit log copied to " + folder);
            }
            catch (Exception ex)
            {
                // The callback runs on a thread-pool thread; an escaping exception there would end
                // the process, so it is logged instead.
                logger.Error("LogExporter: cannot copy the audit log to " + folder, ex);
            }
        }
    }
}
