using System.Collections;

namespace Fenvevo.Core.Adaptors.Snmp
{
    /// <summary>
    /// SNMP settings of one device. Defaults: port 161, read community "public", write community
    /// "private", 3000 ms timeout, 1 retry.
    /// </summary>
    public class SnmpParams
    {
        public const string KEY_ADDRESS = "Address";
        public const string KEY_PORT = "Port";
        public const string KEY_GET_COMMUNITY = "GetCommunity";
        public const string KEY_SET_COMMUNITY = "SetCommunity";
        public const string KEY_TIMEOUT = "Timeout";
        public const string KEY_RETRIES = "Retries";

        public const int DEFAULT_PORT = 161;
        public const string DEFAULT_GET_COMMUNITY = "public";
        public const string DEFAULT_SET_COMMUNITY = "private";
        public const int DEFAULT_TIMEOUT = 3000;
        public const int DEFAULT_RETRIES = 1;

        private readonly string address;

        public SnmpParams(string address)
        {
            this.address = address;
            Port = DEFAULT_PORT;
            GetCommunity = DEFAULT_GET_COMMUNITY;
            SetCommunity = DEFAULT_SET_COMMUNITY;
            Timeout = DEFAULT_TIMEOUT;
            Retries = DEFAULT_RETRIES;
        }

        public string Address
        {
            get { return address; }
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

        /// <summary>
        /// The settings as the parameter table SnmpTarget and AdaptorFactory.GetTarget read.
        /// </summary>
        public Hashtable ToHashtable()
        {
            Hashtable table = new Hashtable();
            table[KEY_ADDRESS] = address;
            table[KEY_PORT] = Port;
            table[KEY_GET_COMMUNITY] = GetCommunity;
            table[KEY_SET_COMMUNITY] = SetCommunity;
            table[KEY_TIMEOUT] = Timeout;
            table[KEY_RETRIES] = Retries;
            return table;
        }
    }
}
