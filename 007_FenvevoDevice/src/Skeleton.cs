// Placeholder declarations (to be replaced by the real code of this area).
#pragma warning disable CS0067, CS0108, CS0114, CS0169, CS0649
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

namespace Fenvevo.Device.Applications.DeviceInfo
{
    public class DeviceInfo
    {
        public static DeviceInfo Instance { get { throw null; } }
        public string GetDevicePropertyByDeviceId(string deviceId, string propertyName) { throw null; }
    }
}
namespace Fenvevo.Device.Data.DeviceInfoData
{
    public static class DeviceInfoMemoryDB
    {
        public static string GetCorrectModelName(string deviceId) { throw null; }
    }
}

namespace Fenvevo.Device.Services.DeviceConnection
{
    public class DeviceConnection
    {
        public static DeviceConnection Instance { get { throw null; } }
        public Fenvevo.Device.Services.DeviceConnection.ValueObjects.ConnectionInfo GetPrimaryConnection(string deviceId) { throw null; }
        public string HostName2IpAddress(string address) { throw null; }
        public string GetDeviceIDByIP(string address) { throw null; }
    }
}

namespace Fenvevo.Device.Services.DeviceConnection.ValueObjects
{
    public class ConnectionInfo
    {
        public string ModelName { get { throw null; } }
        public string IpAddress { get { throw null; } }
        public string HostName { get { throw null; } }
        public ConnectionLoginInfo Login { get { throw null; } }
        public Fenvevo.Core.Adaptors.AdaptorParams GetAdaptorParams() { throw null; }
        public Fenvevo.Core.Adaptors.Snmp.SnmpParams getSnmpParams() { throw null; }
        public Fenvevo.Core.Adaptors.Soap.SoapParams getSoapParams() { throw null; }
    }

    public class ConnectionLoginInfo
    {
        public enum AuthenticateModeValues { AM_LOCAL_DEVICE_AUTHENTICATION_MODE, LOCALAUTH }
        public string UserAccessLogin { get { throw null; } }
        public string UserAccessPassword { get { throw null; } }
        public AuthenticateModeValues AuthenticateMode { get { throw null; } }
    }
}

namespace Fenvevo.Device.Services.DeviceSettings
{
    public class PropertyEntity
    {
        public enum PropertyAccess { READ_ONLY }
        public PropertyAccess Access { get { throw null; } }
    }

    public class ListPropertyEntity : PropertyEntity
    {
        public ListPropertyEntity(int id) { throw null; }
        public int ValuesPropertyId { get; set; }
        public int PropertyAccessID { get; set; }
        public List<string> Values { get { throw null; } }
    }

    public class FlowController
    {
        public FlowController(string deviceId) { throw null; }
        public void LoadSingleProperty(ListPropertyEntity property) { throw null; }
    }

    public enum DeviceGeneration { }   // kind not determined: only returned by PropertyControllerBase.GetDeviceGeneration and UIController.GetDeviceGeneration()

    public class PropertyControllerBase
    {
        public static DeviceGeneration GetDeviceGeneration(string modelName) { throw null; }
    }

    public class ModelHandler
    {
        public static ModelHandler getModelHandler() { throw null; }   // result discarded: return type not determined
    }
}

namespace Fenvevo.Device.Controllers.DeviceController
{
    public interface IDeviceController
    {
        object GetProperty(int propertyId);   // result used with `as RequestResult`
    }

    public class RequestResult
    {
        public string StringValue { get { throw null; } }
    }

    public class DeviceController
    {
        public const string KX_GEN_WC2 = "WC2";   // must be const (case label); value inferred from UIController.cs switch on the same method's result
        public const string KX_GEN_WC3 = "WC3";
        public static IDeviceController GetController(string modelName, Fenvevo.Core.Adaptors.AdaptorParams adaptorParams) { throw null; }
        public static string GetDeviceGeneration(string modelName) { throw null; }
    }
}


namespace Fenvevo.Device.Controllers.LoginController
{
    public class LoginResult
    {
        public enum LoginResultCodeType { OK }
        public LoginResultCodeType ResultCode { get { throw null; } }
        public Fenvevo.Core.Services.Soap.AuthenticationAuthorization.USERTOKEN_ENTRY UserToken { get { throw null; } }
    }

    public interface ILoginController
    {
        LoginResult Login(bool arg);
        void Logout(Fenvevo.Core.Services.Soap.AuthenticationAuthorization.USERTOKEN_ENTRY userToken);
    }

    public class LoginController
    {
        public static ILoginController GetLoginController(Fenvevo.Core.Adaptors.AdaptorParams adaptorParams, string modelName, string arg) { throw null; }
    }
}

