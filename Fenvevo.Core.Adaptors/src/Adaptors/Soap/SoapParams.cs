namespace Fenvevo.Core.Adaptors.Soap
{
    /// <summary>
    /// SOAP settings of one device: the services listen on HTTP port 9090, or with SSL on HTTPS
    /// port 9091.
    /// </summary>
    public class SoapParams
    {
        /// <summary>
        /// Features of the device's SOAP interface that need a minimum system version.
        /// CONFIRMATION_BOX is another name of DocumentBox (the box services).
        /// </summary>
        public enum FeatureList
        {
            KmWsdlSystemVersion,
            DocumentBox,
            CONFIRMATION_BOX = DocumentBox
        }

        public const int HTTP_PORT = 9090;
        public const int HTTPS_PORT = 9091;

        /// <summary>
        /// The SOAP system version the proxies of this assembly speak.
        /// </summary>
        public const int CURRENT_SYSTEM_VERSION = 2;

        public const int DEFAULT_SOAP_TIMEOUT = 30000;

        private readonly string address;

        public SoapParams(string address)
        {
            this.address = address;
            SoapTimeout = DEFAULT_SOAP_TIMEOUT;
            SystemVersion = CURRENT_SYSTEM_VERSION;
        }

        public string Address
        {
            get { return address; }
        }

        public bool IsUseSSL { get; set; }

        /// <summary>
        /// Milliseconds a SOAP call may take.
        /// </summary>
        public int SoapTimeout { get; set; }

        /// <summary>
        /// SOAP system version of the device.
        /// </summary>
        public int SystemVersion { get; set; }

        /// <summary>
        /// Scheme, host and port of the device's SOAP services, e.g. "http://192.168.0.5:9090"
        /// (IPv6 addresses in brackets).
        /// </summary>
        public string Uri
        {
            get
            {
                string host = address.Contains(":") ? "[" + address + "]" : address;
                return IsUseSSL ? "https://" + host + ":" + HTTPS_PORT : "http://" + host + ":" + HTTP_PORT;
            }
        }

        /// <summary>
        /// Whether the device's system version is high enough for the feature (the SOAP interface
        /// itself needs version 1, the box services version 2).
        /// </summary>
        public bool CheckSystemVersion(FeatureList feature)
        {
            int required = feature == FeatureList.DocumentBox ? 2 : 1;
            return SystemVersion >= required;
        }
    }
}
