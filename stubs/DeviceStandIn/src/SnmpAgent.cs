// Stand-in for the fax device's SNMP v1 agent (UDP 161): GET and SET of the objects of its device
// file and of the job log table made from the file's jobLog rows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Fenvevo.Core.Adaptors.Snmp;

namespace DeviceStandIn
{
    /// <summary>
    /// Answers SNMP v1 GET and SET requests over UDP on a background thread, rebuilding the object
    /// table from the device file under its lock for each request. The file's objects are keyed by
    /// OID without a leading dot. The jobLog rows are numbered from 1 in file order, and the count
    /// object holds the number of rows. A SET changes the value attribute of read-write objects and
    /// saves the file. Requests with another version or PDU type, or with a community that does not
    /// allow the operation, get no answer. That includes GetNextRequest, which a standard SNMP v1
    /// agent answers, so a walk of these objects returns nothing here.
    /// </summary>
    internal class SnmpAgent
    {
        private const string JOB_LOG_COUNT = "1.3.6.1.4.1.1347.47.1.1.1.6.1";
        private const string JOB_LOG_ID = "1.3.6.1.4.1.1347.47.6.1.1.2.";
        private const string JOB_LOG_TYPE = "1.3.6.1.4.1.1347.47.6.1.1.3.";
        private const string JOB_LOG_FILE_NAME = "1.3.6.1.4.1.1347.47.6.1.1.4.";
        private const string JOB_LOG_START_TIME = "1.3.6.1.4.1.1347.47.6.1.1.6.";

        private const int NO_SUCH_NAME = 2;
        private const int BAD_VALUE = 3;
        private const int READ_ONLY = 4;

        private static readonly Dictionary<string, int> Types = new Dictionary<string, int>
        {
            { "Integer", Ber.INTEGER },
            { "OctetString", Ber.OCTET_STRING },
            { "Null", Ber.NULL },
            { "ObjectIdentifier", Ber.OBJECT_IDENTIFIER },
            { "IpAddress", Ber.IP_ADDRESS },
            { "Counter", Ber.COUNTER },
            { "Gauge", Ber.GAUGE },
            { "TimeTicks", Ber.TIME_TICKS },
        };

        private readonly Socket socket;
        private readonly DeviceFile device;

        /// <summary>
        /// An object of the file: its value, and its element when SET may change it.
        /// </summary>
        private class SnmpObject
        {
            public SnmpValue Value;
            public XElement Writable;
        }

