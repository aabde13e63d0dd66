// Stand-in for the fax device's web server: a minimal HTTP/1.1 server (one request a connection),
// with TLS when it has a certificate, that hands each POST body to the SOAP services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace DeviceStandIn
{
    internal class HttpServer
    {
        /// <summary>
        /// HTTP status and body of an answer.
        /// </summary>
        public class Answer
        {
            public int Status;
            public string Reason;
            public byte[] Body;
        }

        private readonly TcpListener listener;
        private readonly X509Certificate2 certificate;
        private readonly Func<string, byte[], Answer> handler;

        /// <summary>
        /// <paramref name="handler"/> gets the path and the body of each POST.
        /// </summary>
        public HttpServer(IPAddress address, int port, X509Certificate2 certificate, Func<string, byte[], Answer> handler)
        {
            this.certificate = certificate;
            this.handler = handler;
            listener = new TcpListener(address, port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
        }

        public void Start()
        {
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Run()
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(delegate { Serve(client); });
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    client.ReceiveTimeout = 30000;
                    Stream stream = client.GetStream();
                    if (certificate != null)
                    {
                        SslStream ssl = new SslStream(stream);
                        ssl.AuthenticateAsServer(certificate, false, SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls, false);
                        stream = ssl;
                    }

                    string[] requestLine = ReadLine(stream).Split(' ');
                    Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    for (string line = ReadLine(stream); line.Length != 0; line = ReadLine(stream))
                    {
                        int colon = line.IndexOf(':');
                        if (colon > 0)
                        {
                            headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                        }
                    }

                    string value;
                    if (headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                    {
                        Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                    }

                    // Only Content-Length sizes the body, so a chunked body is read as empty here,
                    // unlike an HTTP/1.1 server, which must decode chunked request bodies.
                    byte[] body = new byte[headers.TryGetValue("Content-Length", out value) ? int.Parse(value) : 0];
                    for (int read = 0; read < body.Length; )
                    {
                        int count = stream.Read(body, read, body.Length - read);
                        if (count == 0)
                        {
                            throw new IOException("Connection closed inside the request body");
                        }
                        read += count;
                    }

                    Answer answer;
                    if (requestLine.Length < 2 || requestLine[0] != "POST")
                    {
                        answer = new Answer { Status = 405, Reason = "Method Not Allowed", Body = new byte[0] };
                    }
                    else
                    {
                        answer = handler(requestLine[1], body);
                    }

                    string head = string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n",
                        answer.Status, answer.Reason, answer.Body.Length);
                    Write(stream, Encoding.ASCII.GetBytes(head));
                    Write(stream, answer.Body);
                    stream.Flush();
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("HTTP: connection on port " + ((IPEndPoint)listener.LocalEndpoint).Port + " failed: " + ex.Message);
            }
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    throw new IOException("Connection closed inside the request head");
                }
                if (b == '\n')
                {
                    return line.ToString().TrimEnd('\r');
                }
                line.Append((char)b);
            }
        }

        private static void Write(Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
