using System;
using System.Xml;

namespace Fenvevo.Core.Adaptors.Soap
{
    /// <summary>
    /// A SOAP fault from the device (or one the program builds in the same form). The device puts
    /// its error code into detail/mfp/errorcode and its text into detail/mfp/errormsg.
    /// </summary>
    public class SoapClientException : Exception
    {
        /// <summary>Wrong user name or password.</summary>
        public const int AUTHENTICATION_FAILED = 1;

        /// <summary>The user token is missing, unknown or logged out.</summary>
        public const int INVALID_TOKEN = 2;

        /// <summary>The box password does not match.</summary>
        public const int WRONG_BOX_PASSWORD = 3;

        /// <summary>No such box, enumeration or operation.</summary>
        public const int INVALID_PARAMETER = 4;

        /// <summary>The operation failed or is not supported.</summary>
        public const int OPERATION_FAILED = 5;

        private readonly int errorCode;

        public SoapClientException(XmlDocument responseXml)
            : base(ReadText(responseXml))
        {
            int code;
            XmlNode node = responseXml.SelectSingleNode("//*[local-name()='errorcode']");
            if (node != null && int.TryParse(node.InnerText.Trim(), out code))
            {
                errorCode = code;
            }
        }

        /// <summary>
        /// The fault's errorcode (0 when it has none).
        /// </summary>
        public int ErrorCode
        {
            get { return errorCode; }
        }

        private static string ReadText(XmlDocument responseXml)
        {
            XmlNode node = responseXml.SelectSingleNode("//*[local-name()='errormsg']");
            if (node == null || node.InnerText.Length == 0)
            {
                node = responseXml.SelectSingleNode("//*[local-name()='faultstring']");
            }
            return node != null && node.InnerText.Length != 0 ? node.InnerText : "SOAP fault";
        }
    }
}
