using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace Program.Tests.Helpers
{
    /// <summary>
    /// Starts the fax device stand-in (out/standin/DeviceStandIn.exe) on a loopback address of the
    /// test's own (127.0.0.2 and up) with a copy of one of its example device files
    /// (stubs/DeviceStandIn/devices) in a temp folder, waits until it serves, and on Dispose stops it
    /// and deletes the folder. Edit DeviceFile to change what the device answers next.
    /// </summary>
    public class StandIn : IDisposable
    {
        private readonly Process process;
        private readonly string folder;
        private readonly StringBuilder output = new StringBuilder();

        public StandIn(string address, string exampleFile = "wc3-fax.xml")
        {
            Address = address;
            string standIn = Path.Combine(Path.GetDirectoryName(typeof(StandIn).Assembly.Location), "..", "standin");
            folder = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            DeviceFile = Path.Combine(folder, exampleFile);
            File.Copy(Path.Combine(standIn, "devices", exampleFile), DeviceFile);

            ManualResetEventSlim ready = new ManualResetEventSlim();
            ProcessStartInfo info = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(standIn, "DeviceStandIn.exe"), address, DeviceFile));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            process = new Process { StartInfo = info, EnableRaisingEvents = true };
            DataReceivedEventHandler collect = (sender, e) =>
            {
                lock (output)
                {
                    output.AppendLine(e.Data);
                }
                if (e.Data != null && e.Data.StartsWith("ready"))
                {
                    ready.Set();
                }
            };
            process.OutputDataReceived += collect;
            process.ErrorDataReceived += collect;
            process.Exited += (sender, e) => ready.Set();
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            if (!ready.Wait(60000) || process.HasExited)
            {
                Dispose();
                throw new InvalidOperationException("The device stand-in did not start on " + address + ": " + Output);
            }
        }

        public string Address { get; private set; }

        /// <summary>
        /// The device file the stand-in serves (read anew for every request).
        /// </summary>
        public string DeviceFile { get; private set; }

        /// <summary>
        /// What the stand-in printed so far (one line a request).
        /// </summary>
        public string Output
        {
            get
            {
                lock (output)
                {
                    return output.ToString();
                }
            }
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
                process.WaitForExit(10000);
            }
            process.Dispose();
            Directory.Delete(folder, true);
        }
    }
}