namespace Fenvevo.Device.Controllers.DocumentBoxController
{
    using DBI = Fenvevo.Core.Services.Soap.DeviceSettingManagement.DocumentBoxInformation;

    public enum RESULT_CODE_TYPE { OK, SUCCESSED, SUCCEED, NETWORK_ERROR, COMMUNICATIONERROR }

    public enum UserLevelType { None, User, GENERAL, GeneralUser, ADMINISTRATOR, Administrator, Administrator_ADMIN_AUTH, AUTHORIZED }

    public enum BoxKind { Local, FAX, FaxRx, FAX_RECEIVE, FAX_TRANSMIT }

    public enum BoxKindWithAll { Local }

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

    public class DocumentBoxController
    {
        public static IDocumentBoxController GetController(string modelName, Fenvevo.Core.Adaptors.AdaptorParams adaptorParams, bool arg) { throw null; }
        public static bool CheckSupportedModel(string modelName) { throw null; }
    }

    public class DocumentBoxControllerWC2
    {
        public DocumentBoxControllerWC2() { throw null; }
        public object getBoxList(string userName, string userPassword, BoxKindWithAll boxKind) { throw null; }   // result cast to BoxListValue
        public Fenvevo.Device.Controllers.DocumentBoxController.ValueObjects.DocumentListValue getDocList(string userName, string userPassword, BoxKind boxKind, string boxNumber, string boxPassword) { throw null; }
    }

    public class DocumentBoxControllerWC3
    {
        public DocumentBoxControllerWC3() { throw null; }
        public Fenvevo.Core.Services.Soap.AuthenticationAuthorization.USERTOKEN_ENTRY UserToken { get; set; }
        public void setTempPath(string tempPath) { throw null; }
        public void SetServer(string url) { throw null; }
        public DBI.create_box_enumerationResponse create_box_enumeration(DBI.create_box_enumerationRequest request) { throw null; }
        public DBI.get_box_informationResponse get_box_information(DBI.get_box_informationRequest request) { throw null; }
        public void destroy_box_enumeration(DBI.destroy_box_enumerationRequest request) { throw null; }
        public DBI.create_document_enumerationResponse create_document_enumeration(DBI.create_document_enumerationRequest request) { throw null; }
        public DBI.get_document_informationResponse get_document_information(DBI.get_document_informationRequest request) { throw null; }
        public void destroy_document_enumeration(DBI.destroy_document_enumerationRequest request) { throw null; }
        public DBI.create_confirmationbox_document_enumerationResponse create_confirmationbox_document_enumeration(DBI.create_confirmationbox_document_enumerationRequest request) { throw null; }
        public DBI.get_confirmationbox_document_informationResponse get_confirmationbox_document_information(DBI.get_confirmationbox_document_informationRequest request) { throw null; }
        public void destroy_confirmationbox_document_enumeration(DBI.destroy_confirmationbox_document_enumerationRequest request) { throw null; }
    }
}

namespace Fenvevo.Device.Controllers.DocumentBoxController.ValueObjects
{
    using DBI = Fenvevo.Core.Services.Soap.DeviceSettingManagement.DocumentBoxInformation;

    public enum BoxSecurity { PUBLIC }

    public enum PasswordRequired { REQUIRED }

    public class BoxValue
    {
        public string BoxName { get { throw null; } }
        public int BoxNumber { get { throw null; } }   // only .ToString(): type not determined
        public string BoxOwner { get { throw null; } }
        public BoxSecurity BoxPermission { get { throw null; } }
        public PasswordRequired BoxPasswordRequired { get { throw null; } }
    }

    public class BoxListValue
    {
        public BoxListValue(DBI.get_box_informationResponse response) { throw null; }
        public List<BoxValue> Boxes { get { throw null; } }
    }

    public class DocumentValue
    {
        public string DocumentName { get { throw null; } }
        public string DocumentCreated { get; set; }
        public object DocumentSize { get { throw null; } }   // only string-concatenated: type not determined
    }

    public class DocumentListValue
    {
        public DocumentListValue() { throw null; }
        public DocumentListValue(DBI.get_document_informationResponse response) { throw null; }
        public DocumentListValue(DBI.get_confirmationbox_document_informationResponse response) { throw null; }
        public List<DocumentValue> Documents { get { throw null; } }
    }

    public class UserValue
    {
        public UserValue(string userLogin, string userPassword) { throw null; }
        public string UserLogin { get { throw null; } }
        public string UserPassword { get { throw null; } }
    }
}
