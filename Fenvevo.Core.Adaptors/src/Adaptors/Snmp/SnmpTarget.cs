using System;
using System.Collections;

namespace Fenvevo.Core.Adaptors.Snmp
{
    /// <summary>
    /// The agent an SNMP request goes to, made from a SnmpParams table; missing entries take the
    /// SnmpParams defaults.
    /// </summary>
    public class SnmpTarget : Target
    {
        public SnmpTarget(Hashtable parameters)
        {
            Address = (string)parameters[SnmpParams.KEY_ADDRESS];
            Port = ReadInt(parameters, SnmpParams.KEY_PORT, SnmpParams.DEFAULT_PORT);
            GetCommunity = (string)parameters[SnmpParams.KEY_GET_COMMUNITY] ?? SnmpParams.DEFAULT_GET_COMMUNITY;
            SetCommunity = (string)parameters[SnmpParams.KEY_SET_COMMUNITY] ?? SnmpParams.DEFAULT_SET_COMMUNITY;
            Timeout = ReadInt(parameters, SnmpParams.KEY_TIMEOUT, SnmpParams.DEFAULT_TIMEOUT);
            Retries = ReadInt(parameters, SnmpParams.KEY_RETRIES, SnmpParams.DEFAULT_RETRIES);
        }

        public int Port { get; set; }

        public string GetCommunity { get; set; }

        public string SetCommunity { get; set; }

        /// <summary>
        /// Milliseconds to wait for each answer.
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// How often a request is sent again after a timeout.
        /// </summary>
        public int Retries { get; set; }

        private static int ReadInt(Hashtable parameters, string key, int defaultValue)
        {
            object value = parameters[key];
            return value == null ? defaultValue : Convert.ToInt32(value);
        }
    }
}
