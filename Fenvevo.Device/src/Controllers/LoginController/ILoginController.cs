using Fenvevo.Core.Services.Soap.AuthenticationAuthorization;

namespace Fenvevo.Device.Controllers.LoginController
{
    /// <summary>
    /// Logs in to a device's authentication service and out again.
    /// </summary>
    public interface ILoginController
    {
        /// <param name="isNewSession">true: always a new login; false: the token of the session
        /// this controller already holds, when it holds one.</param>
        LoginResult Login(bool isNewSession);

        void Logout(USERTOKEN_ENTRY userToken);
    }
}
