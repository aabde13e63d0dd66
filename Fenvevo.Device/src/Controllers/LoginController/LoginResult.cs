using Fenvevo.Core.Services.Soap.AuthenticationAuthorization;

namespace Fenvevo.Device.Controllers.LoginController
{
    /// <summary>
    /// The outcome of a device login: its result and the user token it handed out.
    /// </summary>
    public class LoginResult
    {
        public enum LoginResultCodeType
        {
            OK
        }

        private readonly LoginResultCodeType resultCode;
        private readonly USERTOKEN_ENTRY userToken;

        public LoginResult(LoginResultCodeType resultCode, USERTOKEN_ENTRY userToken)
        {
            this.resultCode = resultCode;
            this.userToken = userToken;
        }

        public LoginResultCodeType ResultCode
        {
            get { return resultCode; }
        }

        public USERTOKEN_ENTRY UserToken
        {
            get { return userToken; }
        }
    }
}
