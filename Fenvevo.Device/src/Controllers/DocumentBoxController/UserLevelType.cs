namespace Fenvevo.Device.Controllers.DocumentBoxController
{
    /// <summary>
    /// Level of the user logged in to the document box service. Each meaning is declared once; the
    /// other names the callers use are aliases of the same value.
    /// </summary>
    public enum UserLevelType
    {
        /// <summary>Not logged in.</summary>
        None,
        User = None,

        GeneralUser,
        GENERAL = GeneralUser,

        Administrator,
        ADMINISTRATOR = Administrator,

        /// <summary>Administrator logged in through the administrator authentication.</summary>
        Administrator_ADMIN_AUTH,

        /// <summary>A user with rights on boxes of their own.</summary>
        AUTHORIZED
    }
}
