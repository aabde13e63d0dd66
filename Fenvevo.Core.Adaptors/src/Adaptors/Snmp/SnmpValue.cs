using System.Text;

namespace Fenvevo.Core.Adaptors.Snmp
{
    /// <summary>
    /// The value of one SNMP variable: its BER type tag (Ber.INTEGER, Ber.OCTET_STRING, ...) and
    /// its content octets.
    /// </summary>
    public class SnmpValue
    {
        private byte[] content = new byte[0];

        public SnmpValue()
        {
            Type = Ber.NULL;
        }

        /// <summary>
        /// BER tag of the value, e.g. 4 for OCTET STRING.
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Sets the content octets: the octets themselves for an OCTET STRING, the encoded content
        /// (Ber.IntegerContent, Ber.OidContent) for the other types.
        /// </summary>
        public void SetValue(byte[] value)
        {
            content = value ?? new byte[0];
        }

        /// <summary>
        /// The number of an INTEGER, Counter, Gauge or TimeTicks value; 0 for other types.
        /// </summary>
        public long Num
        {
            get
            {
                switch (Type)
                {
                    case Ber.INTEGER:
                        return content.Length == 0 ? 0 : Ber.ReadInteger(content, true);
                    case Ber.COUNTER:
                    case Ber.GAUGE:
                    case Ber.TIME_TICKS:
                        return content.Length == 0 ? 0 : Ber.ReadInteger(content, false);
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// The octets of an OCTET STRING or IpAddress value; null for other types.
        /// </summary>
        public byte[] Octet
        {
            get { return (Type == Ber.OCTET_STRING || Type == Ber.IP_ADDRESS) ? content : null; }
        }

        internal byte[] Content
        {
            get { return content; }
        }

        /// <summary>
        /// Readable form: the number, the text (UTF-8) of an OCTET STRING, the dotted OID or IP
        /// address, empty for NULL.
        /// </summary>
        public override string ToString()
        {
            switch (Type)
            {
                case Ber.OCTET_STRING:
                    return Encoding.UTF8.GetString(content);
                case Ber.OBJECT_IDENTIFIER:
                    return Ber.ReadOid(content);
                case Ber.IP_ADDRESS:
                    return string.Join(".", System.Array.ConvertAll(content, b => b.ToString()));
                case Ber.NULL:
                    return string.Empty;
                default:
                    return Num.ToString();
            }
        }
    }
}
