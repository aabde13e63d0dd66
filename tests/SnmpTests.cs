using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Adaptors.Interfaces;
using Fenvevo.Core.Adaptors.Snmp;
using Program.Tests.Helpers;
using Xunit;

namespace Program.Tests
{
    /// <summary>The device stand-in of the SNMP tests, on 127.0.0.2.</summary>
    public class SnmpStandIn : StandIn
    {
        public SnmpStandIn() : base("127.0.0.2") { }
    }

    /// <summary>
    /// SNMP v1 GET and SET through AdaptorFactory's adaptor and target, as NotificationsController
    /// uses them, against the device stand-in: BER round trips, agent errors, timeouts.
    /// </summary>
    public class SnmpTests : IClassFixture<SnmpStandIn>
    {
        /// <summary>
        /// ValuesRoundTripThroughTheAgent rewrites this one object in the device file for each row.
        /// </summary>
        const string TestOid = "1.3.6.1.4.1.1347.47.99.0";
        /// <summary>
        /// SetIsTakenOrRefused writes octet strings to this object and writes it back again after a
        /// SET that succeeds.
        /// </summary>
        const string Lock = "1.3.6.1.4.1.1347.47.1.2.1.4.1";
        readonly SnmpStandIn device;
        readonly ISnmpAdaptor adaptor = AdaptorFactory.Instance.GetSnmpAdaptor();

        public SnmpTests(SnmpStandIn device)
        {
            this.device = device;
        }

        static SnmpTarget Target(string address)
        {
            AdaptorParams adaptorParams = new AdaptorParams(address);
            // Going through the factory with the snmp type name and the params' hashtable gives
            // the target the same defaults the program uses. The cast expects the factory to
            // return an SnmpTarget for that type.
            return (SnmpTarget)AdaptorFactory.Instance.GetTarget(AdaptorFactory.ADAPTOR_TYPES.snmp.ToString(), adaptorParams.AdaptorSnmpParams.ToHashtable());
        }

        [Theory]
        [InlineData("1.3.6.1.4.1.1347.47.1.1.1.6.1", 0, "4")]                    // job log count
        [InlineData("1.3.6.1.4.1.1347.47.6.1.1.4.1", 0, "FAX 0312345678")]       // job name of row 1
        [InlineData("1.3.6.1.4.1.1347.47.6.1.1.6.4", 0, "1709546400")]           // start seconds of row 4
        [InlineData(".1.3.6.1.2.1.1.2.0", 0, "1.3.6.1.4.1.1347.41.4100")]         // OID value, leading dot
        [InlineData("1.3.6.1.4.1.1347.47.6.1.1.2.5", 2, null)]                   // no row 5: noSuchName
        public void GetAnswersFromTheDeviceFile(string oid, int errorStatus, string expected)
        {
            // OpStatus is SUCCESS even for the noSuchName row, because the agent's error status
            // arrives inside a response; only a missing answer changes OpStatus.
            SnmpData data = adaptor.SendGet(Target(device.Address), oid);

            Assert.Equal(SnmpWrapper.OperationStatus.SUCCESS, data.OpStatus);
            Assert.Equal(errorStatus, data.ErrorStatus);
            if (expected != null)
            {
                // ToValue(0) takes the first variable binding of the response.
                Assert.Equal(expected, data.ToValue(0).ToString());
            }
        }

