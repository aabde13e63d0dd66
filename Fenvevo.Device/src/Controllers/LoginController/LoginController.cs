using System;

using log4net;

using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Services.Soap.AuthenticationAuthorization;
using Fenvevo.Device.Services.DeviceConnection.ValueObjects;

namespace Fenvevo.Device.Controllers.LoginController
{
    /// <summary>
    /// Logs in to the authentication service of a stored device with the device login stored for
    /// it. A login the device refuses throws the SoapClientException of its fault.
    /// </summary>
    public class LoginController : ILoginController
    {
        private static readonly ILog Log = LogManager.GetLogger("remotefax.log");

        [ThreadStatic]
        private static AdaptorParams currentAdaptorParams;

        private readonly AdaptorParams adaptorParams;
        private readonly string modelName;
        private USERTOKEN_ENTRY userToken;

        private LoginController(AdaptorParams adaptorParams, string modelName)
        {
            this.adaptorParams = adaptorParams;
            this.modelName = modelName;
        }

        /// <summary>
        /// The device of the login controller last made on this thread. The WC2 box controller,
        /// which its callers make right after the login controller, works with this device.
        /// </summary>
        internal static AdaptorParams CurrentAdaptorParams
        {
            get { return currentAdaptorParams; }
        }

        /// <param name="adaptorParams">The device's address and protocol settings.</param>
        /// <param name="modelName">The device's model.</param>
        /// <param name="option">Not read (every caller passes an empty string).</param>
        public static ILoginController GetLoginController(AdaptorParams adaptorParams, string modelName, string option)
        {
            currentAdaptorParams = adaptorParams;
            return new LoginController(adaptorParams, modelName);
        }

        public LoginResult Login(bool isNewSession)
        {
            if (isNewSession || userToken == null)
            {
                string address = adaptorParams.AdaptorSnmpParams.Address;
                ConnectionInfo connection = Fenvevo.Device.Services.DeviceConnection.DeviceConnection.Instance.GetPrimaryConnection(
                    Fenvevo.Device.Services.DeviceConnection.DeviceConnection.Instance.GetDeviceIDByIP(address));

                loginRequest request = new loginRequest();
                request.user_name = connection.Login.UserAccessLogin;
                request.password = connection.Login.UserAccessPassword;
                userToken = CreateService().login(request).user_token;
                Log.Debug("LoginController.Login(): logged in to " + modelName + " at " + address + " as " + request.user_name);
            }
            return new LoginResult(LoginResult.LoginResultCodeType.OK, userToken);
        }

        public void Logout(USERTOKEN_ENTRY userToken)
        {
            AuthenticationAuthorizationService service = CreateService();
            service.UserToken = userToken;
            service.logout(new logoutRequest());
            if (userToken == this.userToken)
            {
                this.userToken = null;
            }
        }

        private AuthenticationAuthorizationService CreateService()
        {
            AuthenticationAuthorizationService service = new AuthenticationAuthorizationService();
            service.Url = adaptorParams.AdaptorSoapParams.Uri + AuthenticationAuthorizationService.PATH;
            service.Timeout = adaptorParams.AdaptorSoapParams.SoapTimeout;
            return service;
        }
    }
}
