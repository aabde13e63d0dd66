using System;
using System.Collections;
using Fenvevo.Core.Adaptors.Interfaces;
using Fenvevo.Core.Adaptors.Snmp;

namespace Fenvevo.Core.Adaptors
{
    /// <summary>
    /// Hands out the protocol adaptors and builds their targets from a parameter table.
    /// </summary>
    public class AdaptorFactory
    {
        public enum ADAPTOR_TYPES
        {
            snmp
        }

        private static readonly AdaptorFactory instance = new AdaptorFactory();

        private readonly ISnmpAdaptor snmpAdaptor = new SnmpAdaptor();

        public static AdaptorFactory Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The SNMP v1 adaptor (it keeps no state between requests, so one is shared).
        /// </summary>
        public ISnmpAdaptor GetSnmpAdaptor()
        {
            return snmpAdaptor;
        }

        /// <summary>
        /// Builds the target of the adaptor type named by <paramref name="type"/> (an ADAPTOR_TYPES
        /// name) from a table such as SnmpParams.ToHashtable gives.
        /// </summary>
        public Target GetTarget(string type, Hashtable parameters)
        {
            if (type == ADAPTOR_TYPES.snmp.ToString())
            {
                return new SnmpTarget(parameters);
            }

            throw new ArgumentException("Unknown adaptor type: " + type, "type");
        }
    }
}
