/*
 * Turns a single-variable GET or SET into an SNMP v1 message and passes it to
 * SnmpWrapper.Exchange, which sets the request id, does the UDP exchange and returns the answer or
 * timeout as SnmpData.
 */
using System.Collections.Generic;
using Fenvevo.Core.Adaptors.Interfaces;

namespace Fenvevo.Core.Adaptors.Snmp
{
    /// <summary>
    /// SNMP v1 GET and SET of one variable: GET with the target's read community, SET with its
    /// write community.
    /// </summary>
    public class SnmpAdaptor : ISnmpAdaptor
    {
        public SnmpAdaptor()
        {
        }

        public SnmpData SendGet(SnmpTarget target, string oid)
        {
            // A GET sends an empty SnmpValue, whose type is NULL and whose content is empty, as
            // the placeholder value of the requested variable.
            return Send(target, Ber.GET_REQUEST, target.GetCommunity, oid, new SnmpValue());
        }

        public SnmpData SendSet(SnmpTarget target, string oid, SnmpValue value)
        {
            return Send(target, Ber.SET_REQUEST, target.SetCommunity, oid, value);
        }

        private static SnmpData Send(SnmpTarget target, int pduType, string community, string oid, SnmpValue value)
        {
            SnmpMessage request = new SnmpMessage();
            request.Version = SnmpMessage.VERSION_1;
            request.Community = community;
            request.PduType = pduType;
            request.VarBinds.Add(new KeyValuePair<string, SnmpValue>(oid, value));

            return SnmpWrapper.Exchange(target, request);
        }
    }
}
