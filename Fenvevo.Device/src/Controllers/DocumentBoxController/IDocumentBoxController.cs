/*
 * Callers choose the server with setServer or setServerSsl and then log in. In
 * DocumentBoxControllerWC3, that order is needed because setServer sets both service URLs, and
 * login sets the level that GetUserLevel returns.
 */
namespace Fenvevo.Device.Controllers.DocumentBoxController
{
    /// <summary>
    /// A session with a device's document box service.
    /// </summary>
    public interface IDocumentBoxController
    {
        void setServer(string modelName, string ipAddress);

        void setServerSsl(string modelName, string ipAddress);

        void login(string userName, string userPassword, bool isLocalAuthMode);

        void logout();

        void stop_login_thread_func();

        RESULT_CODE_TYPE get_result_code(int errorCode);

        UserLevelType GetUserLevel();

        UserLevelType GetCurrentUserAccess(string userName, string userPassword);
    }
}
