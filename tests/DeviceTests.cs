/*
 * Runs the device layer against the devices of the shared FaxDevices fixture. Loading a workspace
 * registers the device given by address in the database, and device properties are answered from
 * the device's objects by OID. Every test in the collection shares the fixture, so each
 * constructor call points the layer back at the fixture's database. The first test resets the
 * global connection settings and closes the database before removing its folder.
 */
using System.Data;
using System.IO;
using System.Xml.Linq;
using System.Linq;
using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Common;
using Fenvevo.Core.Services.DbController;
using Fenvevo.Device.Applications.DeviceInfo;
using Fenvevo.Device.Controllers.DeviceController;
using Fenvevo.Device.Services.DeviceConnection;
using Fenvevo.Device.Workspace;
using ICSharpCode.Core;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The device layer against the device stand-ins: registration of the command-line device,
    /// device properties over SNMP.
    /// </summary>
    [Collection("FaxDevices")]
    public class DeviceTests
    {
        readonly FaxDevices devices;

        public DeviceTests(FaxDevices devices)
        {
            this.devices = devices;
            devices.UseDatabase();
        }

        [Fact]
        public void WorkspaceLoadRegistersTheCommandLineDeviceOnce()
        {
            string folder = FaxDevices.NewFolder();
            try
            {
                // The database file sits in a fresh folder, so the table starts empty and the row
                // count reflects only this test's registrations.
                DbControllerFactory.GetDbController().SetDbSource(Path.Combine(folder, "knvws.fdb"));
                ApplicationData.ConnectionMode = ApplicationData.Connection.NETWORK;
                ApplicationData.DeviceIP = devices.Wc3.Address;
                PropertyService.Set("RemoteFaxHostDiscovered", "False");

                // The workspace is loaded twice on purpose: the second load must find the device
                // already registered and add no row.
                new DeviceWorkspaceFeature().Loaded();
                new DeviceWorkspaceFeature().Loaded();

                DataTable rows = FaxDevices.Sql("SELECT DEVICE_ID, SERIAL_NUMBER, FAX_SUPPORTED FROM ACC_DEVICE");
                Assert.Equal(1, rows.Rows.Count);
                // The registered row's ID must be the one the connection layer finds for the
                // device's address.
                Assert.Equal(rows.Rows[0]["DEVICE_ID"], DeviceConnection.Instance.GetDeviceIDByIP(devices.Wc3.Address));
                Assert.Equal("Orvane FX-4100 MFP", DeviceInfo.Instance.GetDevicePropertyByDeviceId((string)rows.Rows[0]["DEVICE_ID"], "MODEL_NAME"));
                Assert.Equal("QX41000123", rows.Rows[0]["SERIAL_NUMBER"]);
                Assert.Equal("Yes", rows.Rows[0]["FAX_SUPPORTED"]);
                // The load turns the discovered flag, set to False beforehand, to True.
                Assert.Equal("True", PropertyService.Get("RemoteFaxHostDiscovered"));
            }
            finally
            {
                ApplicationData.DeviceIP = null;
                // The database is closed before the folder is deleted, so the database file is no
                // longer held open.
                DbControllerFactory.GetDbController().Close();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// A property is the device's value of its OID; NotSupported when the property data has no
        /// OID for it or the device has no such object.
        /// </summary>
        [Theory]
        [InlineData(2104343, false, "No")]
        [InlineData(4242, false, "NotSupported")]
        [InlineData(1054815, true, "NotSupported")]
        public void GetPropertyAnswersTheValueOrNotSupported(int propertyId, bool removeFromDevice, string expected)
        {
            if (removeFromDevice)
            {
                XDocument device = XDocument.Load(devices.Wc2.DeviceFile);
                // The OID is a fixed prefix, then the property ID, then ".0". Single throws unless
                // the device file has exactly one such object, so the case stops at once if the
                // data changes. The edit is saved into the fixture's device file.
                device.Descendants("object").Single(o => (string)o.Attribute("oid") == "1.3.6.1.4.1.1347.47.9." + propertyId + ".0").Remove();
                device.Save(devices.Wc2.DeviceFile);
            }
            // The controller is chosen by the model name and reaches the device at its address.
            IDeviceController controller = DeviceController.GetController("Orvane FX-2100 MFP", new AdaptorParams(devices.Wc2.Address));

            // The property's value comes back as a RequestResult, and its StringValue is compared
            // as text.
            Assert.Equal(expected, ((RequestResult)controller.GetProperty(propertyId)).StringValue);
        }
    }
}
