using System;
using System.IO;
using System.Net;
using System.Xml;
using Fenvevo.Core.Adaptors.Soap;

namespace Fenvevo.Core.Services.Soap
{
    /// <summary>
    /// Base of the SOAP client proxies (in the manner of SoapHttpClientProtocol): posts one request
    /// envelope to Url and reads the response envelope. A fault from the device is thrown as a
    /// SoapClientException; other HTTP errors as the WebException. The device's certificate is
    /// accepted as it is (devices have self-signed ones).
    /// </summary>
    public abstract class SoapClientProtocol
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("remotefax.log");

        protected SoapClientProtocol(string url)
        {
            Url = url;
            Timeout = 100000;
        }

        public string Url { get; set; }

        /// <summary>
        /// Milliseconds a call may take.
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// Calls <paramref name="operation"/> with <paramref name="request"/> in the body and
        /// <paramref name="header"/> (may be null) in the header; returns the body object of type
        /// <paramref name="responseType"/>, or null when that is null.
        /// </summary>
        protected object Invoke(string operation, object header, object request, Type responseType)
        {
            byte[] envelope = SoapEnvelope.Build(header, request);

            HttpWebRequest web = (HttpWebRequest)WebRequest.Create(Url);
            web.Method = "POST";
            web.ContentType = "text/xml; charset=utf-8";
            web.Headers.Add("SOAPAction", "\"" + operation + "\"");
            web.Timeout = Timeout;
            web.ReadWriteTimeout = Timeout;
            web.ServicePoint.Expect100Continue = false;
            web.ServerCertificateValidationCallback = delegate { return true; };
            web.ContentLength = envelope.Length;

            using (Stream stream = web.GetRequestStream())
            {
                stream.Write(envelope, 0, envelope.Length);
            }

            XmlDocument response = new XmlDocument();
            try
            {
                using (WebResponse webResponse = web.GetResponse())
                using (Stream stream = webResponse.GetResponseStream())
                {
                    response.Load(stream);
                }
            }
            catch (WebException ex)
            {
                if (ex.Response == null || !ReadFault(ex.Response, response))
                {
                    throw;
                }
            }

            if (SoapEnvelope.IsFault(response))
            {
                SoapClientException fault = new SoapClientException(response);
                Log.Debug("SoapClientProtocol: " + operation + " at " + Url + " gave fault " + fault.ErrorCode + ": " + fault.Message);
                throw fault;
            }

            if (responseType == null)
            {
                return null;
            }

            XmlElement body = SoapEnvelope.BodyElement(response);
            if (body == null)
            {
                throw new InvalidOperationException("Empty SOAP body in the answer to " + operation);
            }
            return SoapEnvelope.Read(body, responseType);
        }

        private static bool ReadFault(WebResponse webResponse, XmlDocument response)
        {
            try
            {
                using (webResponse)
                using (Stream stream = webResponse.GetResponseStream())
                {
                    response.Load(stream);
                }
                return SoapEnvelope.IsFault(response);
            }
            catch (XmlException)
            {
                return false;
            }
        }
    }
}
