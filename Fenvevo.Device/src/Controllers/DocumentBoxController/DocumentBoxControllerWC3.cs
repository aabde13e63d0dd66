using Fenvevo.Core.Adaptors.Soap;
using Fenvevo.Core.Services.Soap.AuthenticationAuthorization;
using Fenvevo.Core.Services.Soap.DeviceSettingManagement.DocumentBoxInformation;

namespace Fenvevo.Device.Controllers.DocumentBoxController
{
    /// <summary>
    /// Document boxes of a WC3 device: the box information service (box, box document and
    /// confirmation box enumerations, with UserToken in every call) and, as a document box session,
    /// the login to the device's authentication service.
    /// </summary>
    public class DocumentBoxControllerWC3 : IDocumentBoxController
    {
        private readonly DocumentBoxInformationService boxService = new DocumentBoxInformationService();
        private readonly AuthenticationAuthorizationService authService = new AuthenticationAuthorizationService();
        private string tempPath;
        private string userName;
        private UserLevelType userLevel = UserLevelType.None;

        public DocumentBoxControllerWC3()
        {
        }

        public USERTOKEN_ENTRY UserToken
        {
            get { return boxService.UserToken; }
            set { boxService.UserToken = value; }
        }

        /// <summary>
        /// Milliseconds a SOAP call may take.
        /// </summary>
        internal int Timeout
        {
            set
            {
                boxService.Timeout = value;
                authService.Timeout = value;
            }
        }

        /// <summary>
        /// Folder for documents taken from the device.
        /// </summary>
        public void setTempPath(string tempPath)
        {
            this.tempPath = tempPath;
        }

        /// <summary>
        /// URL of the box information service.
        /// </summary>
        public void SetServer(string url)
        {
            boxService.Url = url;
        }

        public create_box_enumerationResponse create_box_enumeration(create_box_enumerationRequest request)
        {
            return boxService.create_box_enumeration(request);
        }

        public get_box_informationResponse get_box_information(get_box_informationRequest request)
        {
            return boxService.get_box_information(request);
        }

        public void destroy_box_enumeration(destroy_box_enumerationRequest request)
        {
            boxService.destroy_box_enumeration(request);
        }

        public create_document_enumerationResponse create_document_enumeration(create_document_enumerationRequest request)
        {
            return boxService.create_document_enumeration(request);
        }

        public get_document_informationResponse get_document_information(get_document_informationRequest request)
        {
            return boxService.get_document_information(request);
        }

        public void destroy_document_enumeration(destroy_document_enumerationRequest request)
        {
            boxService.destroy_document_enumeration(request);
        }

        public create_confirmationbox_document_enumerationResponse create_confirmationbox_document_enumeration(create_confirmationbox_document_enumerationRequest request)
        {
            return boxService.create_confirmationbox_document_enumeration(request);
        }

        public get_confirmationbox_document_informationResponse get_confirmationbox_document_information(get_confirmationbox_document_informationRequest request)
        {
            return boxService.get_confirmationbox_document_information(request);
        }

        public void destroy_confirmationbox_document_enumeration(destroy_confirmationbox_document_enumerationRequest request)
        {
            boxService.destroy_confirmationbox_document_enumeration(request);
        }

        #region IDocumentBoxController
        /// <summary>
        /// The device's services over HTTP.
        /// </summary>
        public void setServer(string modelName, string ipAddress)
        {
            SetServices("http://" + Host(ipAddress) + ":" + SoapParams.HTTP_PORT);
        }

        /// <summary>
        /// The device's services over HTTPS.
        /// </summary>
        public void setServerSsl(string modelName, string ipAddress)
        {
            SetServices("https://" + Host(ipAddress) + ":" + SoapParams.HTTPS_PORT);
        }

        /// <summary>
        /// Logs in; the token goes with the box calls. A refused login throws the
        /// SoapClientException of the device's fault and leaves the session logged out.
        /// </summary>
        /// <param name="isLocalAuthMode">Whether the device checks the user itself; the service offers
        /// only that mode, so the flag is not sent.</param>
        public void login(string userName, string userPassword, bool isLocalAuthMode)
        {
            userLevel = UserLevelType.None;

            loginRequest request = new loginRequest();
            request.user_name = userName;
            request.password = userPassword;
            loginResponse response = authService.login(request);

            UserToken = response.user_token;
            this.userName = userName;
            userLevel = response.user_level == USER_LEVEL_TYPE.ADMINISTRATOR ? UserLevelType.Administrator : UserLevelType.GeneralUser;
        }

        public void logout()
        {
            if (UserToken != null)
            {
                authService.UserToken = UserToken;
                authService.logout(new logoutRequest());
            }
            UserToken = null;
            userLevel = UserLevelType.None;
        }

        /// <summary>
        /// Nothing to stop: the login starts no thread.
        /// </summary>
        public void stop_login_thread_func()
        {
        }

        /// <summary>
        /// Every error code of a fault is a failed exchange with the device.
        /// </summary>
        public RESULT_CODE_TYPE get_result_code(int errorCode)
        {
            return RESULT_CODE_TYPE.NETWORK_ERROR;
        }

        /// <summary>
        /// The level of the logged-in user; None when logged out.
        /// </summary>
        public UserLevelType GetUserLevel()
        {
            return userLevel;
        }

        /// <summary>
        /// The level of the given user: logs in with it unless it is the logged-in user; None when
        /// the device refuses the login.
        /// </summary>
        public UserLevelType GetCurrentUserAccess(string userName, string userPassword)
        {
            if (userLevel == UserLevelType.None || userName != this.userName)
            {
                try
                {
                    login(userName, userPassword, true);
                }
                catch (SoapClientException)
                {
                    return UserLevelType.None;
                }
            }
            return userLevel;
        }
        #endregion

        private void SetServices(string serviceRoot)
        {
            boxService.Url = serviceRoot + DocumentBoxInformationService.PATH;
            authService.Url = serviceRoot + AuthenticationAuthorizationService.PATH;
        }

        private static string Host(string ipAddress)
        {
            return ipAddress.Contains(":") ? "[" + ipAddress + "]" : ipAddress;
        }
    }
}
