/*
 * Sends one encoded SNMP message over UDP and waits for the GetResponse with the same request id.
 * Each attempt gets the full Timeout, so with the defaults (Retries 1, 3000 ms) the request goes
 * out twice and a silent agent costs about 6000 ms. Datagrams that fail to decode, or that carry
 * another id, are skipped and the wait goes on.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Fenvevo.Core.Adaptors.Snmp
{
    /// <summary>
    /// The UDP exchange of SNMP messages with an agent: sends a request, waits for the response
    /// with the same request id, and sends again after each timeout as often as the target's
    /// retries say.
    /// </summary>
    public class SnmpWrapper
    {
        public enum OperationStatus
        {
            SUCCESS,
            TIMEOUT
        }

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("remotefax.log");

        /// <summary>
        /// Shared by every call in the process and starts at a random value from 1 to 65535.
        /// </summary>
        private static int lastRequestId = new Random().Next(1, 0x10000);

        /// <summary>
        /// Sends <paramref name="request"/> (its request id is set here) to the target's agent.
        /// </summary>
        public static SnmpData Exchange(SnmpTarget target, SnmpMessage request)
        {
            // The mask keeps the id non-negative after the counter wraps past int.MaxValue,
            // because Decode reads the echoed id as a signed integer.
            request.RequestId = Interlocked.Increment(ref lastRequestId) & 0x7FFFFFFF;
            byte[] packet = request.Encode();

            IPAddress address;
            if (!IPAddress.TryParse(target.Address, out address))
            {
                // A host name is resolved through DNS, and only the first address it returns is
                // used.
                address = Dns.GetHostAddresses(target.Address)[0];
            }
            IPEndPoint agent = new IPEndPoint(address, target.Port);

            using (Socket socket = new Socket(address.AddressFamily, SocketType.Dgram, ProtocolType.Udp))
            {
                // Port 0 lets the system pick a local port. The same socket serves every attempt,
                // so a late answer to an earlier send still matches, because the id does not
                // change between retries.
                socket.Bind(new IPEndPoint(address.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0));
                byte[] buffer = new byte[65535];

                for (int attempt = 0; attempt <= target.Retries; attempt++)
                {
                    socket.SendTo(packet, agent);
                    DateTime deadline = DateTime.UtcNow.AddMilliseconds(target.Timeout);

                    while (true)
                    {
                        // The remaining time is recomputed after each skipped datagram, so stray
                        // traffic cannot extend an attempt past its deadline.
                        int left = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
                        if (left <= 0)
                        {
                            break;
                        }
                        socket.ReceiveTimeout = left;

                        EndPoint from = new IPEndPoint(agent.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0);
                        int length;
                        try
                        {
                            length = socket.ReceiveFrom(buffer, ref from);
                        }
                        catch (SocketException ex)
                        {
                            // A receive timeout ends this attempt, and any other socket error
                            // reaches the caller.
                            if (ex.SocketErrorCode == SocketError.TimedOut || ex.SocketErrorCode == SocketError.WouldBlock)
                            {
                                break;
                            }
                            throw;
                        }

                        SnmpMessage response;
                        try
                        {
                            response = SnmpMessage.Decode(buffer, length);
                        }
                        catch (FormatException ex)
                        {
                            Log.Debug("SnmpWrapper: datagram from " + from + " is no SNMP message: " + ex.Message);
                            continue;
                        }

                        // The agent's error status is not checked here; the caller reads it from
                        // SnmpData.
                        if (response.PduType == Ber.GET_RESPONSE && response.RequestId == request.RequestId)
                        {
                            return new SnmpData(OperationStatus.SUCCESS, response);
                        }
                    }
                }
            }

            Log.Debug("SnmpWrapper: no answer from " + agent);
            // No response is passed, so ErrorStatus is 0 and ToValue returns null.
            return new SnmpData(OperationStatus.TIMEOUT, null);
        }
    }
}
