using System;
using System.Collections.Generic;
using System.Net;
using ICSharpCode.Core;
using log4net;

namespace Fenvevo.Core.CmdConsole
{
    /// <summary>
    /// Checks of command-line values shared by the launchers.
    /// </summary>
    public class CmdConsole
    {
        private static ILog logger = LogManager.GetLogger("remotefax.log");

        /// <summary>
        /// The /a value must be an IP address or a host name that resolves. Returns null when it
        /// is, otherwise the localized error text.
        /// </summary>
        /// <param name="args">The command-line switches and their values.</param>
        /// <param name="name">Name of the launcher that asks (for the log).</param>
        public static string ValidateAddress(Dictionary<string, string[]> args, string name)
        {
            string[] values;
            if (args != null && args.TryGetValue("a", out values) && values.Length > 0 && !string.IsNullOrEmpty(values[0]))
            {
                IPAddress address;
                if (IPAddress.TryParse(values[0], out address))
                {
                    return null;
                }
                try
                {
                    if (Dns.GetHostAddresses(values[0]).Length > 0)
                    {
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    logger.Debug("CmdConsole.ValidateAddress() " + name + ": cannot resolve " + values[0] + ": " + ex.Message);
                }
            }
            return ResourceService.GetString("param_err_invalid_ip_address");
        }
    }
}
