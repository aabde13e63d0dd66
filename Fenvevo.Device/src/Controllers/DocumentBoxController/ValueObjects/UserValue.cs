/*
 * Holds a document box user's login name and password exactly as given, with no checks. Both are
 * set once in the constructor and only read afterward.
 */
namespace Fenvevo.Device.Controllers.DocumentBoxController.ValueObjects
{
    /// <summary>
    /// A document box user's login.
    /// </summary>
    public class UserValue
    {
        private readonly string userLogin;
        private readonly string userPassword;

        public UserValue(string userLogin, string userPassword)
        {
            this.userLogin = userLogin;
            this.userPassword = userPassword;
        }

        public string UserLogin
        {
            get { return userLogin; }
        }

        public string UserPassword
        {
            get { return userPassword; }
        }
    }
}