        /// <summary>
        /// The rows sit at BER size limits. -129 needs two content bytes (FF 7F), 2147483647 fills
        /// four bytes, and the unsigned Counter 4294967295 needs a fifth, leading zero byte so that
        /// it is not read as negative.
        /// </summary>
        [Theory]
        [InlineData("Integer", "-129", 1)]
        [InlineData("Integer", "2147483647", 1)]
        [InlineData("Counter", "4294967295", 1)]
        [InlineData("OctetString", "0123456789", 30)]                            // long-form length
        [InlineData("ObjectIdentifier", "1.3.6.1.4.1.1347.47.9.1053740.0", 1)]
        public void ValuesRoundTripThroughTheAgent(string type, string text, int repeat)
        {
            // For example, "0123456789" repeated 30 times is 300 bytes. That is more than 127, so
            // the length uses the long form: 82 01 2C.
            string value = string.Concat(Enumerable.Repeat(text, repeat));
            XDocument file = XDocument.Load(device.DeviceFile);
            // Removing any earlier entry for TestOid keeps duplicates from piling up in the shared
            // file.
            file.Root.Element("snmp").Elements("object").Where(o => (string)o.Attribute("oid") == TestOid).Remove();
            file.Root.Element("snmp").Add(new XElement("object", new XAttribute("oid", TestOid), new XAttribute("type", type), new XAttribute("value", value)));
            file.Save(device.DeviceFile);

            SnmpValue answer = adaptor.SendGet(Target(device.Address), TestOid).ToValue(0);

            Assert.Equal(value, answer.ToString());
            // Octet holds raw bytes only for octet strings; for every other type it is expected to
            // be null.
            Assert.Equal(type == "OctetString" ? Encoding.UTF8.GetBytes(value) : null, answer.Octet);
        }

        [Theory]
        [InlineData(Lock, "lock", 0)]
        [InlineData(Lock, null, 3)]                                              // an Integer: badValue
        [InlineData("1.3.6.1.2.1.1.1.0", "x", 4)]                               // sysDescr: readOnly
        [InlineData("1.3.6.1.2.1.1.99.0", "x", 2)]                              // no such object
        public void SetIsTakenOrRefused(string oid, string text, int errorStatus)
        {
            SnmpValue value = new SnmpValue();
            // When text is null, an Integer 1 is sent to an octet-string object, and the agent
            // should answer badValue (3).
            value.Type = text == null ? Ber.INTEGER : Ber.OCTET_STRING;
            value.SetValue(text == null ? Ber.IntegerContent(1) : Encoding.UTF8.GetBytes(text));
            SnmpTarget target = Target(device.Address);
            // The value is read before the SET, so that a refused SET can be shown to leave it
            // unchanged.
            string before = adaptor.SendGet(target, oid).ToValue(0).ToString();

            SnmpData data = adaptor.SendSet(target, oid, value);

            Assert.Equal(errorStatus, data.ErrorStatus);
            // After a success the new text reads back; after a refusal the earlier value does.
            Assert.Equal(errorStatus == 0 ? text : before, adaptor.SendGet(target, oid).ToValue(0).ToString());
            if (errorStatus == 0)
            {
                // After a SET that succeeds, a different text is written back, so "lock" does not
                // stay in the shared device file.
                adaptor.SendSet(target, oid, Value("FFFFFFFFFFFFFFF"));
            }
        }

        [Theory]
        [InlineData("127.0.0.250", "public")]                                   // nothing listens
        [InlineData("127.0.0.2", "not-the-community")]                         // the agent ignores it
        public void NoAnswerIsATimeout(string address, string community)
        {
            SnmpTarget target = Target(address);
            // The agent ignores a wrong community, so that row runs into the timeout just like an
            // address where nothing listens. The short timeout keeps each row quick.
            target.GetCommunity = community;
            target.Timeout = 300;

            SnmpData data = adaptor.SendGet(target, "1.3.6.1.2.1.1.1.0");

            Assert.Equal(SnmpWrapper.OperationStatus.TIMEOUT, data.OpStatus);
            // Without a response there is no variable binding, and ToValue(0) returns null instead
            // of throwing.
            Assert.Null(data.ToValue(0));
        }

        /// <summary>
        /// Builds an octet-string value from the UTF-8 bytes of the text.
        /// </summary>
        static SnmpValue Value(string text)
        {
            SnmpValue value = new SnmpValue();
            value.Type = Ber.OCTET_STRING;
            value.SetValue(Encoding.UTF8.GetBytes(text));
            return value;
        }
    }
}
