namespace Fenvevo.Device.Services.DeviceConnection.ValueObjects
{
    /// <summary>
    /// The device login stored for a device (ACC_DEVICE LOGIN_USER, LOGIN_PASSWORD, AUTH_MODE).
    /// </summary>
    public class ConnectionLoginInfo
    {
        /// <summary>
        /// Stored AUTH_MODE value. Local device authentication is 0 and has two names.
        /// </summary>
        public enum AuthenticateModeValues
        {
            AM_LOCAL_DEVICE_AUTHENTICATION_MODE = 0,
            LOCALAUTH = AM_LOCAL_DEVICE_AUTHENTICATION_MODE
        }

        private readonly string userAccessLogin;
        private readonly string userAccessPassword;
        private readonly AuthenticateModeValues authenticateMode;

        public ConnectionLoginInfo(string userAccessLogin, string userAccessPassword, int authenticateMode)
        {
            this.userAccessLogin = userAccessLogin ?? string.Empty;
            this.userAccessPassword = userAccessPassword ?? string.Empty;
            this.authenticateMode = (AuthenticateModeValues)authenticateMode;
        }

        public string UserAccessLogin
        {
            get { return userAccessLogin; }
        }

        public string UserAccessPassword
        {
            get { return userAccessPassword; }
        }

        public AuthenticateModeValues AuthenticateMode
        {
            get { return authenticateMode; }
        }
    }
}