        public SnmpAgent(IPAddress address, DeviceFile device)
        {
            this.device = device;
            socket = new Socket(address.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            socket.Bind(new IPEndPoint(address, SnmpParams.DEFAULT_PORT));
        }

        public void Start()
        {
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Run()
        {
            byte[] buffer = new byte[65535];
            while (true)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int length = socket.ReceiveFrom(buffer, ref from);
                try
                {
                    SnmpMessage response = Answer(SnmpMessage.Decode(buffer, length));
                    if (response != null)
                    {
                        socket.SendTo(response.Encode(), from);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("SNMP: request from " + from + " dropped: " + ex.Message);
                }
            }
        }

        private SnmpMessage Answer(SnmpMessage request)
        {
            lock (device.Sync)
            {
                XElement root = device.Load();
                XElement snmp = root.Element("snmp");
                string readCommunity = DeviceFile.Text(snmp, "readCommunity");
                string writeCommunity = DeviceFile.Text(snmp, "writeCommunity");

                bool isSet = request.PduType == Ber.SET_REQUEST;
                if (request.Version != SnmpMessage.VERSION_1
                    || (request.PduType != Ber.GET_REQUEST && !isSet)
                    || (request.Community != writeCommunity && (isSet || request.Community != readCommunity)))
                {
                    Console.WriteLine("SNMP: request with version {0}, PDU 0x{1:X2}, community \"{2}\" not answered", request.Version, request.PduType, request.Community);
                    return null;
                }

                Dictionary<string, SnmpObject> objects = Objects(root);
                SnmpMessage response = new SnmpMessage();
                response.Version = request.Version;
                response.Community = request.Community;
                response.PduType = Ber.GET_RESPONSE;
                response.RequestId = request.RequestId;

                for (int i = 0; i < request.VarBinds.Count && response.ErrorStatus == 0; i++)
                {
                    KeyValuePair<string, SnmpValue> bind = request.VarBinds[i];
                    SnmpObject found;
                    if (!objects.TryGetValue(bind.Key, out found))
                    {
                        response.ErrorStatus = NO_SUCH_NAME;
                    }
                    else if (isSet && found.Writable == null)
                    {
                        response.ErrorStatus = READ_ONLY;
                    }
                    else if (isSet && bind.Value.Type != found.Value.Type)
                    {
                        response.ErrorStatus = BAD_VALUE;
                    }
                    else
                    {
                        response.VarBinds.Add(new KeyValuePair<string, SnmpValue>(bind.Key, isSet ? bind.Value : found.Value));
                        continue;
                    }
                    response.ErrorIndex = i + 1;
                }

                if (response.ErrorStatus != 0)
                {
                    // An error answer echoes the request's variables.
                    response.VarBinds.Clear();
                    response.VarBinds.AddRange(request.VarBinds);
                }
                else if (isSet)
                {
                    foreach (KeyValuePair<string, SnmpValue> bind in request.VarBinds)
                    {
                        objects[bind.Key].Writable.SetAttributeValue("value", bind.Value.ToString());
                    }
                    device.Save(root);
                }

                foreach (KeyValuePair<string, SnmpValue> bind in request.VarBinds)
                {
                    Console.WriteLine("SNMP {0} {1} = \"{2}\" -> error status {3}", isSet ? "SET" : "GET", bind.Key,
                        isSet ? bind.Value.ToString() : (objects.ContainsKey(bind.Key) ? objects[bind.Key].Value.ToString() : ""), response.ErrorStatus);
                }
                return response;
            }
        }

        private static Dictionary<string, SnmpObject> Objects(XElement root)
        {
            Dictionary<string, SnmpObject> objects = new Dictionary<string, SnmpObject>();
            foreach (XElement element in root.Elements("snmp").Elements("object"))
            {
                SnmpObject item = new SnmpObject();
                item.Value = MakeValue(DeviceFile.Text(element, "type"), DeviceFile.Text(element, "value"));
                item.Writable = DeviceFile.Text(element, "access") == "read-write" ? element : null;
                objects[DeviceFile.Text(element, "oid").TrimStart('.')] = item;
            }

            int row = 0;
            foreach (XElement job in root.Elements("jobLog").Elements("job"))
            {
                row++;
                Add(objects, JOB_LOG_ID + row, "Integer", DeviceFile.Text(job, "id"));
                Add(objects, JOB_LOG_TYPE + row, "Integer", DeviceFile.Text(job, "type"));
                Add(objects, JOB_LOG_FILE_NAME + row, "OctetString", DeviceFile.Text(job, "name"));
                if (job.Attribute("startSeconds") != null)
                {
                    Add(objects, JOB_LOG_START_TIME + row, "Integer", DeviceFile.Text(job, "startSeconds"));
                }
                else
                {
                    Add(objects, JOB_LOG_START_TIME + row, "OctetString", DeviceFile.Text(job, "start"));
                }
            }
            Add(objects, JOB_LOG_COUNT, "Integer", row.ToString(CultureInfo.InvariantCulture));

            return objects;
        }

        private static void Add(Dictionary<string, SnmpObject> objects, string oid, string type, string text)
        {
            SnmpObject item = new SnmpObject();
            item.Value = MakeValue(type, text);
            objects[oid] = item;
        }

        private static SnmpValue MakeValue(string type, string text)
        {
            SnmpValue value = new SnmpValue();
            value.Type = Types[type];
            switch (value.Type)
            {
                case Ber.OCTET_STRING:
                    value.SetValue(Encoding.UTF8.GetBytes(text));
                    break;
                case Ber.NULL:
                    break;
                case Ber.OBJECT_IDENTIFIER:
                    value.SetValue(Ber.OidContent(text));
                    break;
                case Ber.IP_ADDRESS:
                    value.SetValue(IPAddress.Parse(text).GetAddressBytes());
                    break;
                default:
                    value.SetValue(Ber.IntegerContent(long.Parse(text, CultureInfo.InvariantCulture)));
                    break;
            }
            return value;
        }
    }
}
