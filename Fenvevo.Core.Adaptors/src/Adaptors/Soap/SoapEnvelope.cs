using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Fenvevo.Core.Adaptors.Soap
{
    /// <summary>
    /// The SOAP 1.1 envelopes the program and the device exchange: the header holds the user
    /// token, the body one request or response object, each written by XmlSerializer with its
    /// class name as element name (no XML namespace).
    /// </summary>
    public static class SoapEnvelope
    {
        public const string ENVELOPE_NAMESPACE = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>
        /// UTF-8 envelope with <paramref name="header"/> (none when null) and
        /// <paramref name="body"/> (an empty body when null).
        /// </summary>
        public static byte[] Build(object header, object body)
        {
            MemoryStream stream = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);

            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("soap", "Envelope", ENVELOPE_NAMESPACE);
                if (header != null)
                {
                    writer.WriteStartElement("soap", "Header", ENVELOPE_NAMESPACE);
                    new XmlSerializer(header.GetType()).Serialize(writer, header);
                    writer.WriteEndElement();
                }
                writer.WriteStartElement("soap", "Body", ENVELOPE_NAMESPACE);
                if (body != null)
                {
                    new XmlSerializer(body.GetType()).Serialize(writer, body);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            return stream.ToArray();
        }

        /// <summary>
        /// The first element in the Body (null when the body is empty).
        /// </summary>
        public static XmlElement BodyElement(XmlDocument envelope)
        {
            return FirstChild(envelope, "Body");
        }

        /// <summary>
        /// The first element in the Header (null when there is none).
        /// </summary>
        public static XmlElement HeaderElement(XmlDocument envelope)
        {
            return FirstChild(envelope, "Header");
        }

        /// <summary>
        /// Whether the body holds a Fault.
        /// </summary>
        public static bool IsFault(XmlDocument envelope)
        {
            XmlElement body = BodyElement(envelope);
            return body != null && body.LocalName == "Fault";
        }

        /// <summary>
        /// The object of type <paramref name="type"/> that <paramref name="element"/> holds.
        /// </summary>
        public static object Read(XmlElement element, Type type)
        {
            // Read from the element's text: Mono's XmlSerializer loses xsi:type through an XmlNodeReader.
            using (XmlReader reader = XmlReader.Create(new StringReader(element.OuterXml)))
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }

        private static XmlElement FirstChild(XmlDocument envelope, string name)
        {
            XmlElement root = envelope.DocumentElement;
            if (root == null)
            {
                return null;
            }

            foreach (XmlNode part in root.ChildNodes)
            {
                if (part is XmlElement && part.LocalName == name && part.NamespaceURI == ENVELOPE_NAMESPACE)
                {
                    foreach (XmlNode child in part.ChildNodes)
                    {
                        if (child is XmlElement)
                        {
                            return (XmlElement)child;
                        }
                    }
                }
            }
            return null;
        }
    }
}
