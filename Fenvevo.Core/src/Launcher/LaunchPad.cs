using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using ICSharpCode.Core;
using Fenvevo.Core.Services.Splash;
using Fenvevo.Core.Workbench;
using log4net;

namespace Fenvevo.Core.Launcher
{
    /// <summary>
    /// Chooses what runs after the start: the launcher named by a command-line switch, or else
    /// the workbench window.
    /// </summary>
    public class LaunchPad
    {
        public const string LAUNCHERS_PATH = "/Fenvevo/Launchers";
        public const string ADDRESS_SWITCH = "a";

        private static ILog logger = LogManager.GetLogger("remotefax.log");
        private static LaunchPad instance;
        private List<ILauncher> launchers;

        /// <summary>
        /// Builds the launchers of the add-in tree and becomes the current instance.
        /// </summary>
        public LaunchPad()
        {
            launchers = AddInTree.BuildItems<ILauncher>(LAUNCHERS_PATH, this, false);
            instance = this;
        }

        public static LaunchPad Instance
        {
            get { return instance; }
        }

        public List<ILauncher> Launchers
        {
            get { return launchers; }
        }

        /// <summary>
        /// Runs the first launcher whose name is a switch of args: its parameters are validated,
        /// the device at the /a address must support it (else the invalid-address text), and it is launched in a
        /// LauncherAppContext whose message loop runs until its last form closes. An error is
        /// shown to the user. Without such a switch the workbench window runs.
        /// </summary>
        public void BeginLaunch(Dictionary<string, string[]> args)
        {
            foreach (ILauncher launcher in launchers)
            {
                if (launcher == null || args == null || !args.ContainsKey(launcher.Name))
                {
                    continue;
                }
                logger.Debug("LaunchPad.BeginLaunch() launcher " + launcher.Name);

                string error = launcher.ValidateParam(args);
                if (error == null)
                {
                    string[] address;
                    args.TryGetValue(ADDRESS_SWITCH, out address);
                    if (!launcher.Supported(address != null && address.Length > 0 ? address[0] : null))
                    {
                        error = ResourceService.GetString("param_err_invalid_ip_address");
                    }
                }

                LauncherAppContext appContext = new LauncherAppContext(null, launchers, args);
                if (error == null)
                {
                    error = launcher.Launch(args, appContext);
                }
                if (error != null)
                {
                    ShowError(error);
                    // No message loop ran: Exit raises ApplicationExit, on which add-ins release their windows.
                    Application.Exit();
                    return;
                }
                if (appContext.FormCount > 0)
                {
                    Application.Run(appContext);
                }
                return;
            }

            Application.Run(new WorkbenchForm());
        }

        private static void ShowError(string error)
        {
            logger.Info("LaunchPad.BeginLaunch() " + error);
            Splash.CloseForm();
            if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                MessageBox.Show(error, ResourceService.GetString("remote_fax"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
            }
            else
            {
                MessageBox.Show(error, ResourceService.GetString("remote_fax"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
