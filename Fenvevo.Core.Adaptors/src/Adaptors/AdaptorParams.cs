using Fenvevo.Core.Adaptors.Snmp;
using Fenvevo.Core.Adaptors.Soap;

namespace Fenvevo.Core.Adaptors
{
    /// <summary>
    /// The connection parameters of one device, for each protocol the program speaks with it.
    /// </summary>
    public class AdaptorParams
    {
        private readonly SnmpParams snmpParams;
        private readonly SoapParams soapParams;

        public AdaptorParams(string address)
        {
            snmpParams = new SnmpParams(address);
            soapParams = new SoapParams(address);
        }

        public SnmpParams AdaptorSnmpParams
        {
            get { return snmpParams; }
        }

        public SoapParams AdaptorSoapParams
        {
            get { return soapParams; }
        }
    }
}
