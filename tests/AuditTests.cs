/*
 * Checks that start attempts fired as audit events become CSV lines in the audit log only while
 * the handler is subscribed, and that the scheduled export job copies that log into the folder
 * named by a setting. Each test instance gets its own temporary application data folder, so the
 * log path resolves inside it. The logging and settings state is static and shared by every test,
 * so Dispose unsubscribes, clears the export setting and restores the environment.
 */
using System;
using System.IO;
using System.Threading;
using Fenvevo.Core.LoggingManager;
using ICSharpCode.Core;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The audit log of start attempts and its scheduled export.
    /// </summary>
    public class AuditTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per instance, so lines written by earlier runs or other tests never show
        /// up in the file read back.
        /// </summary>
        readonly string home = Path.Combine(Path.GetTempPath(), "audit-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so Dispose can put the variable back; a null value restores it as unset.
        /// </summary>
        readonly string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public AuditTests()
        {
            // the user's application data folder (Mono: $XDG_CONFIG_HOME)
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
        }

        public void Dispose()
        {
            LoggingMngr.UnsubscribeAuditLogHandler();
            PropertyService.Set(LogExporter.EXPORT_FOLDER_PROPERTY, "");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
            Directory.Delete(home, true);
        }

        /// <summary>
        /// The fixed timestamp makes every written line predictable. The operation goes in as the
        /// single element of the event's argument array.
        /// </summary>
        static void Record(Guid id, OperationResult result, bool localPassword)
        {
            LaunchOperation operation = LoggingMngr.GenerateLogOperation(new DateTime(2024, 5, 6, 7, 8, 9), id, result, localPassword);
            LoggingMngr.FireAuditLogEvent(ActionType.AddRecord, new object[] { operation });
        }

        [Fact]
        public void StartAttempts_AreCsvLinesInTheApplicationDataFolderWhileSubscribed()
        {
            Guid failed = Guid.NewGuid(), success = Guid.NewGuid();
            LoggingMngr.SubscribeAuditLogHandler();
            Record(failed, OperationResult.Failed, true);
            Record(success, OperationResult.Success, false);
            LoggingMngr.UnsubscribeAuditLogHandler();
            // This record is fired after unsubscribing, so it must not reach the file: the file
            // holds the header and exactly two records.
            Record(Guid.NewGuid(), OperationResult.Success, false);

            // Each row holds the date as year-month-day with 24-hour time, the operation GUID, the
            // result's enum name, and Yes or No for the local password flag. For example, the
            // first record, fired with true, ends in Yes.
            string[] lines = File.ReadAllLines(Path.Combine(home, "Jalrovik", "Remote FAX", "AuditLog.csv"));
            Assert.Equal(new[] {
                "Date and time,Operation ID,Result,Local password used",
                "2024-05-06 07:08:09," + failed + ",Failed,Yes",
                "2024-05-06 07:08:09," + success + ",Success,No" }, lines);
        }

        [Fact]
        public void ExportJob_CopiesTheAuditLogIntoTheFolderTheSettingNames()
        {
            string folder = Path.Combine(home, "export");
            LoggingMngr.SubscribeAuditLogHandler();
            Record(Guid.NewGuid(), OperationResult.Success, false);

            // With an empty folder setting the job must do nothing. The half-second wait gives it
            // time to act before checking that no folder was made.
            PropertyService.Set(LogExporter.EXPORT_FOLDER_PROPERTY, "");
            LogExporter.AddScheduledExportJob();
            Thread.Sleep(500);
            Assert.False(Directory.Exists(folder));

            PropertyService.Set(LogExporter.EXPORT_FOLDER_PROPERTY, folder);
            LogExporter.AddScheduledExportJob();
            string copy = Path.Combine(folder, "AuditLog.csv");
            string expected = File.ReadAllText(LoggingMngr.AuditLogPath);
            // The copy appears some time after the job is scheduled, so this polls every 100 ms
            // for up to about 5 seconds until the copy matches the log. The assert comes after the
            // loop, so a timeout still fails the test.
            for (int i = 0; i < 50 && !(File.Exists(copy) && File.ReadAllText(copy) == expected); i++)
            {
                Thread.Sleep(100);
            }
            Assert.Equal(expected, File.ReadAllText(copy));
        }
    }
}
