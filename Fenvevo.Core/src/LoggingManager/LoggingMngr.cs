using System;
using System.Globalization;
using System.IO;
using System.Resources;
using Fenvevo.Core.LoggingManager.Resources;
using log4net;

namespace Fenvevo.Core.LoggingManager
{
    /// <summary>
    /// The audit log: every start attempt is one CSV line (time, id, result, local password used)
    /// in AuditLog.csv of the user's application data folder (Jalrovik/Remote FAX). Records are
    /// written by the handler that SubscribeAuditLogHandler attaches to the audit log event.
    /// </summary>
    public static class LoggingMngr
    {
        public const string AUDIT_LOG_FILE = "AuditLog.csv";

        private delegate void AuditLogEventHandler(ActionType action, object[] args);

        private static ILog logger = LogManager.GetLogger("remotefax.log");
        private static event AuditLogEventHandler AuditLog;

        /// <summary>
        /// Guards the audit log file (records and the export copy).
        /// </summary>
        internal static readonly object FileLock = new object();

        /// <summary>
        /// Full name of the audit CSV file.
        /// </summary>
        public static string AuditLogPath
        {
            get
            {
                return Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Jalrovik"), "Remote FAX"), AUDIT_LOG_FILE);
            }
        }

        public static void SubscribeAuditLogHandler()
        {
            AuditLog -= OnAuditLog;
            AuditLog += OnAuditLog;
        }

        public static void UnsubscribeAuditLogHandler()
        {
            AuditLog -= OnAuditLog;
        }

        public static LaunchOperation GenerateLogOperation(DateTime time, Guid id, OperationResult result, bool isLocalPasswordUsed)
        {
            return new LaunchOperation(time, id, result, isLocalPasswordUsed);
        }

        /// <summary>
        /// Raises the audit log event; nothing is written while no handler is subscribed.
        /// </summary>
        public static void FireAuditLogEvent(ActionType action, object[] args)
        {
            AuditLogEventHandler handler = AuditLog;
            if (handler != null)
            {
                handler(action, args);
            }
        }

        private static void OnAuditLog(ActionType action, object[] args)
        {
            if (action != ActionType.AddRecord || args == null)
            {
                return;
            }
            foreach (object arg in args)
            {
                LaunchOperation operation = arg as LaunchOperation;
                if (operation != null)
                {
                    AddRecord(operation);
                }
            }
        }

        private static void AddRecord(LaunchOperation operation)
        {
            try
            {
                string line = string.Join(",", new string[] {
                    operation.Time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                    operation.Id.ToString(),
                    operation.Result.ToString(),
                    operation.IsLocalPasswordUsed ? "Yes" : "No" });
                lock (FileLock)
                {
                    string path = AuditLogPath;
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    if (!File.Exists(path))
                    {
                        string header = new ResourceManager(typeof(StringResource)).GetString("audit_log_header");
                        File.AppendAllText(path, header + Environment.NewLine);
                    }
                    File.AppendAllText(path, line + Environment.NewLine);
                }
            }
            catch (Exception ex)
            {
                logger.Error("LoggingMngr: cannot write the audit log", ex);
            }
        }
    }
}
