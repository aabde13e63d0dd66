/*
 * Opens the fax notification UI for the first device selected in the workbench, after a login
 * check whose level depends on that device. It finds the device's primary connection, builds a
 * controller for its model and reads a device property. If that property reads NotSupported, an
 * administrator login is needed, otherwise a general-user login; a GDI3 device skips the check. A
 * cancelled or failed login ends the command, and an error while starting the UI is shown as its
 * stack trace.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using Fenvevo.Core.Workbench;

using Fenvevo.Device.Controllers.DeviceController;
using Fenvevo.Device.Controllers.DocumentBoxController;

using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;
using Fenvevo.Device.Applications.DeviceFaxNotifications;

using Fenvevo.Device.Services.DeviceConnection;
using Fenvevo.Device.Services.DeviceConnection.ValueObjects;

using Fenvevo.Device.Applications.DeviceFaxNotifications.Resources;

namespace Fenvevo.Device.Applications.DeviceFaxNotifications
{
	public sealed class DeviceFaxNotificationToolCommand : AbstractKMToolCommand
	{
        private const string NA = "NotSupported";
        private GuiCheckLogin.LoginLevel login_level;
        public override void Run()
		{
			// Only the first selected ID is used; with an empty selection the list indexer throws
			// before the try block is reached.
			List<string> _SelectIDs  = WorkbenchForm.Instance.ActiveManagerView.SelectedItemIds;
			string _DeviceID  = _SelectIDs[0];

            ConnectionInfo connection_info = DeviceConnection.Instance.GetPrimaryConnection(_DeviceID);

            IDeviceController _Controller = DeviceController.GetController(
                connection_info.ModelName, connection_info.GetAdaptorParams());

            RequestResult val = _Controller.GetProperty(1053740) as RequestResult;
            // Exact, case-sensitive match against NA; any other text, including an empty string,
            // selects the general-user level.
            if (val.StringValue.Equals(NA))
                login_level = GuiCheckLogin.LoginLevel.Administrator;
            else
                login_level = GuiCheckLogin.LoginLevel.GeneralUser;

            // Checked after the property test, so for this generation it overrides either level
            // chosen above.
            if (DeviceController.GetDeviceGeneration(connection_info.ModelName) == "GDI3")
                login_level = GuiCheckLogin.LoginLevel.NoCheckLogin;

            // Login returns false when the user cancels or fails to log in, and nothing is
            // started.
            if (!GuiCheckLogin.Login(_DeviceID, login_level)) { return; }

            	try
			{
				UIController     _UIController  = new UIController();
				_UIController.Start();
			}
			catch(Exception e)
			{
				MessageBox.Show(e.StackTrace);
			}
		}
	}
}
