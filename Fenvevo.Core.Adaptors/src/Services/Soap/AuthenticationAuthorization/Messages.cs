namespace Fenvevo.Core.Services.Soap.AuthenticationAuthorization
{
    /// <summary>
    /// The token a login hands out; it travels in the header of every later call.
    /// </summary>
    public class USERTOKEN_ENTRY
    {
        public USERTOKEN_ENTRY()
        {
        }

        public string token;
    }

    public enum USER_LEVEL_TYPE
    {
        GENERAL_USER,
        ADMINISTRATOR
    }

    public class loginRequest
    {
        public string user_name;
        public string password;
    }

    public class loginResponse
    {
        public USERTOKEN_ENTRY user_token;
        public USER_LEVEL_TYPE user_level;
    }

    /// <summary>
    /// Ends the session of the token in the header.
    /// </summary>
    public class logoutRequest
    {
    }
}
