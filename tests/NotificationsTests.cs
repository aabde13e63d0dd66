/*
 * Sets up FaxDevices, the fixture shared by every class in the "FaxDevices" collection, and tests
 * NotificationsController against it. The fixture starts two device processes through StandIn,
 * records both devices in a database in its own temp folder, and later lets tests run SQL there or
 * add a newer fax entry to a device file. NotificationsTests writes a settings file into a
 * per-test folder and runs a detection twice to set a baseline. It then adds an entry and expects
 * the next detection to find it. Other tests call the controller's baseline-saving and SNMP
 * methods directly and read back the XML files they write.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Services.DbController;
using Fenvevo.Device.Controller.DeviceFaxNotificationsController;
using Fenvevo.Device.Controllers.DocumentBoxController.ValueObjects;
using Fenvevo.Core.Services.Soap.LogManagement.LogInformation;
using Program.Tests.Helpers;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The example devices of the device and notification tests (WC3 on 127.0.0.6, WC2 on 127.0.0.7),
    /// stored with the login "Admin"/"Admin" in a workspace database of the tests' own.
    /// </summary>
    public sealed class FaxDevices : IDisposable
    {
        /// <summary>
        /// These ids are the DEVICE_ID values of the two rows the constructor inserts.
        /// </summary>
        public const string Wc3Id = "test-wc3", Wc2Id = "test-wc2";
        public readonly StandIn Wc3, Wc2;
        readonly string folder = NewFolder();
        /// <summary>
        /// Static and only ever incremented, so every AddEntry call in the process gets a larger n,
        /// a later time and a unique name.
        /// </summary>
        static int entries;

        public FaxDevices()
        {
            // The database is selected first so the INSERTs below go into this fixture's file.
            UseDatabase();
            // The processes start before the rows are inserted, because each row stores its
            // device's Address.
            Wc3 = new StandIn("127.0.0.6", "wc3-fax.xml");
            Wc2 = new StandIn("127.0.0.7", "wc2-fax.xml");
            Sql("INSERT INTO ACC_DEVICE (DEVICE_ID, IP_ADDRESS, MODEL_NAME, LOGIN_USER, LOGIN_PASSWORD, AUTH_MODE) VALUES (@p0, @p1, @p2, 'Admin', 'Admin', 0)", Wc3Id, Wc3.Address, "Orvane FX-4100 MFP");
            Sql("INSERT INTO ACC_DEVICE (DEVICE_ID, IP_ADDRESS, MODEL_NAME, LOGIN_USER, LOGIN_PASSWORD, AUTH_MODE) VALUES (@p0, @p1, @p2, 'Admin', 'Admin', 0)", Wc2Id, Wc2.Address, "Orvane FX-2100 MFP");
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "devicetest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public void UseDatabase()
        {
            // Each test class calls this before using the database, because the controller from
            // DbControllerFactory can be pointed at another file in between, as LauncherTests
            // does.
            DbControllerFactory.GetDbController().SetDbSource(Path.Combine(folder, "knvws.fdb"));
        }

        /// <summary>Runs SQL on the current workspace database (values as @p0, @p1, ...).</summary>
        public static DataTable Sql(string sql, params object[] values)
        {
            using (DbConnection connection = DbControllerFactory.GetDbController().CreateConnection())
            {
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                // Parameters are named by position: two values become @p0 and @p1.
                for (int i = 0; i < values.Length; i++)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = "@p" + i;
                    parameter.Value = values[i];
                    command.Parameters.Add(parameter);
                }
                DataTable table = new DataTable();
                // Only text that starts exactly with "SELECT" (case-sensitive, no leading blanks)
                // is read into the table. Any other statement runs as a non-query, and an empty
                // table is returned.
                if (sql.StartsWith("SELECT"))
                    table.Load(command.ExecuteReader());
                else
                    command.ExecuteNonQuery();
                return table;
            }
        }

        /// <summary>
        /// Adds to the device file a fax entry newer than all before: a job log row ("printlogsnmp"),
        /// a print job log entry ("printlogwsdl"), a confirmation box document ("faxrx") or a document
        /// of box 1 ("faxbox").
        /// </summary>
        public static void AddEntry(string deviceFile, string detection, string start = null)
        {
            // For the third call, n is 3: the document is named test3 with size 1003, the SNMP job
            // id is 503, the print job number is 703, and the time is the fixed base plus three
            // minutes.
            int n = ++entries;
            // A given start is used as it is; only without one is the time derived from n.
            string date = start ?? new DateTime(2030, 1, 1).AddMinutes(n).ToString("yyyy-MM-dd HH:mm:ss");
            XDocument device = XDocument.Load(deviceFile);
            XElement document = new XElement("document", new XAttribute("name", "test" + n), new XAttribute("size", 1000 + n), new XAttribute("registered", date));
            switch (detection)
            {
                case "printlogsnmp":
                    // AddFirst places the job at the top of the list. A start given without any
                    // '-', such as "3600", is written as startSeconds; any other value is written
                    // as start.
                    device.Root.Element("jobLog").AddFirst(new XElement("job", new XAttribute("id", 500 + n), new XAttribute("type", 19),
                        new XAttribute("name", "FAX test " + n), new XAttribute(start != null && !start.Contains("-") ? "startSeconds" : "start", date)));
                    break;
                case "printlogwsdl":
                    device.Root.Element("printJobLog").AddFirst(new XElement("job", new XAttribute("number", 700 + n), new XAttribute("reference", 500 + n),
                        new XAttribute("name", "FAX test " + n), new XAttribute("kind", "STORED_FAX_RECEIVE"), new XAttribute("start", date)));
                    break;
                case "faxrx":
                    device.Root.Element("confirmationBox").Add(document);
                    break;
                default:
                    // "faxbox" and any other unknown detection fall here. The device file must
                    // contain a box numbered "1", otherwise First throws.
                    device.Root.Element("boxes").Elements("box").First(b => (string)b.Attribute("number") == "1").Add(document);
                    break;
            }
            device.Save(deviceFile);
        }

        public void Dispose()
        {
            Wc3.Dispose();
            Wc2.Dispose();
            // The database is closed before its folder is deleted, so the file is no longer held
            // open.
            DbControllerFactory.GetDbController().Close();
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// xUnit creates one FaxDevices for all classes marked [Collection("FaxDevices")], disposes it
    /// after the last of them, and does not run those classes in parallel with each other.
    /// </summary>
    [CollectionDefinition("FaxDevices")]
    public class FaxDevicesCollection : ICollectionFixture<FaxDevices>
    {
    }

    /// <summary>
    /// NotificationsController against the device stand-ins: the four detections, the choice of the
    /// newest box document and job log entry, the fax box file of several devices, the SNMP start time.
    /// </summary>
    [Collection("FaxDevices")]
    public class NotificationsTests : IDisposable
    {
        readonly FaxDevices devices;
        readonly string folder = FaxDevices.NewFolder();

        public NotificationsTests(FaxDevices devices)
        {
            this.devices = devices;
            devices.UseDatabase();
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        NotificationsController Controller(string deviceId, string operation)
        {
            // The print-log detections use the constructor without an operation; "faxrx" and
            // "faxbox" pass theirs.
            NotificationsController controller = operation == null ? new NotificationsController(deviceId) : new NotificationsController(deviceId, operation);
            controller.path = folder + Path.DirectorySeparatorChar;
            return controller;
        }

        void WriteSettings(string deviceId, string boxPassword)
        {
            // Box 1 named box1, with the password given for the device.
            new XElement("allDevices", new XElement("device", new XElement("deviceID", deviceId), new XElement("FAXboxNumber", "1"),
                new XElement("FAXboxName", "box1"), new XElement("FAXboxPassword", boxPassword))).Save(Path.Combine(folder, "NotificationSettings.xml"));
        }

        bool Detect(string deviceId, string detection)
        {
            switch (detection)
            {
                case "printlogsnmp": return Controller(deviceId, null).isThereANewPrintLogSNMP();
                case "printlogwsdl": return Controller(deviceId, null).isThereANewPrintLogWSDL();
                case "faxrx": return Controller(deviceId, "faxrx").isThereANewFaxRXBox();
                default: return Controller(deviceId, "faxbox").isThereANewFaxBox();
            }
        }

        [Theory]
        [InlineData(false, "printlogsnmp")]
        [InlineData(false, "printlogwsdl")]
        [InlineData(false, "faxrx")]
        [InlineData(false, "faxbox")]
        [InlineData(true, "faxrx")]
        [InlineData(true, "faxbox")]
        public void DetectsOnlyAFaxAddedAfterTheBaseline(bool wc2, string detection)
        {
            string deviceId = wc2 ? FaxDevices.Wc2Id : FaxDevices.Wc3Id;
            StandIn device = wc2 ? devices.Wc2 : devices.Wc3;
            // The output length at the start marks where this test's requests begin, so the counts
            // below ignore earlier tests.
            int start = device.Output.Length;
            WriteSettings(deviceId, wc2 ? "2468" : "1234");

            // The first call stores the baseline and reports nothing. The second shows that an
            // unchanged device still reports nothing. After AddEntry, the third must report true.
            Assert.False(Detect(deviceId, detection));
            Assert.False(Detect(deviceId, detection));
            FaxDevices.AddEntry(device.DeviceFile, detection);
            Assert.True(Detect(deviceId, detection));

            // Each device session a detection opens is closed again.
            Func<string, int> count = request => Regex.Matches(device.Output.Substring(start), request + ": OK").Count;
            // A logout can finish after the detection returns, so the test waits up to five
            // seconds for the counts of "loginRequest: OK" and "logoutRequest: OK" to match, then
            // asserts that they do.
            SpinWait.SpinUntil(() => count("loginRequest") == count("logoutRequest"), 5000);
            Assert.Equal(count("loginRequest"), count("logoutRequest"));
        }

        /// <summary>
        /// The print job log read through SOAP: a new fax entry listed after the older ones is found,
        /// and its start time is kept as the device reported it.
        /// </summary>
        [Fact]
        public void WsdlJobLogTakesTheNewestFaxEntryWhereverItIsListed()
        {
            WriteSettings(FaxDevices.Wc3Id, "1234");
            Assert.False(Detect(FaxDevices.Wc3Id, "printlogwsdl"));
            FaxDevices.AddEntry(devices.Wc3.DeviceFile, "printlogwsdl");
            XDocument device = XDocument.Load(devices.Wc3.DeviceFile);
            // The newest job, which AddEntry put first, is moved to the end of the list, so the
            // detection cannot rely on the newest job being listed first.
            XElement job = device.Root.Element("printJobLog").Elements("job").First();
            job.Remove();
            device.Root.Element("printJobLog").Add(job);
            device.Save(devices.Wc3.DeviceFile);

            Assert.True(Detect(FaxDevices.Wc3Id, "printlogwsdl"));
            // The saved file must hold exactly one printLogFaxEntryTime. It is compared as a
            // parsed DateTime with the job's start attribute.
            string stored = XDocument.Load(Path.Combine(folder, "PrintLogsNotifications.xml")).Descendants("printLogFaxEntryTime").Single().Value;
            Assert.Equal(DateTime.Parse((string)job.Attribute("start")), DateTime.Parse(stored));
        }

        /// <summary>
        /// A box name that another device's entry in the fax box file already uses is a new entry
        /// for this device, and its next new document is found.
        /// </summary>
        [Fact]
        public void FaxBoxNameOfAnotherDeviceStartsAnEntryOfItsOwn()
        {
            // The existing file has box1 under another device and box0 under no-device, so
            // no-device has no box1 entry yet.
            WriteSettings("no-device", "");
            new XElement("AllFaxBoxLogs",
                new XElement("faxBoxFaxEntry", new XElement("faxBoxDeviceID", "other"), new XElement("FAXboxName", "box1"), new XElement("faxBoxFaxKey", "a"), new XElement("faxBoxFaxEntryTime", "2024/3/1/9/0/0")),
                new XElement("faxBoxFaxEntry", new XElement("faxBoxDeviceID", "no-device"), new XElement("FAXboxName", "box0"), new XElement("faxBoxFaxKey", "b"), new XElement("faxBoxFaxEntryTime", "2024/3/1/9/0/0")))
                .Save(Path.Combine(folder, "FaxBoxNotifications.xml"));
            NotificationsController controller = Controller("no-device", "faxbox");
            // dev_id is set directly, so no-device works without a database row.
            controller.dev_id = "no-device";
            DocumentListValue list = new DocumentListValue();
            list.Documents.Add(new DocumentValue("c", "2024/3/2/9/0/0", 100));

            // The first save only creates no-device's box1 entry from document c and reports
            // nothing. Adding the newer document d makes the second save report it.
            Assert.False(controller.saveLatestFAXBOXDocstoXML(list));
            list.Documents.Add(new DocumentValue("d", "2024/3/3/9/0/0", 100));
            Assert.True(controller.saveLatestFAXBOXDocstoXML(list));
        }

        /// <summary>
        /// The stored baseline key names the chosen document: the newest, the last of equal dates.
        /// </summary>
        [Theory]
        [InlineData(false, "a:2024/3/1/9/0/0 b:2024/3/5/9/0/0 c:2024/3/2/9/0/0", "b")]
        [InlineData(false, "a:2024/3/5/9/0/0 b:2024/3/5/9/0/0", "b")]
        [InlineData(false, "a:2024/3/9/9/0/0 b:2024/3/1/9/0/0", "a")]
        [InlineData(true, "a:2024/3/1/9/0/0 b:2024/3/5/9/0/0 c:2024/3/2/9/0/0", "b")]
        [InlineData(true, "a:2024/3/5/9/0/0 b:2024/3/5/9/0/0", "b")]
        [InlineData(true, "a:2024/3/9/9/0/0 b:2024/3/1/9/0/0", "a")]
        public void BaselineKeepsTheNewestDocument(bool faxRx, string documents, string expected)
        {
            WriteSettings("no-device", "");
            NotificationsController controller = Controller("no-device", "faxbox");
            controller.dev_id = "no-device";
            DocumentListValue list = new DocumentListValue();
            foreach (string document in documents.Split(' '))
                list.Documents.Add(new DocumentValue(document.Split(':')[0], document.Split(':')[1], 100));

            // This is the first save for no-device, so it only stores the baseline and returns
            // false.
            Assert.False(faxRx ? controller.saveLatestFAXRXDocstoXML(list) : controller.saveLatestFAXBOXDocstoXML(list));
            string key = XDocument.Load(Path.Combine(folder, faxRx ? "FaxRXNotifications.xml" : "FaxBoxNotifications.xml"))
                .Descendants(faxRx ? "FAXRXFaxKey" : "faxBoxFaxKey").Single().Value;
            // Only the document name and the underscore after it are checked; the rest of the key
            // is not.
            Assert.StartsWith(expected + "_", key);
        }

        /// <summary>
        /// A job log start time sent as seconds since 1970 UTC is shown in local time; one sent as
        /// text keeps its date and minute.
        /// </summary>
        [Theory]
        [InlineData("3600")]
        [InlineData("2024-03-05 14:07:09")]
        public void SnmpJobLogStartTimeIsLocalTime(string start)
        {
            // "3600" has no '-', so AddEntry stores it as startSeconds; the other value is stored
            // as a text start.
            FaxDevices.AddEntry(devices.Wc3.DeviceFile, "printlogsnmp", start);
            NotificationsController controller = Controller(FaxDevices.Wc3Id, null);
            // Sets up SNMP access from the Wc3 device's address parameters.
            controller.InitOperator(new AdaptorParams(devices.Wc3.Address).AdaptorSnmpParams.ToHashtable());

            // The first returned entry is used; the test relies on it being the job AddEntry just
            // placed at the top of the job log.
            DATE_TIME_ENTRY time = controller.getPrintLogSNMP().First().common.start_time;

            // 3600 seconds is one hour after the Unix epoch in UTC, shifted by the current local
            // offset: a +2 h zone expects 03:00:00. The text start expects seconds of 0, so only
            // its date, hour and minute must survive.
            DateTime expected = start.Contains("-") ? new DateTime(2024, 3, 5, 14, 7, 0)
                : new DateTime(1970, 1, 1, 1, 0, 0).Add(TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow));
            Assert.Equal(expected, new DateTime(time.year, time.month, time.day, time.hour, time.minute, time.second));
        }
    }
}
