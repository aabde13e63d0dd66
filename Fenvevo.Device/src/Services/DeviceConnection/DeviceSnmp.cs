using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Adaptors.Snmp;

namespace Fenvevo.Device.Services.DeviceConnection
{
    /// <summary>
    /// Reads single SNMP values from a device.
    /// </summary>
    internal static class DeviceSnmp
    {
        /// <summary>
        /// The device's value for the OID as text (SnmpValue.ToString: an octet string decoded as
        /// UTF-8, a number in decimal), or null when the device answers with an error or does not answer.
        /// </summary>
        internal static string Get(AdaptorParams adaptorParams, string oid)
        {
            Target target = AdaptorFactory.Instance.GetTarget(AdaptorFactory.ADAPTOR_TYPES.snmp.ToString(), adaptorParams.AdaptorSnmpParams.ToHashtable());
            SnmpData data = AdaptorFactory.Instance.GetSnmpAdaptor().SendGet((SnmpTarget)target, oid);
            if (data.OpStatus == SnmpWrapper.OperationStatus.TIMEOUT || data.ErrorStatus != 0)
            {
                return null;
            }

            SnmpValue value = data.ToValue(0);
            if (value == null)
            {
                return null;
            }
            return value.ToString();
        }
    }
}
