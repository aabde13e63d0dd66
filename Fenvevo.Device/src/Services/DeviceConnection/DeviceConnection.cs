using System;
using System.Data;
using System.Net;
using System.Net.Sockets;

using log4net;

using Fenvevo.Device.Services.DeviceConnection.ValueObjects;

namespace Fenvevo.Device.Services.DeviceConnection
{
    /// <summary>
    /// The connections of the devices stored in the workspace's ACC_DEVICE table.
    /// </summary>
    public class DeviceConnection
    {
        private static readonly ILog Log = LogManager.GetLogger("remotefax.log");

        private static readonly DeviceConnection instance = new DeviceConnection();

        private DeviceConnection()
        {
        }

        public static DeviceConnection Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The connection stored for the device, or null when the workspace has no such device.
        /// </summary>
        public ConnectionInfo GetPrimaryConnection(string deviceId)
        {
            DataTable table = AccDeviceTable.Select(
                "SELECT IP_ADDRESS, HOST_NAME, MODEL_NAME, LOGIN_USER, LOGIN_PASSWORD, AUTH_MODE FROM ACC_DEVICE WHERE DEVICE_ID = @p0",
                deviceId);
            if (table.Rows.Count == 0)
            {
                Log.Warn("DeviceConnection.GetPrimaryConnection(): no device " + deviceId);
                return null;
            }

            DataRow row = table.Rows[0];
            ConnectionLoginInfo login = new ConnectionLoginInfo(
                row["LOGIN_USER"] as string,
                row["LOGIN_PASSWORD"] as string,
                row["AUTH_MODE"] is DBNull ? (int)ConnectionLoginInfo.AuthenticateModeValues.AM_LOCAL_DEVICE_AUTHENTICATION_MODE : Convert.ToInt32(row["AUTH_MODE"]));
            return new ConnectionInfo(row["IP_ADDRESS"] as string, row["HOST_NAME"] as string, row["MODEL_NAME"] as string, login);
        }

        /// <summary>
        /// The id of the device stored with this IP address, or null when there is none.
        /// </summary>
        public string GetDeviceIDByIP(string address)
        {
            DataTable table = AccDeviceTable.Select("SELECT DEVICE_ID FROM ACC_DEVICE WHERE IP_ADDRESS = @p0", address);
            return table.Rows.Count == 0 ? null : table.Rows[0]["DEVICE_ID"] as string;
        }

        /// <summary>
        /// An IP address is returned as given; a host name is resolved to its first IPv4 address. A
        /// name that does not resolve is returned unchanged.
        /// </summary>
        public string HostName2IpAddress(string address)
        {
            IPAddress ip;
            if (String.IsNullOrEmpty(address) || IPAddress.TryParse(address, out ip))
            {
                return address;
            }

            try
            {
                foreach (IPAddress candidate in Dns.GetHostEntry(address).AddressList)
                {
                    if (candidate.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return candidate.ToString();
                    }
                }
            }
            catch (SocketException ex)
            {
                Log.Info("DeviceConnection.HostName2IpAddress(): " + address + " does not resolve: " + ex.Message);
            }

            return address;
        }
    }
}
