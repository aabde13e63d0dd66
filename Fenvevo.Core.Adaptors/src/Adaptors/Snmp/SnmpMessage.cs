using System.Collections.Generic;
using System.Text;

namespace Fenvevo.Core.Adaptors.Snmp
{
    /// <summary>
    /// One SNMP v1 message: version, community and a PDU (request id, error status and index,
    /// variable bindings), with its BER encoding and decoding.
    /// </summary>
    public class SnmpMessage
    {
        public const int VERSION_1 = 0;

        public SnmpMessage()
        {
            VarBinds = new List<KeyValuePair<string, SnmpValue>>();
        }

        public int Version { get; set; }

        public string Community { get; set; }

        /// <summary>
        /// Ber.GET_REQUEST, Ber.SET_REQUEST or Ber.GET_RESPONSE.
        /// </summary>
        public int PduType { get; set; }

        public int RequestId { get; set; }

        /// <summary>
        /// 0 noError, 1 tooBig, 2 noSuchName, 3 badValue, 4 readOnly, 5 genErr.
        /// </summary>
        public int ErrorStatus { get; set; }

        /// <summary>
        /// 1-based index of the variable binding the error status is about (0 when none).
        /// </summary>
        public int ErrorIndex { get; set; }

        /// <summary>
        /// OID (dotted) and value of each variable, in order.
        /// </summary>
        public List<KeyValuePair<string, SnmpValue>> VarBinds { get; private set; }

        public byte[] Encode()
        {
            List<byte[]> binds = new List<byte[]>();
            foreach (KeyValuePair<string, SnmpValue> bind in VarBinds)
            {
                SnmpValue value = bind.Value ?? new SnmpValue();
                binds.Add(Ber.Encode(Ber.SEQUENCE,
                    Ber.Encode(Ber.OBJECT_IDENTIFIER, Ber.OidContent(bind.Key)),
                    Ber.Encode(value.Type, value.Content)));
            }

            byte[] pdu = Ber.Encode(PduType,
                Ber.Encode(Ber.INTEGER, Ber.IntegerContent(RequestId)),
                Ber.Encode(Ber.INTEGER, Ber.IntegerContent(ErrorStatus)),
                Ber.Encode(Ber.INTEGER, Ber.IntegerContent(ErrorIndex)),
                Ber.Encode(Ber.SEQUENCE, binds.ToArray()));

            return Ber.Encode(Ber.SEQUENCE,
                Ber.Encode(Ber.INTEGER, Ber.IntegerContent(Version)),
                Ber.Encode(Ber.OCTET_STRING, Encoding.ASCII.GetBytes(Community ?? string.Empty)),
                pdu);
        }

        /// <summary>
        /// Decodes the first <paramref name="length"/> bytes of a datagram; throws FormatException
        /// when they are no SNMP message.
        /// </summary>
        public static SnmpMessage Decode(byte[] data, int length)
        {
            int offset = 0;
            byte[] message = Ber.Read(data, ref offset, length, Ber.SEQUENCE);

            SnmpMessage result = new SnmpMessage();
            offset = 0;
            result.Version = (int)Ber.ReadInteger(Ber.Read(message, ref offset, message.Length, Ber.INTEGER), true);
            result.Community = Encoding.ASCII.GetString(Ber.Read(message, ref offset, message.Length, Ber.OCTET_STRING));

            byte[] pdu;
            result.PduType = Ber.Read(message, ref offset, message.Length, out pdu);

            offset = 0;
            result.RequestId = (int)Ber.ReadInteger(Ber.Read(pdu, ref offset, pdu.Length, Ber.INTEGER), true);
            result.ErrorStatus = (int)Ber.ReadInteger(Ber.Read(pdu, ref offset, pdu.Length, Ber.INTEGER), true);
            result.ErrorIndex = (int)Ber.ReadInteger(Ber.Read(pdu, ref offset, pdu.Length, Ber.INTEGER), true);
            byte[] binds = Ber.Read(pdu, ref offset, pdu.Length, Ber.SEQUENCE);

            offset = 0;
            while (offset < binds.Length)
            {
                byte[] bind = Ber.Read(binds, ref offset, binds.Length, Ber.SEQUENCE);
                int bindOffset = 0;
                string oid = Ber.ReadOid(Ber.Read(bind, ref bindOffset, bind.Length, Ber.OBJECT_IDENTIFIER));

                byte[] content;
                SnmpValue value = new SnmpValue();
                value.Type = Ber.Read(bind, ref bindOffset, bind.Length, out content);
                value.SetValue(content);

                result.VarBinds.Add(new KeyValuePair<string, SnmpValue>(oid, value));
            }

            return result;
        }
    }
}
