using System;
using System.Data;
using System.Net;
using System.Net.Sockets;

using ICSharpCode.Core;
using log4net;

using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Common;
using Fenvevo.Core.Workspace;
using Fenvevo.Device.Services.DeviceConnection;
using Fenvevo.Device.Services.DeviceConnection.ValueObjects;
using Jalrovik.CoreServices.Common;

namespace Fenvevo.Device.Workspace
{
    /// <summary>
    /// The "Device" workspace feature: registers the device the driver put on the command line when a
    /// workspace is loaded, reads the devices' model names and serial numbers again on refresh, and
    /// deletes the devices on clear-out.
    /// </summary>
    public class DeviceWorkspaceFeature : IWorkspaceFeature
    {
        private static readonly ILog Log = LogManager.GetLogger("remotefax.log");

        /// <summary>
        /// Model name of the device (the Host Resources MIB's hrDeviceDescr of the printer).
        /// </summary>
        public const string OID_MODEL_NAME = "1.3.6.1.2.1.25.3.2.1.3.1";

        public string Name
        {
            get { return WorkspaceManager.FEATURE_DEVICE; }
        }

        /// <summary>
        /// When the driver gave a network port, the device at that address is stored unless it is
        /// already known; RemoteFaxHostDiscovered then says whether the workspace knows it.
        /// </summary>
        public void Loaded()
        {
            string address = ApplicationData.DeviceIP;
            if (ApplicationData.ConnectionMode != ApplicationData.Connection.NETWORK || String.IsNullOrEmpty(address))
            {
                return;
            }

            bool isKnown = DeviceConnection.Instance.GetDeviceIDByIP(address) != null;
            if (!isKnown)
            {
                isKnown = RegisterDevice(address);
            }

            Log.Info("DeviceWorkspaceFeature.Loaded(): device " + address + (isKnown ? " is known" : " did not answer"));
            PropertyService.Set("RemoteFaxHostDiscovered", isKnown ? "True" : "False");
        }

        public void Unloaded()
        {
        }

        /// <summary>
        /// Reads model name and serial number of every stored device again; a device that does not
        /// answer keeps its stored values.
        /// </summary>
        public int Refresh()
        {
            foreach (DataRow row in AccDeviceTable.Select("SELECT DEVICE_ID, IP_ADDRESS FROM ACC_DEVICE").Rows)
            {
                AdaptorParams adaptorParams = new AdaptorParams((string)row["IP_ADDRESS"]);
                string modelName = DeviceSnmp.Get(adaptorParams, OID_MODEL_NAME);
                if (modelName != null)
                {
                    AccDeviceTable.Execute("UPDATE ACC_DEVICE SET MODEL_NAME = @p0, SERIAL_NUMBER = @p1 WHERE DEVICE_ID = @p2",
                        modelName, DeviceSnmp.Get(adaptorParams, OID.SerialNumber), row["DEVICE_ID"]);
                }
            }
            return 0;
        }

        public int ClearOut()
        {
            AccDeviceTable.Execute("DELETE FROM ACC_DEVICE");
            return 0;
        }

        /// <summary>
        /// Reads model name, serial number and fax presence over SNMP and stores the device; false
        /// when the device does not give its model name.
        /// </summary>
        private static bool RegisterDevice(string address)
        {
            AdaptorParams adaptorParams = new AdaptorParams(address);
            string modelName = DeviceSnmp.Get(adaptorParams, OID_MODEL_NAME);
            if (modelName == null)
            {
                return false;
            }

            string serialNumber = DeviceSnmp.Get(adaptorParams, OID.SerialNumber);
            string faxDevice = DeviceSnmp.Get(adaptorParams, OID.kmFaxDeviceExist);
            bool isFaxSupported = faxDevice != null && faxDevice != "0";

            AccDeviceTable.Execute(
                "INSERT INTO ACC_DEVICE (DEVICE_ID, IP_ADDRESS, HOST_NAME, MODEL_NAME, SERIAL_NUMBER, MANAGEMENT_TYPE, AUTH_MODE, FAX_SUPPORTED) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                Guid.NewGuid().ToString(), address, GetHostName(address), modelName, serialNumber,
                ApplicationData.ConnectionMode.ToString(), (int)ConnectionLoginInfo.AuthenticateModeValues.AM_LOCAL_DEVICE_AUTHENTICATION_MODE, isFaxSupported ? "Yes" : "No");
            Log.Info("DeviceWorkspaceFeature: registered " + modelName + " at " + address);
            return true;
        }

        /// <summary>
        /// The address's host name; the address itself when it has none.
        /// </summary>
        private static string GetHostName(string address)
        {
            try
            {
                return Dns.GetHostEntry(address).HostName;
            }
            catch (SocketException)
            {
                return address;
            }
        }
    }
}
