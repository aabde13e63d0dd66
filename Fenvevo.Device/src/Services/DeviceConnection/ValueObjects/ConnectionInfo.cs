/*
 * Holds how to reach one stored device, set once in the constructor from an ACC_DEVICE row by
 * DeviceConnection.GetPrimaryConnection. The adaptor parameters come from the IP address alone and
 * are built anew on each call, so getSnmpParams and getSoapParams each create a separate
 * AdaptorParams and return one part of it.
 */
using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Adaptors.Snmp;
using Fenvevo.Core.Adaptors.Soap;

namespace Fenvevo.Device.Services.DeviceConnection.ValueObjects
{
    /// <summary>
    /// How to reach a stored device: its address, host name, model name and stored login.
    /// </summary>
    public class ConnectionInfo
    {
        /// <summary>
        /// Null when the stored IP_ADDRESS is NULL, because the row is read with as string; it
        /// reaches AdaptorParams unchanged.
        /// </summary>
        private readonly string ipAddress;
        private readonly string hostName;
        private readonly string modelName;
        private readonly ConnectionLoginInfo login;

        public ConnectionInfo(string ipAddress, string hostName, string modelName, ConnectionLoginInfo login)
        {
            this.ipAddress = ipAddress;
            this.hostName = hostName;
            this.modelName = modelName;
            this.login = login;
        }

        public string IpAddress
        {
            get { return ipAddress; }
        }

        public string HostName
        {
            get { return hostName; }
        }

        public string ModelName
        {
            get { return modelName; }
        }

        public ConnectionLoginInfo Login
        {
            get { return login; }
        }

        /// <summary>
        /// SNMP and SOAP parameters for the device's address.
        /// </summary>
        public AdaptorParams GetAdaptorParams()
        {
            return new AdaptorParams(ipAddress);
        }

        public SnmpParams getSnmpParams()
        {
            return GetAdaptorParams().AdaptorSnmpParams;
        }

        public SoapParams getSoapParams()
        {
            return GetAdaptorParams().AdaptorSoapParams;
        }
    }
}
