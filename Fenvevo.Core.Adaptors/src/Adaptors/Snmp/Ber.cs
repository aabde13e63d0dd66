using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Fenvevo.Core.Adaptors.Snmp
{
    /// <summary>
    /// Basic Encoding Rules as SNMP v1 uses them: one-byte tags, definite lengths (short and long
    /// form), integers in minimal two's complement, object identifiers in base 128.
    /// </summary>
    public static class Ber
    {
        public const int INTEGER = 0x02;
        public const int OCTET_STRING = 0x04;
        public const int NULL = 0x05;
        public const int OBJECT_IDENTIFIER = 0x06;
        public const int SEQUENCE = 0x30;
        public const int IP_ADDRESS = 0x40;
        public const int COUNTER = 0x41;
        public const int GAUGE = 0x42;
        public const int TIME_TICKS = 0x43;

        public const int GET_REQUEST = 0xA0;
        public const int GET_RESPONSE = 0xA2;
        public const int SET_REQUEST = 0xA3;

        /// <summary>
        /// Tag, length and content of one element; the parts are joined as its content.
        /// </summary>
        public static byte[] Encode(int tag, params byte[][] parts)
        {
            MemoryStream content = new MemoryStream();
            foreach (byte[] part in parts)
            {
                content.Write(part, 0, part.Length);
            }

            MemoryStream result = new MemoryStream();
            result.WriteByte((byte)tag);

            long length = content.Length;
            if (length < 0x80)
            {
                result.WriteByte((byte)length);
            }
            else
            {
                List<byte> lengthBytes = new List<byte>();
                for (; length > 0; length >>= 8)
                {
                    lengthBytes.Insert(0, (byte)(length & 0xFF));
                }
                result.WriteByte((byte)(0x80 | lengthBytes.Count));
                result.Write(lengthBytes.ToArray(), 0, lengthBytes.Count);
            }

            content.WriteTo(result);
            return result.ToArray();
        }

        /// <summary>
        /// Content octets of an integer: the fewest two's complement bytes that hold the value (so
        /// an unsigned Counter/Gauge/TimeTicks value above 0x7FFFFFFF gets a leading zero byte).
        /// </summary>
        public static byte[] IntegerContent(long value)
        {
            List<byte> bytes = new List<byte>();
            while (true)
            {
                bytes.Insert(0, (byte)(value & 0xFF));
                bool fits = value >= -128 && value <= 127;
                value >>= 8;
                if (fits)
                {
                    break;
                }
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// Value of integer content octets, as a signed number or (the SNMP application types) an
        /// unsigned one.
        /// </summary>
        public static long ReadInteger(byte[] content, bool signed)
        {
            if (content.Length == 0 || content.Length > 8)
            {
                throw new FormatException("Bad integer length " + content.Length);
            }

            long value = (signed && (content[0] & 0x80) != 0) ? -1 : 0;
            foreach (byte b in content)
            {
                value = (value << 8) | b;
            }
            return value;
        }

        /// <summary>
        /// Content octets of a dotted object identifier ("1.3.6.1.2.1.1.1.0"; a leading dot is
        /// allowed).
        /// </summary>
        public static byte[] OidContent(string oid)
        {
            string[] parts = oid.TrimStart('.').Split('.');
            if (parts.Length < 2)
            {
                throw new FormatException("Object identifier needs two arcs at least: " + oid);
            }

            List<ulong> arcs = new List<ulong>();
            foreach (string part in parts)
            {
                arcs.Add(ulong.Parse(part, NumberStyles.None, CultureInfo.InvariantCulture));
            }
            if (arcs[0] > 2 || (arcs[0] < 2 && arcs[1] > 39))
            {
                throw new FormatException("Bad first arcs of object identifier: " + oid);
            }

            MemoryStream result = new MemoryStream();
            WriteBase128(result, arcs[0] * 40 + arcs[1]);
            for (int i = 2; i < arcs.Count; i++)
            {
                WriteBase128(result, arcs[i]);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Dotted form of object identifier content octets.
        /// </summary>
        public static string ReadOid(byte[] content)
        {
            StringBuilder result = new StringBuilder();
            ulong arc = 0;
            bool first = true;
            for (int i = 0; i < content.Length; i++)
            {
                arc = (arc << 7) | (ulong)(content[i] & 0x7F);
                if ((content[i] & 0x80) != 0)
                {
                    if (i == content.Length - 1)
                    {
                        throw new FormatException("Object identifier ends inside an arc");
                    }
                    continue;
                }

                if (first)
                {
                    ulong top = arc < 80 ? arc / 40 : 2;
                    result.Append(top).Append('.').Append(arc - top * 40);
                    first = false;
                }
                else
                {
                    result.Append('.').Append(arc);
                }
                arc = 0;
            }
            return result.ToString();
        }

        /// <summary>
        /// Reads the element at <paramref name="offset"/> of <paramref name="data"/> (up to
        /// <paramref name="end"/>), gives its content and tag and moves the offset behind it.
        /// </summary>
        public static int Read(byte[] data, ref int offset, int end, out byte[] content)
        {
            if (offset + 2 > end)
            {
                throw new FormatException("Truncated element");
            }

            int tag = data[offset++];
            int length = data[offset++];
            if ((length & 0x80) != 0)
            {
                int count = length & 0x7F;
                if (count == 0 || count > 4 || offset + count > end)
                {
                    throw new FormatException("Bad length");
                }
                length = 0;
                for (int i = 0; i < count; i++)
                {
                    length = (length << 8) | data[offset++];
                }
            }
            if (length < 0 || offset + length > end)
            {
                throw new FormatException("Element longer than its data");
            }

            content = new byte[length];
            Array.Copy(data, offset, content, 0, length);
            offset += length;
            return tag;
        }

        /// <summary>
        /// Reads the element at <paramref name="offset"/> and checks its tag.
        /// </summary>
        public static byte[] Read(byte[] data, ref int offset, int end, int expectedTag)
        {
            byte[] content;
            int tag = Read(data, ref offset, end, out content);
            if (tag != expectedTag)
            {
                throw new FormatException(string.Format("Tag 0x{0:X2} where 0x{1:X2} was expected", tag, expectedTag));
            }
            return content;
        }

        private static void WriteBase128(Stream stream, ulong value)
        {
            List<byte> bytes = new List<byte>();
            bytes.Add((byte)(value & 0x7F));
            for (value >>= 7; value > 0; value >>= 7)
            {
                bytes.Insert(0, (byte)(0x80 | (value & 0x7F)));
            }
            stream.Write(bytes.ToArray(), 0, bytes.Count);
        }
    }
}
