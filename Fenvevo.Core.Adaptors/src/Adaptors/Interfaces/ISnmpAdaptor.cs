using Fenvevo.Core.Adaptors.Snmp;

namespace Fenvevo.Core.Adaptors.Interfaces
{
    /// <summary>
    /// SNMP requests of one variable each.
    /// </summary>
    public interface ISnmpAdaptor
    {
        /// <summary>
        /// GET of one object instance (dotted OID).
        /// </summary>
        SnmpData SendGet(SnmpTarget target, string oid);

        /// <summary>
        /// SET of one object instance (dotted OID) to <paramref name="value"/>.
        /// </summary>
        SnmpData SendSet(SnmpTarget target, string oid, SnmpValue value);
    }
}
