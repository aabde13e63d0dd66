using System.Windows.Forms;

using Fenvevo.Device.Controllers.DocumentBoxController;
using Fenvevo.Device.Services.DeviceConnection;
using Fenvevo.Device.Services.DeviceConnection.ValueObjects;

namespace Fenvevo.Device.Applications.CommonDeviceProperties
{
    /// <summary>
    /// Makes sure a device login of the needed level is at hand before a device dialog opens.
    /// </summary>
    public class GuiCheckLogin
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger("remotefax.log");

        /// <summary>
        /// The level a dialog needs. Each level has two names.
        /// </summary>
        public enum LoginLevel
        {
            NoCheckLogin = 0,
            GeneralUser = 1,
            Administrator = 2,
            ADMIN = Administrator,
            USER = GeneralUser,
            NONE = NoCheckLogin
        }

        /// <summary>
        /// True when no check is needed or a login of at least the level works: the device's stored
        /// login is tried first; when it is missing, refused or too weak, the user is asked for one
        /// until a login works (it is then stored for the device) or the user cancels (false).
        /// </summary>
        public static bool Login(string deviceId, LoginLevel level)
        {
            if (level == LoginLevel.NoCheckLogin)
                return true;

            ConnectionInfo connection = DeviceConnection.Instance.GetPrimaryConnection(deviceId);
            string userName = connection.Login.UserAccessLogin;
            if (!string.IsNullOrEmpty(userName) && TryLogin(connection, userName, connection.Login.UserAccessPassword, level))
                return true;

            using (LoginDialog dialog = new LoginDialog(connection.IpAddress, userName))
            {
                while (dialog.ShowDialog() == DialogResult.OK)
                {
                    if (TryLogin(connection, dialog.UserName, dialog.Password, level))
                    {
                        StoreLogin(deviceId, dialog.UserName, dialog.Password);
                        return true;
                    }
                    MessageBox.Show(LocalizeManager.GetLocalized("mes_error_login_failed"), dialog.Text,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    dialog.ClearPassword();
                }
            }
            logger.Info("GuiCheckLogin.Login(): cancelled for device " + deviceId);
            return false;
        }

        /// <summary>
        /// Logs in to the device with the login and out again: true when the device accepts it with
        /// at least the level. A device that cannot be reached throws.
        /// </summary>
        private static bool TryLogin(ConnectionInfo connection, string userName, string password, LoginLevel level)
        {
            IDocumentBoxController session = DocumentBoxController.GetController(connection.ModelName, connection.GetAdaptorParams(), false);
            if (connection.getSoapParams().IsUseSSL)
                session.setServerSsl(connection.ModelName, connection.IpAddress);
            else
                session.setServer(connection.ModelName, connection.IpAddress);

            UserLevelType userLevel = session.GetCurrentUserAccess(userName, password);
            if (userLevel != UserLevelType.None)
                session.logout();
            logger.Debug("GuiCheckLogin.TryLogin(): " + userName + " at " + connection.IpAddress + " has level " + userLevel);

            if (level == LoginLevel.Administrator)
                return userLevel == UserLevelType.Administrator || userLevel == UserLevelType.Administrator_ADMIN_AUTH;
            return userLevel != UserLevelType.None;
        }

        /// <summary>
        /// Stores the login as the device's login in the workspace.
        /// </summary>
        private static void StoreLogin(string deviceId, string userName, string password)
        {
            AccDeviceTable.Execute("UPDATE ACC_DEVICE SET LOGIN_USER = @p0, LOGIN_PASSWORD = @p1 WHERE DEVICE_ID = @p2",
                userName, password, deviceId);
        }
    }
}
