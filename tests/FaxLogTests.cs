/*
 * Runs FaxLog's background polling against the Wc3 device of the shared FaxDevices fixture and
 * judges the outcome by log4net messages collected in memory. Each test instance gets its own
 * config folder through XDG_CONFIG_HOME and writes NotificationSettings.xml there. The constructor
 * installs the appender and Dispose removes it, restores the variable and deletes the folder. One
 * test checks that a first poll only records a baseline and that a later print-log entry raises a
 * notification with a tray balloon. The other invokes the private tick handler directly with six
 * devices configured.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Fenvevo.Device.Applications.DeviceFaxLogNotifications;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// FaxLog's background polls against the WC3 stand-in of FaxDevices, with the settings in an
    /// application data folder of the test's own.
    /// </summary>
    [Collection("FaxDevices")]
    public class FaxLogTests : IDisposable
    {
        readonly FaxDevices devices;
        readonly string home = FaxDevices.NewFolder();
        /// <summary>
        /// Field initializers run before the constructor body, so this keeps the value from before
        /// the test overrides it, and Dispose puts it back (null removes the variable).
        /// </summary>
        readonly string previousHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        readonly MemoryAppender log = new MemoryAppender();
        readonly Logger logger = (Logger)LogManager.GetLogger("remotefax.log").Logger;

        public FaxLogTests(FaxDevices devices)
        {
            this.devices = devices;
            devices.UseDatabase();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            // Without this flag a log4net hierarchy counts as disabled when no configuration was
            // loaded, and the appender would receive no events.
            logger.Hierarchy.Configured = true;
            logger.AddAppender(log);
        }

        public void Dispose()
        {
            // FaxLog leaves tray icons with an open balloon; a balloon of our own takes the place of the
            // last one and is closed here, while the display is still there.
            using (NotifyIcon icon = new NotifyIcon { Icon = SystemIcons.Information, BalloonTipText = "-", Visible = true })
            {
                icon.ShowBalloonTip(100);
                // Pumps messages for about one second (20 × 50 ms) so the balloon is really shown
                // before the icon is disposed.
                for (int i = 0; i < 20; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            }
            logger.RemoveAppender(log);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previousHome);
            Directory.Delete(home, true);
        }

        static void WaitFor(Func<bool> condition)
        {
            // Checks up to 600 times, 100 ms apart, which is about a minute. The final Assert
            // evaluates the condition again, so a timeout fails the test instead of passing
            // silently.
            for (int i = 0; i < 600 && !condition(); i++)
                Thread.Sleep(100);
            Assert.True(condition());
        }

        bool Notified()
        {
            // Matches on the message prefix only, so any event from that worker counts, whatever
            // follows in the text.
            return log.GetEvents().Any(e => e.RenderedMessage.StartsWith("Background worker 1 triggered a notification"));
        }

        [Fact]
        public void Poll_RaisesANotificationForANewFaxPrintOutOnly()
        {
            string folder = Path.Combine(home, "Jalrovik", "Remote FAX", "Workspace", "Notifications");
            Directory.CreateDirectory(folder);
            // A single device entry with notifications and print-out detection on, and fax box and
            // memory RX off.
            new XElement("allDevices", new XElement("device", new XElement("deviceID", FaxDevices.Wc3Id),
                new XElement("notificationSetting", "True"), new XElement("printOutEnabled", "True"), new XElement("FAXboxEnabled", "False"),
                new XElement("FAXboxNumber", ""), new XElement("FAXboxName", ""), new XElement("FAXboxPassword", ""),
                new XElement("FAXRXEnabled", "False"))).Save(Path.Combine(folder, "NotificationSettings.xml"));

            // The first FaxLog only has to write PrintLogsNotifications.xml, its baseline. Nothing
            // newer existed yet, so no notification may have been logged.
            using (new FaxLog())
                WaitFor(() => File.Exists(Path.Combine(folder, "PrintLogsNotifications.xml")));
            Assert.False(Notified());

            // The job added here is newer than the baseline, so the next FaxLog's poll has
            // something to report.
            FaxDevices.AddEntry(devices.Wc3.DeviceFile, "printlogsnmp");
            using (FaxLog faxLog = new FaxLog())
            {
                // shown as WorkbenchAutoStart shows it: the balloon's icon goes when its balloon closes
                faxLog.Show();
                // The private components container holds FaxLog's NotifyIcons, so counting them
                // shows when a balloon's icon comes and goes.
                IContainer components = (IContainer)typeof(FaxLog).GetField("components", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(faxLog);
                Func<int> icons = () => components.Components.OfType<NotifyIcon>().Count();
                int before = icons();
                // DoEvents lets this thread process the icon and balloon messages. The first wait
                // needs both the log line and an extra icon; the second wait needs the count back
                // where it started, meaning the icon went away with its balloon.
                WaitFor(() => { Application.DoEvents(); return Notified() && icons() > before; });
                WaitFor(() => { Application.DoEvents(); return icons() == before; });
            }
        }

        [Fact]
        public void Tick_WithMoreThanFiveDevicesInTheSettings_IsLogged()
        {
            string folder = Path.Combine(home, "Jalrovik", "Remote FAX", "Workspace", "Notifications");
            Directory.CreateDirectory(folder);
            // Six device elements that carry only an id and no other settings.
            new XElement("allDevices", Enumerable.Range(1, 6).Select(i => new XElement("device", new XElement("deviceID", i))))
                .Save(Path.Combine(folder, "NotificationSettings.xml"));

            // The tick handler is called directly on this thread with a null sender. The test only
            // expects an "EXCEPTION: device1_Tick" log event from it.
            using (FaxLog faxLog = new FaxLog())
                typeof(FaxLog).GetMethod("device1_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(faxLog, new object[] { null, EventArgs.Empty });
            Assert.Contains(log.GetEvents(), e => e.RenderedMessage.StartsWith("EXCEPTION: device1_Tick"));
        }
    }
}
