/*
 * Lets the command console open the device notifications dialog for a device given by address.
 * Supported turns a host name into an IP, maps it to a device ID and checks the SUPPORT_JOB_LOG
 * property for "Yes". ValidateParam hands address checking to CmdConsole. Launch takes the first
 * value of the "a" argument, returns a localized error text for a bad address or an unknown
 * device, and otherwise has launchDialog show or focus the dialog. Any exception in Launch is
 * logged and turned into a localized error message.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;

using Fenvevo.Core.CmdConsole;
using Fenvevo.Core.Launcher;
using Fenvevo.Core.Workbench;

using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;
using Fenvevo.Device.Applications.DeviceInfo;

using Fenvevo.Device.Services.DeviceConnection;
using Fenvevo.Device.Applications.DeviceFaxNotifications;

using ICSharpCode.Core;
using log4net;

namespace Fenvevo.Device.Applications.DeviceFaxNotifications
{
    public class DeviceFaxNotificationsLauncher : ILauncher
    {
    	private string name = "DeviceFaxNotifications";
    	private OperationType type;
    	private readonly static log4net.ILog logger =
                log4net.LogManager.GetLogger("remotefax.log");

        public string Name
        {
        	get 
        	{
        		return this.name;
            }
            set
            {
            	this.name=value;
            }
        }

        public string TranslatedName
        {
            get
            {
                // Ampersands mark menu access keys, so they are stripped for display; "&Notify"
                // would become "Notify".
                return LocalizeManager.GetLocalized("menu_device_notifs").Replace("&", "");
            }
        }

        public OperationType Type
        {
        	get
        	{
        		return this.type;
            }
            set
            {
            	this.type=value;
            }
        }

        public bool Supported(string address)
        {
            // Device IDs are looked up by IP, so a host name is resolved before the lookup.
            address = DeviceConnection.Instance.HostName2IpAddress(address);
            logger.Debug("DeviceFaxNotificationsLauncher.Supported() STARTED. " +
                "Getting device ID by IP");
            string deviceId = DeviceConnection.Instance.GetDeviceIDByIP(address);
            logger.Debug("DeviceFaxNotificationsLauncher.Supported() Device ID is " +
                (deviceId ?? "<null>"));

            if (string.IsNullOrEmpty(deviceId))
                return false;

            string support = DeviceInfo.DeviceInfo.Instance.GetDevicePropertyByDeviceId(
                deviceId, "SUPPORT_JOB_LOG");
            logger.Debug("DeviceJobsLauncher.Supported() support is " +
                (support ?? "<null>"));
            // Contains is a case-sensitive substring test: "Yes" or "Yes,Color" passes, while
            // "yes", null or empty fails.
            return !string.IsNullOrEmpty(support) && support.Contains("Yes");
        }

        public string ValidateParam(Dictionary<string, string[]> args)
        {
            return CmdConsole.ValidateAddress(args, Name);
        }

        public string Launch(Dictionary<string, string[]> args, LauncherAppContext appContext)
        {
            try
            {
                // If "a" is missing, ip stays null, TryParse fails, and the invalid-address
                // message is returned.
                string ip = null;
                if (args.ContainsKey("a"))
                {
                    string[] arg = args["a"];
                    ip = arg[0];
                }

                IPAddress address;
                if (!IPAddress.TryParse(ip, out address))
                {
                    return ResourceService.GetString("param_err_invalid_ip_address");
                }

                if (string.IsNullOrEmpty(ip))
                {
                    return ResourceService.GetString("param_err_invalid_ip_address");
                }

                // A well-formed IP that matches no known device gets the same invalid-address
                // message.
                string deviceId = DeviceConnection.Instance.GetDeviceIDByIP(ip);
                if (string.IsNullOrEmpty(deviceId))
                {
                    return ResourceService.GetString("param_err_invalid_ip_address");
                }

                launchDialog(deviceId, appContext);
                // Null means success here; every failure path returns a message string instead.
                return null;
            }
            catch (Exception e)
            {
                logger.Error("DeviceFaxNotificationsLauncher caught exception: ", e);
                return string.Format(LocalizeManager.GetLocalized("error_in_operation"), TranslatedName);
            }
        }

        private static void launchDialog(string deviceId, LauncherAppContext appContext)
        {
            IWindowManager winMgr = WindowManager.Instance();
            // The key joins the dialog type and the device ID, so each device has at most one
            // notifications window.
            string uniqueKey = winMgr.GenerateKey(typeof (DeviceNotifications), deviceId);

            // The splash screen is closed before the login prompt, so it is closed even when the
            // user cancels.
            appContext.CloseSplashScreen();

            if (!GuiCheckLogin.Login(deviceId, GuiCheckLogin.LoginLevel.GeneralUser))
            {
                // user has pressed Cancel
                return;
            }

            // check if dialog window exists
            Form form = winMgr.GetDialogWindow(uniqueKey);
            if (form != null)
            {
                // An existing window for this device is brought forward instead of opening a
                // second one.
                form.Activate();
            }
            else
            {
                // When the window limit for this dialog type is reached, nothing opens and no
                // message is shown.
                if (!winMgr.IsMaximumWindowsOpened(typeof(DeviceNotifications)))
                {
                    UIController controller = new UIController(deviceId);
                    DeviceNotifications dlg = new DeviceNotifications(controller, uniqueKey);
                    winMgr.SetDialogWindow(uniqueKey, dlg);
                    winMgr.CenterFormTo(dlg, WorkbenchForm.Instance);

                    // The handlers are attached and FormCount is raised before Show, so the app
                    // context already tracks the window when its Shown or Closed events fire.
                    dlg.Closed += appContext.OnFormClosed;
                    dlg.Shown += appContext.OnFormShown;
                    appContext.FormCount++;
                    dlg.Show();
                }
            }
        }
    }
}
