/*
 * Runs the menu command for the first selected device. It gets that device's primary connection
 * and controller, reads a login-level property, and picks the login level the user must pass. It
 * starts the UI only after GuiCheckLogin.Login succeeds.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Collections.Generic;

using log4net;

using Fenvevo.Core;
using Fenvevo.Core.Workbench;
using Fenvevo.Device.Services.DeviceSettings;

using Fenvevo.Device.Services.DeviceConnection;
using Fenvevo.Device.Applications.DeviceFaxNotifications.Resources;
using Fenvevo.Device.Services.DeviceConnection.ValueObjects;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Controllers.DeviceController;

namespace Fenvevo.Device.Applications.DeviceFaxNotifications.Commands
{
    public sealed class ViewDeviceFaxNotificationsCommand: AbstractKMMenuCommand
    {
        private const string NA = "NotSupported";
        /// <summary>
        /// Property code passed to GetProperty to learn the device's login requirement.
        /// </summary>
        private const int GET_LOGIN_LEVEL = 1053740;
        /// <summary>
        /// Overwritten on each Run and used only within that call.
        /// </summary>
        private GuiCheckLogin.LoginLevel login_level;
        
       public override void Run()
        {
            List<string> ids = WorkbenchForm.Instance.ActiveManagerView.SelectedItemIds;
            // Requires at least one selected item, because indexing an empty list throws.
            string deviceId = ids[0];

            ConnectionInfo connection_info = DeviceConnection.Instance.GetPrimaryConnection(deviceId);
            IDeviceController controller = DeviceController.GetController(connection_info.ModelName, connection_info.GetAdaptorParams());
            // The result must be a RequestResult with a non-null StringValue, or the next step
            // throws.
            RequestResult request_result = controller.GetProperty(GET_LOGIN_LEVEL) as RequestResult;

            // A device that answers "NotSupported" needs an ADMIN login, and any other answer
            // needs a USER login.
            login_level = request_result.StringValue.Equals(NA) ? GuiCheckLogin.LoginLevel.ADMIN : GuiCheckLogin.LoginLevel.USER;

            // GDI3 will not support
            if (DeviceController.GetDeviceGeneration(connection_info.ModelName) == "GDI3")
                login_level = GuiCheckLogin.LoginLevel.NONE;

            // If login fails, the command returns without starting the UI.
            if (!GuiCheckLogin.Login(deviceId, login_level)) {
                return;
            }

            try
            {
                UIController uiController = new UIController();
                uiController.Start();
            }
            catch (Exception exception)
            {
                // An exception from creating or starting the UI is not rethrown; only its stack
                // trace is shown in a message box.
                MessageBox.Show(exception.StackTrace);
            }
        }
    }
}
