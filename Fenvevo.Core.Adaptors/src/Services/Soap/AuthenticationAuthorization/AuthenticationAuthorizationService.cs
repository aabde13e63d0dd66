namespace Fenvevo.Core.Services.Soap.AuthenticationAuthorization
{
    /// <summary>
    /// Client of the device's authentication service: login with user name and password (a wrong
    /// one gives a fault with AUTHENTICATION_FAILED), logout of the token in UserToken.
    /// </summary>
    public class AuthenticationAuthorizationService : SoapClientProtocol
    {
        public const string PATH = "/ws/km-wsdl/security/authentication_authorization";

        public AuthenticationAuthorizationService()
            : base("http://127.0.0.1:9090" + PATH)
        {
        }

        public USERTOKEN_ENTRY UserToken { get; set; }

        public loginResponse login(loginRequest request)
        {
            return (loginResponse)Invoke("login", null, request, typeof(loginResponse));
        }

        public void logout(logoutRequest request)
        {
            Invoke("logout", UserToken, request, null);
        }
    }
}
