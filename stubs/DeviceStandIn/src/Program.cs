// Stand-in for the fax device (a network multifunction printer with fax): one program that serves,
// on one loopback address, what the program reads from a real device: SNMP v1 on UDP 161 and the
// SOAP services on HTTP 9090 and HTTPS 9091 and 443. Everything it answers comes from its device
// file (format: see the comment at the top of devices/wc3-fax.xml), read anew for every request.
// Usage: DeviceStandIn <loopback address> <device file>   (needs root for ports 161 and 443)
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Fenvevo.Core.Adaptors.Soap;

namespace DeviceStandIn
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: DeviceStandIn <loopback address> <device file>");
                return 2;
            }

            IPAddress address = IPAddress.Parse(args[0]);
            string file = Path.GetFullPath(args[1]);
            if (!File.Exists(file))
            {
                Console.Error.WriteLine("No device file " + file);
                return 2;
            }

            X509Certificate2 certificate;
            try
            {
                certificate = MakeCertificate(address.ToString());
            }
            catch (Win32Exception)
            {
                Console.Error.WriteLine("openssl is needed to make the HTTPS certificate (apt-get install openssl)");
                return 1;
            }

            DeviceFile device = new DeviceFile(file);
            SoapServices soap = new SoapServices(device);

            new SnmpAgent(address, device).Start();
            new HttpServer(address, SoapParams.HTTP_PORT, null, soap.Handle).Start();
            new HttpServer(address, SoapParams.HTTPS_PORT, certificate, soap.Handle).Start();
            new HttpServer(address, 443, certificate, soap.Handle).Start();

            Console.WriteLine("ready: " + address + " serving " + file);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>
        /// A self-signed certificate for the address, made with openssl as a PKCS#12 file in the
        /// form Mono reads (3DES, SHA-1 MAC).
        /// </summary>
        private static X509Certificate2 MakeCertificate(string commonName)
        {
            string folder = Path.Combine(Path.GetTempPath(), "standin-cert-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string key = Path.Combine(folder, "key.pem");
                string cert = Path.Combine(folder, "cert.pem");
                string pfx = Path.Combine(folder, "cert.p12");

                OpenSsl(string.Format("req -x509 -newkey rsa:2048 -nodes -days 365 -subj /CN={0} -keyout \"{1}\" -out \"{2}\"", commonName, key, cert));
                OpenSsl(string.Format("pkcs12 -export -in \"{0}\" -inkey \"{1}\" -out \"{2}\" -passout pass:standin -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1", cert, key, pfx));

                return new X509Certificate2(File.ReadAllBytes(pfx), "standin");
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        private static void OpenSsl(string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("openssl", arguments);
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            using (Process process = Process.Start(info))
            {
                string errors = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException("openssl " + arguments + " failed: " + errors);
                }
            }
        }
    }
}
