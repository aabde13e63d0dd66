/*
 * Polls one fax-capable device for new activity and keeps the newest item seen per device in XML
 * files under the user's application data folder. The isThereANew* methods return true when that
 * newest item differs from the stored one or, for the fax box, is dated later. Activity comes from
 * three sources. The job log is read over SNMP or over a SOAP log service, and the fax receive box
 * and the confirmation box are read over SOAP with a flow that differs for the WC2 and WC3 device
 * generations. Each poll fetches a list, picks one entry, builds a key from it, then
 * createXMLFile, updateExistingXML and their check helpers compare that key or date with the file
 * and rewrite it. Device identity, connection parameters, login controllers and the SNMP target
 * live in fields: a constructor fills them, the document list methods refresh them, and
 * InitOperator must set the SNMP target before any SNMP send.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using ICSharpCode.Core;
using log4net;
using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Adaptors.Interfaces;
using Fenvevo.Core.Adaptors.Snmp;
using Fenvevo.Core.Adaptors.Soap;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.Soap.AuthenticationAuthorization;
using Fenvevo.Core.Services.Soap.LogManagement.LogInformation;
using Fenvevo.Device.Controllers.DeviceController;
using Fenvevo.Device.Controllers.DocumentBoxController;
using Fenvevo.Device.Controllers.DocumentBoxController.ValueObjects;
using Fenvevo.Device.Applications.DeviceInfo;
using Fenvevo.Device.Controllers.LoginController;
using Fenvevo.Device.Data.DeviceInfoData;
using Fenvevo.Device.Services.DeviceSettings;
using Fenvevo.Device.Services.DeviceConnection.ValueObjects;
using DeviceController = Fenvevo.Device.Controllers.DeviceController;
using DeviceConnection = Fenvevo.Device.Services.DeviceConnection;
using LogInformation = Fenvevo.Core.Services.Soap.LogManagement.LogInformation;
using DocumentBoxInformation = Fenvevo.Core.Services.Soap.DeviceSettingManagement.DocumentBoxInformation;
using RESULT_CODE_TYPE = Fenvevo.Device.Controllers.DocumentBoxController.RESULT_CODE_TYPE;
using USERTOKEN_ENTRY = Fenvevo.Core.Services.Soap.AuthenticationAuthorization.USERTOKEN_ENTRY;

namespace Fenvevo.Device.Controller.DeviceFaxNotificationsController
{
    /// <summary>
    /// Each instance serves one device: dev_id, ipAddress and the model names come from the device
    /// ID given to a constructor. The notification files it writes hold entries for many devices,
    /// told apart by their device ID element.
    /// </summary>
    public class NotificationsController
    {
        /// <summary>
        /// One static logger shared by all instances; the poll methods write their errors here
        /// together with the model name and the device address.
        /// </summary>
        private static ILog Log = LogManager.GetLogger("remotefax.log");

        public enum DocumentType
        {
            DATA_FROM_OTHER,
            DATA_FROM_HOST,
            COMBINED_DOCUMENT,
        }
        public enum DocBoxOperations
        {
            Start,
            End,
            AddBox,
            UpdateBox,
            RemoveBox,
            GetBoxDetail,
            UpdateDoc,
            RemoveDoc,
            GetDocDetail,
            MoveDoc,
            GetDocThumbnail,
            GetDocPreview,
            DownloadDoc,
            Refresh
        }

        /// <summary>
        /// Login controller for the SOAP services. The single-argument constructor creates it, and
        /// getFAXBOXDocList and getFAXRXDocList replace it with one built from the current
        /// connection. Login, Logout, login and logout all go through it.
        /// </summary>
        private ILoginController loginController;

        #region protected properties
        /// <summary>
        /// Job log SOAP client created by StartKMWSDLService. Login puts the session token on it,
        /// getPrintLogsWSDL uses that token, and Logout clears it.
        /// </summary>
        protected LogInformationService service = null;
        protected SoapParams soapParams = null;
        protected AdaptorParams adaptorParams = null;
        /// <summary>
        /// Set only by the two-argument constructor; assignValuesFromObjectProperties loads the
        /// sub-address property through it.
        /// </summary>
        private FlowController flowController;
        /// <summary>
        /// SNMP target used by SendGetIntMessage, both SendGetMessage overloads and SendSetMessage,
        /// each of which casts it to SnmpTarget. InitOperator sets it, so it has to run before any
        /// of them, and SendSetMessage changes its timeout for the length of one set.
        /// </summary>
        protected Target target;
        /// <summary>
        /// SNMP settings of the device's primary connection, set by both constructors.
        /// </summary>
        private SnmpParams snmpParams_;
        /// <summary>
        /// Hashtable form of the SNMP settings that isThereANewPrintLogSNMP, isThereANewFaxBox and
        /// isThereANewFaxRXBox pass to InitOperator. Being readonly, only a constructor assigns it,
        /// so a constructor that throws before that step leaves it null.
        /// </summary>
        private readonly Hashtable _parameters;
        #endregion

        /// <summary>
        /// Folder holding the settings file and the three notification files. File names are
        /// appended to it directly, and it ends with a backslash because Path.Combine keeps the
        /// trailing one.
        /// </summary>
        public string path;

        /// <summary>
        /// Time of the stored fax box entry as it was before the last update. updateExistingXML
        /// loads it from the file, and saveLatestFAXBOXDocstoXML compares the newest document
        /// against it. While it is still MinValue, the fax box poll reports nothing new.
        /// </summary>
        public DateTime prevFAXBoxDate = DateTime.MinValue;

        private bool isSupportKmWsdl = false;

        public string appDataPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        /// <summary>
        /// Settings file. readFromXML expects exactly one device element whose deviceID matches
        /// dev_id, and reads child elements such as FAXboxNumber, FAXboxName and FAXboxPassword
        /// from it by their element names.
        /// </summary>
        public string filename = "NotificationSettings.xml";
        public String allDevicesnode = "allDevices";
        public String devicenode = "device";
        public String deviceIDnode = "deviceID";

        /// <summary>
        /// Job log notification file: root AllFaxPrintLogs, with an entry holding a device ID, the
        /// key of the recorded fax job and its time. updateModifyExisting selects that entry by
        /// device ID alone and fails on duplicates, so the file keeps one entry per device.
        /// </summary>
        public string PrintLogfilename = "PrintLogsNotifications.xml";
        public String allPrintLogsnode = "AllFaxPrintLogs";
        public String printLogEntrynode = "printLogFaxEntry";
        public String printLogDeviceIDnode = "printLogDeviceID";
        public String printLogKeynode = "printLogFaxKey";
        public String printLogTimenode = "printLogFaxEntryTime";

        /// <summary>
        /// Fax box notification file. Unlike the other two, its entries also carry the box name, so
        /// entries are matched by device ID and box name together.
        /// </summary>
        public string FaxBoxfilename = "FaxBoxNotifications.xml";
        public String allFaxBoxnode = "AllFaxBoxLogs";
        public String faxBoxEntrynode = "faxBoxFaxEntry";
        public String faxBoxDeviceIDnode = "faxBoxDeviceID";
        public String faxBoxKeynode = "faxBoxFaxKey";
        public String faxBoxTimenode = "faxBoxFaxEntryTime";

        /// <summary>
        /// Confirmation box notification file, written by saveLatestFAXRXDocstoXML with the same
        /// layout as the job log file.
        /// </summary>
        public string FaxRXfilename = "FaxRXNotifications.xml";
        public String allFaxRxLogsnode = "AllFaxRXLogs";
        public String FaxRxEntrynode = "FAXRXEntry";
        public String FaxRxDeviceIDnode = "FAXRXDeviceID";
        public String FaxRxKeynode = "FAXRXFaxKey";
        public String FaxRxTimenode = "FAXRXEntryTime";

        /// <summary>
        /// Names of the child elements in the settings file's device entry; the box name element is
        /// also written into fax box notification entries.
        /// </summary>
        public String FAXboxNumbernode = "FAXboxNumber";
        public String FAXboxNamenode = "FAXboxName";
        public String FAXboxPasswordnode = "FAXboxPassword";

        public string ipAddress = "";
        public string hostname = "";

        public string operation = "";

        public string realModelName = "";
        public string displayModelName = "";

        /// <summary>
        /// Generation of the device model, set by the single-argument constructor. The document
        /// list methods and login/logout work out a generation of their own from modelName instead.
        /// </summary>
        public string devgen = "";
        public string dev_id = "";

        // constructor for Remote FAX
        public NotificationsController(String deviceID)
        {
            // All setup runs in one try. If any step throws, the error is only logged, and the
            // object keeps the fields assigned before that step, with the rest left at their
            // defaults.
            try
            {
                Log.Info("Starting NotificationsController for " + deviceID);
                path = System.IO.Path.Combine(appDataPath, @"Jalrovik\Remote FAX\Workspace\Notifications\");
                displayModelName = DeviceInfo.Instance.GetDevicePropertyByDeviceId(deviceID, "MODEL_NAME");
                realModelName = DeviceInfoMemoryDB.GetCorrectModelName(deviceID);

                // The primary connection supplies the address, host name, SOAP and SNMP parameters
                // and the login details used for the rest of the setup.
                ConnectionInfo connectionInfo_ = DeviceConnection.DeviceConnection.Instance.GetPrimaryConnection(deviceID);

                AdaptorParams adaptorParams_ = new AdaptorParams(connectionInfo_.IpAddress);
                adaptorParams_ = connectionInfo_.GetAdaptorParams();

                soapParams = adaptorParams_.AdaptorSoapParams;
                ipAddress = connectionInfo_.IpAddress;
                hostname = connectionInfo_.HostName;

                loginController = LoginController.GetLoginController(adaptorParams_, realModelName, String.Empty);
                ModelHandler.getModelHandler();

                _parameters = adaptorParams_.AdaptorSnmpParams.ToHashtable();

                snmpParams_ = adaptorParams_.AdaptorSnmpParams;

                DeviceController.DeviceController.GetController(realModelName, connectionInfo_.GetAdaptorParams());
                devgen = DeviceController.DeviceController.GetDeviceGeneration(realModelName);

                isSupportKmWsdl = adaptorParams_.AdaptorSoapParams.CheckSystemVersion(SoapParams.FeatureList.KmWsdlSystemVersion);

                // dev_id is assigned last here, so a failure in any earlier step leaves it null,
                // and lookups in the XML files then match no device.
                dev_id = deviceID;
            }
            catch
            {
                Log.Error("Exception on NotificationsController constructor when initializing device " + realModelName + "--->" + ipAddress);
            }
        }

        // constructor for Remote FAX Document Box using Operation table
        public NotificationsController(String deviceID, String operation)
        {
            // Variant for document box use. It sets the device fields and SNMP parameters and
            // reads the sub-address setting, but not soapParams or loginController. The WSDL job
            // log poll needs those two, and getFAXBOXDocList and getFAXRXDocList set both.
            try
            {
                Log.Info("Starting NotificationsController for Document Box for " + deviceID);
                path = System.IO.Path.Combine(appDataPath, @"Jalrovik\Remote FAX\Workspace\Notifications\");

                displayModelName = DeviceInfo.Instance.GetDevicePropertyByDeviceId(deviceID, "MODEL_NAME");
                realModelName = DeviceInfoMemoryDB.GetCorrectModelName(deviceID);

                ConnectionInfo connectionInfo_ = DeviceConnection.DeviceConnection.Instance.GetPrimaryConnection(deviceID);

                ipAddress = connectionInfo_.IpAddress;
                hostname = connectionInfo_.HostName;

                // Assigned before the adaptor and flow setup, so here dev_id keeps its value even
                // when a later step throws.
                dev_id = deviceID;

                AdaptorParams adaptorParams_ = new AdaptorParams(ipAddress);
                adaptorParams_ = connectionInfo_.GetAdaptorParams();
                _parameters = adaptorParams_.AdaptorSnmpParams.ToHashtable();

                snmpParams_ = adaptorParams_.AdaptorSnmpParams;

                // Has to exist before assignValuesFromObjectProperties, which reads through it on
                // the next step.
                flowController = new FlowController(deviceID);

                assignValuesFromObjectProperties();

            }
            catch
            {
                Log.Error("Exception on NotificationsController for Document Box constructor when initializing device " + realModelName + "--->" + deviceID);
            }
        }

        #region "new connect and logon code"
        /// <summary>
        /// SNMP object identifiers of the device's job log table. KM_PRINT_JOB_LOG_COUNT is read as
        /// one value. KM_LOCK and the column identifiers get "." and an index appended, and the
        /// columns use the 1-based row number.
        /// </summary>
        protected const string KM_PRINT_JOB_LOG = "kmPrintJobLog";
        protected const string KM_PRINT_JOB_LOG_ID = "1.3.6.1.4.1.1347.47.6.1.1.2";
        protected const string KM_PRINT_JOB_LOG_FILE_NAME = "1.3.6.1.4.1.1347.47.6.1.1.4";
        protected const string KM_PRINT_JOB_LOG_TYPE = "1.3.6.1.4.1.1347.47.6.1.1.3";
        protected const string KM_PRINT_JOB_LOG_START_TIME = "1.3.6.1.4.1.1347.47.6.1.1.6";
        protected const string KM_LOCK = "1.3.6.1.4.1.1347.47.1.2.1.4";
        protected const string KM_PRINT_JOB_LOG_COUNT = "1.3.6.1.4.1.1347.47.1.1.1.6.1";

        /// <summary>
        /// Login asks the login controller for a token only while this is true.
        /// </summary>
        private bool SupportsDisplayJobLog = true;

        /// <summary>
        /// Document box controller used on WC3. The document list methods create it, LoginDocBox
        /// points it at the device and logs in, and their finally blocks log it out. It stays set
        /// between calls.
        /// </summary>
        private IDocumentBoxController docBoxController = null;

        /// <summary>
        /// Set by the document list methods. login and logout work out the generation from it, so
        /// they depend on one of those methods having run.
        /// </summary>
        private string modelName;
        private string userLoginName;
        private string userPassword_;
        private UserLevelType userLevel;
        private bool isCorrectKmWsdlVersion = false;

        /// <summary>
        /// Token of the last WC3 login. login replaces it and hands it to _docBoxControllerWC3_,
        /// and logout ends the session it stands for.
        /// </summary>
        private USERTOKEN_ENTRY _userToken = null;
        public DocumentBoxControllerWC3 _docBoxControllerWC3_;
        public DocumentBoxControllerWC2 _docBoxControllerWC2_;

        private string tempPath;

        /// <summary>
        /// Result of assignValuesFromObjectProperties; only the two-argument constructor sets it.
        /// </summary>
        public bool isSubAddressEnable;
        private bool isSSL;

        /// <summary>
        /// Property identifiers; SUBADDRESS_VALUE is the one assignValuesFromObjectProperties
        /// loads.
        /// </summary>
        public const int FLAG_PARAM = 2097152;
        private const int SUBADDRESS_VALUE = 2104343;
        private const int FAXBOXDOCSIZEENABLE = 2104358;

        /// <summary>
        /// Display flags written into the workspace's DocumentBox property group by
        /// SaveChangedSettings and WriteDocumentBoxProperties.
        /// </summary>
        private bool isDisplayAsThumbnail;
        private bool isDisplayAsPreviewPane;

        /// <summary>
        /// Get Print Job history using SNMP
        /// </summary>
        /// <returns>IEnumerable PRINT_JOB_LOG_ENTRY list</returns>
        public List<PRINT_JOB_LOG_ENTRY> getPrintLogSNMP()
        {
            // The reads and writes below go through the Send* helpers and the target field, so
            // InitOperator must have run; isThereANewPrintLogSNMP calls it first.
            SnmpTarget target = new SnmpTarget(snmpParams_.ToHashtable());

            SnmpAdaptor _adaptor = new SnmpAdaptor();

            UTF8Encoding encoder = new UTF8Encoding();
            Byte[] releaseValue = encoder.GetBytes("FFFFFFFFFFFFFFF");
            Byte[] lockValue = encoder.GetBytes("lock");

            // The count is read before the try. A timeout here reaches the caller as an exception.
            // An error status gives -1, so the loop then runs zero times and the list comes back
            // empty.
            int logCount = SendGetIntMessage(KM_PRINT_JOB_LOG_COUNT);
            List<PRINT_JOB_LOG_ENTRY> result = new List<PRINT_JOB_LOG_ENTRY>();

            try
            {
                // Reads the lock object at index 1 and then writes the bytes in lockValue to it
                // before the table is walked. The bytes in releaseValue are written after the walk.
                // The set uses a timeout of at least 30 seconds.
                SendGetMessage(KM_LOCK, 1);
                SendSetMessage(KM_LOCK, lockValue, 1, 30000);

                // Rows are numbered from 1 up to the count. A row whose ID reads as 0 or less,
                // including -1 from a failed read, is skipped.
                for (int i = 1; i <= logCount; i++)
                {

                    int jobId = SendGetIntMessage(KM_PRINT_JOB_LOG_ID + "." + (i).ToString()); //log's id
                    Log.InfoFormat("SNMP FAX log = {0}", jobId);

                    if (jobId > 0)
                    {

                        int jobType = SendGetIntMessage(KM_PRINT_JOB_LOG_TYPE + "." + (i).ToString());
                        Log.InfoFormat("SNMP FAX log = {0}", jobType);

                        // Only job types 4, 11, 19 and 20 reach the code below; any other type
                        // matches no case, and the row is left out.
                        switch (jobType)
                        {
                            //FAX_TRANSMIT:
                            case 4:
                            case 11:

                                //FAX_RECEIVE:
                            case 19:
                            case 20:
                                //Regular fax types

                                string jobName = SendGetMessage(KM_PRINT_JOB_LOG_FILE_NAME + "." + (i).ToString());
                                Log.InfoFormat("SNMP FAX log = {0}", jobName);

                                // The start time object is read twice, once as text and once as a
                                // number. The text is used when it is not empty, and the number,
                                // taken as seconds, only otherwise.
                                string startDate = SendGetMessage(KM_PRINT_JOB_LOG_START_TIME + "." + (i).ToString());
                                Log.InfoFormat("SNMP FAX log = {0}", startDate);

                                int startTime = SendGetIntMessage(KM_PRINT_JOB_LOG_START_TIME + "." + (i).ToString());
                                Log.InfoFormat("SNMP FAX log = {0}", startTime);

                                PRINT_JOB_LOG_ENTRY entry = new PRINT_JOB_LOG_ENTRY();
                                JOB_LOG_COMMON_ENTRY common = new JOB_LOG_COMMON_ENTRY();

                                common.job_number = Convert.ToUInt32(jobId.ToString(), 16);
                                common.job_reference_id = jobId.ToString();
                                common.job_name = jobName;

                                //Job kind
                                if (jobType == 4)
                                {
                                    common.job_kind = JOB_KIND_TYPE.STORED_FAX_SEND;
                                }
                                if (jobType == 11)
                                {
                                    common.job_kind = JOB_KIND_TYPE.STORED_FAX_RECEIVE;
                                }
                                if (jobType == 19)
                                {
                                    common.job_kind = JOB_KIND_TYPE.STORED_FAX_RECEIVE; // = Store online
                                }
                                if (jobType == 20)
                                {
                                    common.job_kind = JOB_KIND_TYPE.STORED_FAX_CONFIRMATION;
                                }

                                //Start Time
                                if ((startDate == null) || (String.IsNullOrEmpty(startDate)))
                                {
                                    //format as DateEntry
                                    if (startTime > 0)
                                    {
                                        // The device reports the start time as seconds since 1970
                                        // UTC. Adding the current UTC offset moves it to local time.
                                        // For example 3600 seconds becomes 01:00 UTC, and at UTC+2
                                        // that shows as 03:00.
                                        var d1 = new DateTime(1970, 1, 1, 0, 0, 0);
                                        d1 = d1.AddSeconds(startTime);
                                        d1 = d1.Add(TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow));
                                        common.start_time = ConvertStringtoDateEntry(d1.ToString());
                                    }
                                }
                                else
                                {
                                    // Text times are parsed with the current culture and
                                    // reformatted with the short "g" pattern before becoming a
                                    // DATE_TIME_ENTRY, so the seconds are dropped. For example,
                                    // 10:15:42 is stored as 10:15:00.
                                    startDate = string.Format("{0:g}", DateTime.Parse(startDate));
                                    common.start_time = ConvertStringtoDateEntry(startDate);
                                }

                                entry.common = common;

                                result.Add(entry);
                                break;
                        }
                    }
                }

                SendSetMessage(KM_LOCK, releaseValue, 1, 30000);

            }
            catch (Exception ex)
            {
                Log.Error("Exception on getPrintLogSNMP() for device " + realModelName + "--->" + ipAddress + "----->" + ex.ToString());
                // Any error during the walk gives null, which saveLatestFAXSNMPPrintLogtoXML
                // treats as nothing new.
                return null;
            }

            return result;
        }

        private bool saveLatestFAXSNMPPrintLogtoXML(List<PRINT_JOB_LOG_ENTRY> jobEntries)
        {
            PRINT_JOB_LOG_ENTRY first = null;

            // A null or empty list means nothing new and touches no file.
            if ((jobEntries == null) || (jobEntries.Count == 0))
            {
                return false;
            }

            // Unlike the SOAP path, the entry recorded is the first one in device table order,
            // with no comparison of dates. Its key joins reference ID, job number and job name
            // with underscores.
            first = jobEntries.First();

            bool isupdated = false;
            try
            {
                if (first != null)
                {

                    String key = first.common.job_reference_id + "_" + first.common.job_number + "_" + first.common.job_name;
                    // GetDateSNMP is used here because ConvertStringtoDateEntry stored the
                    // calendar year and month, so there are no 1900 or month offsets to undo.
                    var dateStamp = GetDateSNMP(first.common.start_time);

                    // Box name from this device's settings entry. readFromXML throws if the
                    // settings file or the entry is missing, and the catch below turns that into
                    // false.
                    String prevFaxBoxname = readFromXML()[FAXboxNamenode];

                    // The first poll only creates the file and reports false, so the first entry
                    // seen is not reported as new.
                    if (System.IO.File.Exists(path + PrintLogfilename) == false)
                    {
                        createXMLFile(key, allPrintLogsnode, printLogEntrynode, printLogKeynode, PrintLogfilename, dateStamp, printLogTimenode, printLogDeviceIDnode, dev_id, prevFaxBoxname);
                        isupdated = false;
                    }
                    else
                    {

                        // True when the device already had an entry and no entry in the file has
                        // this key; that entry is then rewritten with it.
                        isupdated = updateExistingXML(key, allPrintLogsnode, printLogEntrynode, printLogKeynode, PrintLogfilename, dateStamp, printLogTimenode, printLogDeviceIDnode, dev_id, prevFaxBoxname, "");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception on saveLatestFAXPrintLogtoXML(IEnumerable<PRINT_JOB_LOG_ENTRY> jobEntries) for device " + realModelName + "--->" + ipAddress + "----->" + ex.ToString());
                return false;
            }

            return isupdated;
        }

        #endregion

        /// <summary>
        /// Looks up a localized resource string. When the lookup throws, the key itself is
        /// returned, so callers still get some text.
        /// </summary>
        protected static string GetLocalized(string orig)
        {
            try
            {
                return ResourceService.GetString(orig);
            }
            catch (Exception)
            {
                Log.ErrorFormat("EXCEPTION: KmwsTypedOperator.GetLocalized(): Exception caught with orig = '{0}'", orig);
                return orig;
            }
        }

        /// <summary>
        /// Lists the documents of one fax box. It first reads the SNMP lock object, then rebuilds
        /// the connection state and lists the box in the way the device generation needs. The WC3
        /// sessions it opens are closed in finally, and errors are logged and rethrown to the
        /// caller.
        /// </summary>
        public DocumentListValue getFAXBOXDocList(BoxKind boxKind, string boxNumber, string boxPassword)
        {
            DocumentListValue faxBOXList = null;

            // The device property SUPPORT_USER_LIST must be exactly "Yes" for any SOAP work.
            // Otherwise the method returns null after only the SNMP read and the logouts in
            // finally.
            String strisSupportedUserList = DeviceInfo.Instance.GetDevicePropertyByDeviceId(dev_id, "SUPPORT_USER_LIST");

            SnmpTarget target = new SnmpTarget(snmpParams_.ToHashtable());

            SnmpAdaptor _adaptor = new SnmpAdaptor();

            UTF8Encoding encoder = new UTF8Encoding();
            Byte[] releaseValue = encoder.GetBytes("FFFFFFFFFFFFFFF");
            Byte[] lockValue = encoder.GetBytes("lock");

            try
            {
                // The lock object is only read here, not set. A timeout throws, and the error is
                // logged and rethrown, so a device that does not answer SNMP fails before any SOAP
                // login.
                String status = SendGetMessage(KM_LOCK, 1);

                Log.Info("Was able to get SNMP status, so device " + dev_id + " should be safe for FAX box WSDL login. Status is: " + status);

                if ((strisSupportedUserList != null) && (strisSupportedUserList == "Yes"))
                {
                    // Connection, model name, SOAP parameters, login controller, address and
                    // credentials are read again on every call, so changes to the device
                    // connection since construction are picked up.
                    ConnectionInfo connectionInfo_ = DeviceConnection.DeviceConnection.Instance.GetPrimaryConnection(dev_id);
                    modelName = DeviceInfoMemoryDB.GetCorrectModelName(dev_id);
                    string devgen = DeviceController.DeviceController.GetDeviceGeneration(modelName);

                    SnmpParams sp = connectionInfo_.getSnmpParams();

                    AdaptorParams adaptorParams_ = new AdaptorParams(connectionInfo_.IpAddress);
                    adaptorParams_ = connectionInfo_.GetAdaptorParams();

                    soapParams = adaptorParams_.AdaptorSoapParams;

                    loginController = LoginController.GetLoginController(adaptorParams_, modelName, String.Empty);

                    ipAddress = connectionInfo_.IpAddress;

                    UserValue userValue = new UserValue(connectionInfo_.Login.UserAccessLogin, connectionInfo_.Login.UserAccessPassword);

                    isCorrectKmWsdlVersion = (connectionInfo_).GetAdaptorParams().AdaptorSoapParams.CheckSystemVersion(SoapParams.FeatureList.DocumentBox);
                    // WC2 and WC3 use different service addresses; getBoxServiceUrl chooses
                    // between them.
                    String sWsdlUrl = getBoxServiceUrl(ipAddress, devgen);

                    userLoginName = connectionInfo_.Login.UserAccessLogin;
                    userPassword_ = connectionInfo_.Login.UserAccessPassword;

                    // WC2 lists the box through its own controller with the stored credentials,
                    // WC3 uses the enumeration steps below, and any other generation gives null.
                    switch (devgen)
                    {
                        case DeviceController.DeviceController.KX_GEN_WC2:
                            // The WC2 controller works with the device of the login controller
                            // made above.
                            _docBoxControllerWC2_ = new DocumentBoxControllerWC2();
                            faxBOXList = _docBoxControllerWC2_.getDocList(userLoginName, userPassword_, boxKind, boxNumber, boxPassword);
                            break;
                        case DeviceController.DeviceController.KX_GEN_WC3:

                            // On WC3, only the fax receive box kind is listed; any other kind
                            // gives null.
                            if (boxKind == BoxKind.FAX_RECEIVE)
                            {
                                // docBoxController has to exist before LoginDocBox, which points
                                // it at the device and logs in. The WC3 controller gets its token,
                                // temp folder and server address first.
                                docBoxController = Controllers.DocumentBoxController.DocumentBoxController.GetController(modelName, connectionInfo_.GetAdaptorParams(), false);
                                _docBoxControllerWC3_ = new DocumentBoxControllerWC3();

                                _userToken = loginController.Login(false).UserToken;

                                _docBoxControllerWC3_.UserToken = _userToken;
                                _docBoxControllerWC3_.setTempPath(tempPath + @"\");
                                _docBoxControllerWC3_.SetServer(sWsdlUrl);
                                LoginDocBox(userValue.UserLogin, userValue.UserPassword, connectionInfo_.Login.AuthenticateMode);

                                DocumentBoxInformation.create_document_enumerationRequest request;
                                DocumentBoxInformation.create_document_enumerationResponse response;

                                request = new DocumentBoxInformation.create_document_enumerationRequest();
                                request.identification_information = new DocumentBoxInformation.BOX_IDENTIFICATION_INFORMATION_ENTRY();
                                // int.Parse throws FormatException for a box number that is not
                                // numeric; the catch below logs it and rethrows it.
                                request.identification_information.number = int.Parse(boxNumber);

                                if (boxKind == BoxKind.FAX_RECEIVE)
                                {
                                    request.identification_information.type = DocumentBoxInformation.BOX_TYPE.FAX_RECEIVE;
                                }

                                request.identification_information.password = boxPassword;
                                request.range = 0;

                                // Each pass ends the previous WC3 session and logs in again,
                                // because GetUserLevel returns Administrator, before asking for
                                // the enumeration. On NOT_READY it waits 5 seconds and repeats
                                // with no limit. For example, two NOT_READY replies followed by OK
                                // mean three logins and about 10 seconds of waiting.
                                do
                                {
                                    logout();

                                    UserLevelType userLevelType = GetUserLevel();

                                    if ((userLevelType == UserLevelType.Administrator) ||
                                        (userLevelType == UserLevelType.Administrator_ADMIN_AUTH))
                                    {
                                        login(connectionInfo_.Login.UserAccessLogin, connectionInfo_.Login.UserAccessPassword, true);
                                    }

                                    response = _docBoxControllerWC3_.create_document_enumeration(request);

                                    if (response.result == DocumentBoxInformation.RESULT_CODE_TYPE.NOT_READY)
                                    {
                                        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(5));
                                    }

                                } while (response.result == DocumentBoxInformation.RESULT_CODE_TYPE.NOT_READY);

                                // FAILED becomes a SoapClientException built from a fixed error
                                // document, which the catch below logs and rethrows. Any other
                                // result goes on to read the list.
                                if (response.result == DocumentBoxInformation.RESULT_CODE_TYPE.FAILED)
                                {
                                    XmlDocument xmlDocument = new XmlDocument();
                                    xmlDocument.LoadXml("<error><Body><Fault><faultcode></faultcode><detail><mfp><errorcode>5</errorcode><errormsg></errormsg></mfp></detail></Fault></Body></error>");
                                    throw new SoapClientException(xmlDocument);
                                }

                                // The list is read through the enumeration handle.
                                // NOT_ENOUGH_SPACE replies are retried every 300 ms, again with no
                                // limit.
                                DocumentBoxInformation.get_document_informationRequest req = new DocumentBoxInformation.get_document_informationRequest();
                                req.enumeration = response.enumeration;

                                DocumentBoxInformation.get_document_informationResponse res;

                                try
                                {
                                    do
                                    {
                                        res = _docBoxControllerWC3_.get_document_information(req);

                                        if (res.result == DocumentBoxInformation.RESULT_CODE_TYPE.NOT_ENOUGH_SPACE)
                                        {
                                            System.Threading.Thread.Sleep(300);
                                        }

                                    } while (res.result == DocumentBoxInformation.RESULT_CODE_TYPE.NOT_ENOUGH_SPACE);
                                }
                                finally
                                {
                                    // Releases the enumeration on the device once the document list
                                    // has been read or reading it failed.
                                    DocumentBoxInformation.destroy_document_enumerationRequest req_;
                                    req_ = new DocumentBoxInformation.destroy_document_enumerationRequest();
                                    req_.enumeration = response.enumeration;
                                    _docBoxControllerWC3_.destroy_document_enumeration(req_);
                                }

                                // Register dates come with the year counted from 1900 and a
                                // zero-based month, the same form GetDate reads. They are shifted
                                // in place to calendar values by adding 1900 to the year and 1 to
                                // the month, so a month of 0 becomes 1.
                                if (res.document_information != null)
                                {
                                    if (res.document_information.Length != 0)
                                    {
                                        foreach (var doc in res.document_information)
                                        {
                                            doc.common.register_date.year += 1900;
                                            doc.common.register_date.month += 1;
                                        }
                                    }
                                }

                                faxBOXList = new DocumentListValue(res);
                            }
                            else
                            {
                                faxBOXList = null;
                            }
                            break;
                        default:
                            faxBOXList = null;
                            break;
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception on getFAXBOXDocList(BoxKind boxKind, string boxNumber, string boxPassword) for device " + realModelName + "--->" + ipAddress + "----->" + ex.ToString());
                // throw; keeps the original exception and its stack trace, so isThereANewFaxBox
                // receives the same exception after the finally below has run.
                throw;
            }
            finally
            {
                // Ends the sessions this poll opened on a WC3 device: the last login of the
                // enumeration loop and the document box session of LoginDocBox.
                logout();

                if (docBoxController != null)
                {
                    docBoxController.logout();
                }
            }

            return faxBOXList;
        }

        /// <summary>
        /// Records the newest fax box document for this device and box. It answers from dates
        /// rather than keys: true when the newest document is dated later than the time stored for
        /// the box before this update.
        /// </summary>
        public bool saveLatestFAXBOXDocstoXML(DocumentListValue faxBOXDOCS)
        {
            DocumentValue first = null, max = null;

            try
            {
                if ((faxBOXDOCS == null) || (faxBOXDOCS.Documents.Count == 0))
                {
                    return false;
                }

                // The scan starts from the first document as it is, then moves to any named
                // document dated the same or later. Of several equally new documents the last one
                // wins, and an unnamed document can only stay chosen as the starting one.
                first = faxBOXDOCS.Documents.First();

                foreach (DocumentValue item in faxBOXDOCS.Documents)
                {
                    if (item.DocumentName != null)
                    {
                        if (convertDateDocBox(first.DocumentCreated) <= convertDateDocBox(item.DocumentCreated))
                        {
                            first = item;
                        }
                        else
                        {
                            max = first;
                        }
                    }
                }

                // max ends as the document the scan settled on, whatever the else branch set along
                // the way.
                max = first;

                if (max != null)
                {
                    // The key joins name, creation text and size. The creation text is also the
                    // stored time, and it has to be in the slash form convertDateDocBox reads.
                    String key = max.DocumentName + "_" + max.DocumentCreated + "_" + max.DocumentSize;
                    var dateStamp = max.DocumentCreated;

                    String prevFaxBoxname = readFromXML()[FAXboxNamenode];

                    // The first poll for any box only creates the file and reports false.
                    if (System.IO.File.Exists(path + FaxBoxfilename) == false)
                    {
                        createXMLFile(key, allFaxBoxnode, faxBoxEntrynode, faxBoxKeynode, FaxBoxfilename, dateStamp, faxBoxTimenode, faxBoxDeviceIDnode, dev_id, prevFaxBoxname);
                        return false;
                    }
                    else
                    {

                        // updateExistingXML loads prevFAXBoxDate from the stored entry before
                        // rewriting it, so the date check below sees the previous time and not the
                        // new one.
                        updateExistingXML(key, allFaxBoxnode, faxBoxEntrynode, faxBoxKeynode, FaxBoxfilename, dateStamp, faxBoxTimenode, faxBoxDeviceIDnode, dev_id, prevFaxBoxname, "");

                        Dictionary<string, string> readSingleRow = readFromFAXBOXXML(prevFaxBoxname, dev_id);

                        DateTime newestDocumentDate = convertDateDocBox(dateStamp);

                        // New only when the newest document is strictly later than the stored
                        // time. For example, a stored time of 10:00 and a newest document at 10:30
                        // give true, and equal times give false. While prevFAXBoxDate is still
                        // MinValue, as happens when the device or box had no entry yet, the answer
                        // is false.
                        if (prevFAXBoxDate >= newestDocumentDate || prevFAXBoxDate == DateTime.MinValue)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a date in the wrong form or a missing settings entry, is
                // logged here and gives false.
                Log.Error("Exception on saveLatestFAXBOXDocstoXML(DocumentListValue faxBOXDOCS) for device " + realModelName + "--->" + ipAddress + "----->" + ex.ToString());
            }

            return false;
        }

        /// <summary>
        /// Lists the confirmation box, following the same steps as getFAXBOXDocList. On WC3 the
        /// request carries no box number or password, so boxNumber and boxPassword only reach the
        /// WC2 controller.
        /// </summary>
        public DocumentListValue getFAXRXDocList(BoxKind boxKind, string boxNumber, string boxPassword)
        {
            DocumentListValue documentListValue = null;

            String strisSupportedUserList = DeviceInfo.Instance.GetDevicePropertyByDeviceId(dev_id, "SUPPORT_USER_LIST");
            SnmpTarget target = new SnmpTarget(snmpParams_.ToHashtable());

            SnmpAdaptor _adaptor = new SnmpAdaptor();
            UTF8Encoding encoder = new UTF8Encoding();
            Byte[] releaseValue = encoder.GetBytes("FFFFFFFFFFFFFFF");
            Byte[] lockValue = encoder.GetBytes("lock");

            try
            {
                String status = SendGetMessage(KM_LOCK, 1);

                Log.Info("Was able to get SNMP status, so device " + dev_id + " should be safe for FAX RX WSDL login. Status is: " + status);

                if ((strisSupportedUserList != null) && (strisSupportedUserList == "Yes"))
                {
                    ConnectionInfo connectionInfo_ = DeviceConnection.DeviceConnection.Instance.GetPrimaryConnection(dev_id);
                    modelName = DeviceInfoMemoryDB.GetCorrectModelName(dev_id);
                    string devgen = DeviceController.DeviceController.GetDeviceGeneration(modelName);

                    SnmpParams sp = connectionInfo_.getSnmpParams();

                    AdaptorParams adaptorParams_ = new AdaptorParams(connectionInfo_.IpAddress);
                    adaptorParams_ = connectionInfo_.GetAdaptorParams();

                    soapParams = adaptorParams_.AdaptorSoapParams;

                    loginController = LoginController.GetLoginController(adaptorParams_, modelName, String.Empty);

                    ipAddress = connectionInfo_.IpAddress;

                    UserValue userValue = new UserValue(connectionInfo_.Login.UserAccessLogin, connectionInfo_.Login.UserAccessPassword);

                    isCorrectKmWsdlVersion = (connectionInfo_).GetAdaptorParams().AdaptorSoapParams.CheckSystemVersion(SoapParams.FeatureList.DocumentBox);
                    String sWsdlUrl = getBoxServiceUrl(ipAddress, devgen);

                    userLoginName = connectionInfo_.Login.UserAccessLogin;
                    userPassword_ = connectionInfo_.Login.UserAccessPassword;

                    switch (devgen)
                    {

                        case DeviceController.DeviceController.KX_GEN_WC2:
                            _docBoxControllerWC2_ = new DocumentBoxControllerWC2();
                            documentListValue = _docBoxControllerWC2_.getDocList(userLoginName, userPassword_, boxKind, boxNumber, boxPassword);
                            break;
                        case DeviceController.DeviceController.KX_GEN_WC3:

                            // On WC3, only the FAX_TRANSMIT kind goes ahead; isThereANewFaxRXBox
                            // passes that kind.
                            if (boxKind == BoxKind.FAX_TRANSMIT)
                            {
                                docBoxController = Controllers.DocumentBoxController.DocumentBoxController.GetController(modelName, connectionInfo_.GetAdaptorParams(), false);
                                _docBoxControllerWC3_ = new DocumentBoxControllerWC3();
                                _userToken = loginController.Login(false).UserToken;

                                _docBoxControllerWC3_.UserToken = _userToken;
                                _docBoxControllerWC3_.setTempPath(tempPath + @"\");
                                _docBoxControllerWC3_.SetServer(sWsdlUrl);
                                LoginDocBox(userValue.UserLogin, userValue.UserPassword, connectionInfo_.Login.AuthenticateMode);

                                DocumentBoxInformation.create_confirmationbox_document_enumerationRequest request;
                                DocumentBoxInformation.create_confirmationbox_document_enumerationResponse response;

                                request = new DocumentBoxInformation.create_confirmationbox_document_enumerationRequest();

                                request.range = 0;

                                // As in getFAXBOXDocList, each pass logs out and in again, and
                                // NOT_READY waits 5 seconds with no retry limit.
                                do
                                {
                                    logout();
                                    UserLevelType userLevelType = GetUserLevel();

                                    if ((userLevelType == UserLevelType.Administrator) ||
                                        (userLevelType == UserLevelType.Administrator_ADMIN_AUTH))
                                    {
                                        login(connectionInfo_.Login.UserAccessLogin, connectionInfo_.Login.UserAccessPassword, true);
                                    }

                                    response = _docBoxControllerWC3_.create_confirmationbox_document_enumeration(request);

                                    if (response.result == DocumentBoxInformation.RESULT_CODE_TYPE.NOT_READY)
                                    {
                                        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(5));
                                    }

                                } while (response.result == DocumentBoxInformation.RESULT_CODE_TYPE.NOT_READY);

                                // A failed enumeration is reported as in getFAXBOXDocList.
                                if (response.result == DocumentBoxInformation.RESULT_CODE_TYPE.FAILED)
                                {
                                    XmlDocument xmlDocument = new XmlDocument();
                                    xmlDocument.LoadXml("<error><Body><Fault><faultcode></faultcode><detail><mfp><errorcode>5</errorcode><errormsg></errormsg></mfp></detail></Fault></Body></error>");
                                    throw new SoapClientException(xmlDocument);
                                }

                                DocumentBoxInformation.get_confirmationbox_document_informationRequest req = new DocumentBoxInformation.get_confirmationbox_document_informationRequest();
                                req.enumeration = response.enumeration;

                                DocumentBoxInformation.get_confirmationbox_document_informationResponse res;

                                try
                                {
                                    do
                                    {
                                        res = _docBoxControllerWC3_.get_confirmationbox_document_information(req);

                                        if (res.result == DocumentBoxInformation.RESULT_CODE_TYPE.NOT_ENOUGH_SPACE)
                                        {
                                            System.Threading.Thread.Sleep(300);
                                        }

                                    } while (res.result == DocumentBoxInformation.RESULT_CODE_TYPE.NOT_ENOUGH_SPACE);
                                }
                                finally
                                {
                                    // The confirmation box enumeration is released on the device
                                    // whether or not reading the list succeeded.
                                    DocumentBoxInformation.destroy_confirmationbox_document_enumerationRequest req_;
                                    req_ = new DocumentBoxInformation.destroy_confirmationbox_document_enumerationRequest();
                                    req_.enumeration = response.enumeration;
                                    _docBoxControllerWC3_.destroy_confirmationbox_document_enumeration(req_);
                                }

                                if (res.document_information != null)
                                {
                                    if (res.document_information.Length != 0)
                                    {
                                        // Confirmation entries carry register_date directly
                                        // instead of under common; the same 1900 and month shifts
                                        // are applied.
                                        foreach (var doc in res.document_information)
                                        {
                                            doc.register_date.year += 1900;
                                            doc.register_date.month += 1;
                                        }
                                    }
                                }

                                documentListValue = new DocumentListValue(res);
                            }
                            else
                            {
                                documentListValue = null;
                            }
                            break;
                        default:
                            documentListValue = null;
                            break;
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception on getFAXRXDocList(BoxKind boxKind, string boxNumber, string boxPassword) for device " + realModelName + "--->" + ipAddress + "----->" + ex.ToString());
                throw;
            }
            finally
            {
                // Ends the sessions this poll opened on a WC3 device: the last login of the
                // enumeration loop and the document box session of LoginDocBox.
                logout();

                if (docBoxController != null)
                {
                    docBoxController.logout();
                }
            }

            return documentListValue;
        }

        public bool saveLatestFAXRXDocstoXML(DocumentListValue faxRXDOCS)
        {
            DocumentValue first = null, max = null;

            // A null or empty list means nothing new and touches no file.
            if ((faxRXDOCS == null) || (faxRXDOCS.Documents.Count == 0))
            {
                return false;
            }

            first = faxRXDOCS.Documents.First();

            // The scan starts from a copy of the first document dated at the earliest possible
            // date, so any named document wins the comparison below, the first one included, and
            // the documents in the caller's list keep their dates.
            first = new DocumentValue(first.DocumentName, GetMinDateDocBox(), first.DocumentSize);

            // Equal dates let the later document replace the earlier one, so of two documents with
            // the same time, the one further down the list is recorded.
            foreach (DocumentValue item in faxRXDOCS.Documents)
            {
                if (item.DocumentName != null)
                {

                    if (convertDateDocBox(first.DocumentCreated) <= convertDateDocBox(item.DocumentCreated))
                    {
                        first = item;
                    }
                    else
                    {
                        max = first;
                    }
                }
            }

            // After the scan, first holds the newest document. If no document has a name, the
            // copy of the first document is kept, with the earliest date.
            max = first;

            // Only the file work is inside this try. A date that convertDateDocBox cannot parse
            // during the scan above throws to isThereANewFaxRXBox, which logs and rethrows it.
            try
            {
                if (max != null)
                {
                    String key = max.DocumentName + "_" + max.DocumentCreated + "_" + max.DocumentSize;
                    var dateStamp = max.DocumentCreated;

                    String prevFaxBoxname = readFromXML()[FAXboxNamenode];

                    // The first poll only creates the file and reports false.
                    if (System.IO.File.Exists(path + FaxRXfilename) == false)
                    {
                        createXMLFile(key, allFaxRxLogsnode, FaxRxEntrynode, FaxRxKeynode, FaxRXfilename, dateStamp, FaxRxTimenode, FaxRxDeviceIDnode, dev_id, prevFaxBoxname);
                        return false;
                    }
                    else
                    {
                        // Unlike the fax box, the answer here is the key check itself: true when
                        // no entry in the file has this key and the device's entry was rewritten
                        // with it.
                        return updateExistingXML(key, allFaxRxLogsnode, FaxRxEntrynode, FaxRxKeynode, FaxRXfilename, dateStamp, FaxRxTimenode, FaxRxDeviceIDnode, dev_id, prevFaxBoxname, "");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception on saveLatestFAXRXDocstoXML(DocumentListValue faxRXDOCS) for device " + realModelName + "--->" + ipAddress + "----->" + ex.ToString());
                return false;
            }

            return false;
        }

        /// <summary>
        /// Polls the job log over SNMP. InitOperator must set the SNMP target before
        /// getPrintLogSNMP sends anything, and a null list from a failed read gives false.
        /// </summary>
        public bool isThereANewPrintLogSNMP()
        {
            InitOperator(_parameters);
            return saveLatestFAXSNMPPrintLogtoXML(getPrintLogSNMP());
        }

        /// <summary>
        /// Polls the fax box named in this device's settings entry. It returns false without any
        /// device traffic when the settings file or the device's entry is missing.
        /// </summary>
        public bool isThereANewFaxBox()
        {
            bool hasNewDocument = false;

            InitOperator(_parameters);

            // checkIfExistingDeviceID is pointed at the settings file's device elements here, so
            // it answers whether this device has a settings entry at all.
            if (System.IO.File.Exists(path + filename) == true && checkIfExistingDeviceID("", allDevicesnode, devicenode, devicenode, filename, deviceIDnode, dev_id))
            {
                Dictionary<string, string> values = readFromXML();

                try
                {
                    // Box number and password come from the device's settings entry. A missing
                    // element throws KeyNotFoundException inside the try and is logged and
                    // rethrown like any device error.
                    hasNewDocument = saveLatestFAXBOXDocstoXML(getFAXBOXDocList(BoxKind.FAX_RECEIVE, values[FAXboxNumbernode], values[FAXboxPasswordnode]));
                }
                catch (Exception ex)
                {
                    Log.Error("Exception on isThereANewFaxBox() for device " + realModelName + "--->" + ipAddress + "----->" + ex.ToString());
                    throw;
                }
            }

            return hasNewDocument;
        }

        /// <summary>
        /// Polls the confirmation box. Errors from listing or recording are logged and rethrown, so
        /// the caller sees them.
        /// </summary>
        public bool isThereANewFaxRXBox()
        {
            bool hasNewDocument = false;

            InitOperator(_parameters);

            try
            {
                // The confirmation box is requested with fixed number and password arguments,
                // which only the WC2 path uses.
                hasNewDocument = saveLatestFAXRXDocstoXML(getFAXRXDocList(BoxKind.FAX_TRANSMIT, "1", "0"));
            }
            catch (Exception ex)
            {
                Log.Error("Exception on isThereANewFaxRXBox() for device " + realModelName + "--->" + ipAddress + "----->" + ex.ToString());
                throw;
            }

            return hasNewDocument;
        }

        /// <summary>
        /// Polls the job log through the SOAP log service. StartKMWSDLService creates the service
        /// and logs in, and getPrintLogsWSDL logs out in its finally, so each poll has its own
        /// session. A login failure throws before any log is read.
        /// </summary>
        public bool isThereANewPrintLogWSDL()
        {
            StartKMWSDLService();
            return saveLatestFAXPrintLogtoXML(getPrintLogsWSDL());
        }

        /// <summary>
        /// Logs in to the job log service and stores the session token on it. Any failure ends as
        /// an Exception whose message is auth_fail, with no token left on the service.
        /// </summary>
        protected void Login()
        {
            Log.Debug("KmwsTypedOperator.Login(): Started");

            // Without a service from StartKMWSDLService, this throws with the message exc_timeout.
            if (service == null)
            {
                Log.Error("KmwsTypedOperator.Login(): service == null.");
                throw new Exception("exc_timeout");
            }

            // The token is cleared first, so a failed login cannot leave an earlier token on the
            // service.
            service.UserToken = null;

            // A result code other than OK throws auth_fail inside the try. The catch below
            // replaces that, and any other error, with a new auth_fail exception after clearing
            // the token.
            try
            {
                if (SupportsDisplayJobLog)
                {
                    LoginResult loginResult = loginController.Login(true);

                    if (loginResult.ResultCode == LoginResult.LoginResultCodeType.OK)
                    {
                        service.UserToken = loginResult.UserToken;
                    }
                    else
                    {
                        Log.ErrorFormat("EXCEPTION: KmwsTypedOperator.Login(): loginResponse.result = {0}", loginResult.ResultCode.ToString());
                        throw new Exception("auth_fail");
                    }
                }
            }
            catch (Exception ex)
            {
                service.UserToken = null;
                Log.Error("EXCEPTION: KmwsTypedOperator.Login(): Exeption caught:", ex);
                throw new Exception("auth_fail");
            }
            finally
            {
                // Runs after the try whether or not it threw. When SupportsDisplayJobLog is false,
                // the service ends with an empty USERTOKEN_ENTRY instead of a logged-in token.
                if (!SupportsDisplayJobLog)
                {
                    service.UserToken = new USERTOKEN_ENTRY();
                }
            }

            Log.Debug("KmwsTypedOperator.Login(): Finished");
        }

        /// <summary>
        /// Ends the job log session, if there is one. It returns at once without a service, and it
        /// does not throw on device errors, so it can run in a finally block.
        /// </summary>
        protected void Logout()
        {
            Log.Debug("KmwsTypedOperator.Logout(): Started");

            if (service == null)
            {
                return;
            }

            // Errors from the device logout are ignored and the token is cleared in every case, so
            // an exception already on its way out of getPrintLogsWSDL is not replaced by one from
            // here.
            try
            {
                if (service.UserToken != null)
                {
                    loginController.Logout(service.UserToken);
                }
            }
            catch (Exception)
            {
            }

            service.UserToken = null;

            Log.Debug("KmwsTypedOperator.Logout(): Finished");
        }

        /// <summary>
        /// Creates a fresh job log client for this device and logs in with it; getPrintLogsWSDL
        /// expects to be called after this.
        /// </summary>
        private void StartKMWSDLService()
        {
            service = new LogInformationService();
            // The local prefix of the service's default address is replaced with the device's SOAP
            // URI and the service path is kept, so soapParams has to be set by the single-argument
            // constructor or a document list call.
            service.Url = service.Url.Replace("http://127.0.0.1:9090", soapParams.Uri);
            service.Timeout = soapParams.SoapTimeout;
            Login();
        }

        /// <summary>
        /// Get Print Job history using WSDL
        /// </summary>
        /// <returns>List of PRINT_JOB_LOG_ENTRY</returns>
        public IEnumerable<PRINT_JOB_LOG_ENTRY> getPrintLogsWSDL()
        {
            // Reads the whole job log through an enumeration on the logged-in service. It always
            // logs out in its finally, even when it returns null or throws.
            IEnumerable<PRINT_JOB_LOG_ENTRY> iPrintJobLogEntry = null, result = null;

            try
            {

                create_print_job_log_enumerationRequest createPrintRequest = new create_print_job_log_enumerationRequest();
                createPrintRequest.number = 16;

                create_print_job_log_enumerationResponse createPrintResponse = service.create_print_job_log_enumeration(createPrintRequest);

                // Only NOT_ENOUGH_RESOURCE is turned into an error here, as a localized "cannot
                // get records" message naming the printing jobs log.
                if (createPrintResponse.result != LogInformation.RESULT_CODE_TYPE.OK)
                {
                    if (createPrintResponse.result == LogInformation.RESULT_CODE_TYPE.NOT_ENOUGH_RESOURCE)
                    {
                        throw new Exception(string.Format(ResourceService.GetString("exc_cannot_get_records"), ResourceService.GetString("jobview_Printing_Jobs_Log")));
                    }
                }

                get_print_job_log_listRequest listRequest = new get_print_job_log_listRequest();
                listRequest.enumeration = createPrintResponse.enumeration;

                try
                {
                    get_print_job_log_listResponse listResponse = service.get_print_job_log_list(listRequest);

                    // The first page is kept even if the device then reports NOT_READY. When that
                    // first page is null, nothing more is read and the method returns null.
                    iPrintJobLogEntry = listResponse.job_log;

                    if (listResponse.job_log != null)
                    {
                        // Polls without a delay while the device reports NOT_READY, then keeps reading
                        // while it reports OK, keeping each page read.
                        while (listResponse.result == LogInformation.RESULT_CODE_TYPE.NOT_READY)
                        {
                            listResponse = service.get_print_job_log_list(listRequest);
                        }

                        while (listResponse.result == LogInformation.RESULT_CODE_TYPE.OK)
                        {
                            iPrintJobLogEntry = iPrintJobLogEntry.Union(listResponse.job_log);
                            listResponse = service.get_print_job_log_list(listRequest);
                        }

                        // Returns the last page joined with the pages before it through Union, which
                        // also drops duplicate references. If the final result is anything other than
                        // NO_MORE_DATA, the method returns null.
                        if (listResponse.result == LogInformation.RESULT_CODE_TYPE.NO_MORE_DATA)
                        {
                            result = listResponse.job_log.Union(iPrintJobLogEntry);
                        }
                    }
                }
                finally
                {
                    // Releases the enumeration, whether or not the first page had entries or a read failed.
                    destroy_print_job_log_enumerationRequest deleteRequest = new destroy_print_job_log_enumerationRequest();
                    deleteRequest.enumeration = createPrintResponse.enumeration;

                    service.destroy_print_job_log_enumeration(deleteRequest);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown. By this point the inner finally has released the
                // enumeration, and the outer finally still logs out.
                Log.Error("Exception on getPrintLogsWSDL() for device " + realModelName + "--->" + ipAddress + "----->" + ex.ToString());

                if (ex != null)
                {
                    throw ex;
                }

                throw new Exception(
                    String.Format("{0} {1}",
                        GetLocalized("exc_cannot_get_jobs"),
                        GetLocalized("exc_unexpected")));
            }
            finally
            {
                Logout();
            }

            // saveLatestFAXPrintLogtoXML treats a null result as nothing new.
            return result;
        }


        /// <summary>
        /// Records the newest stored-fax job from the SOAP job log. Like the confirmation box, it
        /// answers true when that job's key appears nowhere in the file and the device's entry was
        /// rewritten with it.
        /// </summary>
        private bool saveLatestFAXPrintLogtoXML(IEnumerable<PRINT_JOB_LOG_ENTRY> jobEntries)
        {
            PRINT_JOB_LOG_ENTRY first = null, max = null;

            // Null, as from a failed or incomplete read, means nothing new.
            if (jobEntries == null)
            {
                return false;
            }

            // First is called before the try, so an empty sequence throws
            // InvalidOperationException to the caller instead of giving false.
            first = max = jobEntries.First();

            // The scan starts from an entry of its own at the earliest start time, so any fax entry
            // wins over it and the entries in the caller's list keep their start times.
            first = new PRINT_JOB_LOG_ENTRY() { common = new JOB_LOG_COMMON_ENTRY() { start_time = GetMinDate(new DATE_TIME_ENTRY()) } };

            foreach (PRINT_JOB_LOG_ENTRY item in jobEntries)
            {
                // Only entries with a common part and a stored-fax job kind take part. Times go
                // through GetDate and DateTime.Parse, both with the current culture, and ties go
                // to the later entry.
                if (item.common != null)
                {
                    if (item.common.job_kind == JOB_KIND_TYPE.STORED_FAX_SEND ||
                    item.common.job_kind == JOB_KIND_TYPE.STORED_FAX_CONFIRMATION ||
                    item.common.job_kind == JOB_KIND_TYPE.STORED_FAX_RECEIVE)
                    {

                        if (DateTime.Parse(GetDate(first.common.start_time)) <= DateTime.Parse(GetDate(item.common.start_time)))
                        {
                            first = item;
                        }
                        else
                        {
                            max = first;
                        }

                    }
                }
            }

            // After the scan, first holds the newest fax entry (with none, the entry of its own at
            // the earliest start time), whatever the else branch assigned to max along the way.
            max = first;

            try
            {
                if (max != null)
                {
                    String key = max.common.job_reference_id + "_" + max.common.job_number + "_" + max.common.job_name;
                    // The stored time is GetDate's text, with the 1900 and month shifts already
                    // applied.
                    var dateStamp = GetDate(max.common.start_time);

                    String prevFaxBoxname = readFromXML()[FAXboxNamenode];

                    // The first poll only creates the file and reports false.
                    if (System.IO.File.Exists(path + PrintLogfilename) == false)
                    {
                        createXMLFile(key, allPrintLogsnode, printLogEntrynode, printLogKeynode, PrintLogfilename, dateStamp, printLogTimenode, printLogDeviceIDnode, dev_id, prevFaxBoxname);
                        return false;
                    }

                    String prevDateStamp = "";

                    // True means the device's entry was rewritten with a key that no entry had.
                    return updateExistingXML(key, allPrintLogsnode, printLogEntrynode, printLogKeynode, PrintLogfilename, dateStamp, printLogTimenode, printLogDeviceIDnode, dev_id, prevFaxBoxname, prevDateStamp);
                }
            }
            catch (Exception ex)
            {
                // File errors are logged and rethrown as a localized "cannot get jobs" exception,
                // whereas the SNMP path returns false for the same errors.
                Log.Error("Exception on saveLatestFAXPrintLogtoXML(IEnumerable<PRINT_JOB_LOG_ENTRY> jobEntries) for device " + realModelName + "--->" + ipAddress + "----->" + ex.ToString());
                throw new Exception(String.Format("{0} {1}",
                        GetLocalized("exc_cannot_get_jobs"),
                        GetLocalized("exc_unexpected")));
            }

            return false;
        }

        #region SNMP SEND
        /// <summary>
        /// Reads one integer object at the given identifier. It gives -1 when the device reports an
        /// error status or returns no value, and throws with the localized exc_job_timeout text on
        /// a timeout.
        /// </summary>
        protected int SendGetIntMessage(String oid)
        {
            int result = -1;     //Return value

            SnmpData data = GetSnmpAdaptor().SendGet((SnmpTarget)target, oid);
            if (data.OpStatus == SnmpWrapper.OperationStatus.TIMEOUT)
            {//Timeout.
                throw new Exception(ResourceService.GetString("exc_job_timeout"));
            }

            if (data.ErrorStatus == 0 /* No Error */)
            {
                SnmpValue _data = data.ToValue(0);
                if (_data != null)
                {
                    result = (Int32)_data.Num;
                }
            }

            return result;
        }


        /// <summary>
        /// Reads one text object at the given identifier. It gives an empty string on an error
        /// status, a missing value or missing octets, and throws on a timeout.
        /// </summary>
        protected string SendGetMessage(String oid)
        {
            string result = String.Empty;     //Return value
            UTF8Encoding encoder = new UTF8Encoding();

            SnmpData data = GetSnmpAdaptor().SendGet((SnmpTarget)target, oid);
            if (data.OpStatus == SnmpWrapper.OperationStatus.TIMEOUT)
            {//Timeout.
                throw new Exception(ResourceService.GetString("exc_job_timeout"));
            }

            if (data.ErrorStatus == 0 /* No Error */)
            {
                SnmpValue _data = data.ToValue(0);
                if (_data != null)
                {
                    byte[] bytes = _data.Octet;
                    if (bytes != null)
                    {
                        // The octets are decoded as UTF-8, and a value that is a single NUL
                        // character is treated as empty.
                        result = encoder.GetString(bytes);

                        if (result.Equals("\0"))
                        {
                            result = String.Empty;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// SNMP v1 adaptor.
        /// </summary>
        protected static ISnmpAdaptor GetSnmpAdaptor()
        {
            return AdaptorFactory.Instance.GetSnmpAdaptor();
        }

        /// <summary>
        /// Asks the adaptor factory for an SNMP target built from parameters and stores it in
        /// target. The SNMP-based polls call it at the start of each run, so the target follows the
        /// parameters given at construction.
        /// </summary>
        public void InitOperator(Hashtable parameters)
        {
            AdaptorFactory.ADAPTOR_TYPES adaptType_ = Core.Adaptors.AdaptorFactory.ADAPTOR_TYPES.snmp;
            AdaptorFactory adaptorFactory = Core.Adaptors.AdaptorFactory.Instance;

            if (adaptorFactory == null)
            {
                throw new Exception("Cannot acquire instance of AdaptorFactory");
            }

            String type = adaptType_.ToString();
            target = adaptorFactory.GetTarget(type, parameters);
        }
        #endregion

        /// <summary>
        /// Sends SNMP set request.
        /// </summary>
        /// <param name="key">OID</param>
        /// <param name="message">Command</param>
        /// <param name="index"></param>
        /// <param name="minTimeout"></param>
        /// <returns></returns>
        protected bool SendSetMessage(String key, Byte[] message, int index, int minTimeout)
        {
            // The message is always sent as an OCTET STRING, to key followed by "." and the index.
            SnmpValue data = new SnmpValue();
            data.Type = Ber.OCTET_STRING;
            data.SetValue(message);

            SnmpTarget snmpTarget = (SnmpTarget)target;

            // The shared target's timeout is raised to at least minTimeout for this one set and
            // restored in finally, also when the set times out. For example, a timeout of 5000
            // becomes 30000 for the call, while 60000 stays 60000.
            int targetout_backup = snmpTarget.Timeout;
            snmpTarget.Timeout = snmpTarget.Timeout < minTimeout ? minTimeout : snmpTarget.Timeout;

            try
            {
                SnmpData result = GetSnmpAdaptor().SendSet(snmpTarget, key + "." + index.ToString(), data);

                if (result.OpStatus == SnmpWrapper.OperationStatus.TIMEOUT)
                {
                    //Timeout.
                    throw new Exception(ResourceService.GetString("exc_job_timeout"));
                }

                // True when the device reports no error; a timeout throws instead of returning
                // false.
                return (result.ErrorStatus == 0 /* No Error */);
            }
            finally
            {
                snmpTarget.Timeout = targetout_backup;
            }

        }

        /// <summary>
        /// Same reading and decoding as SendGetMessage(oid), on the object key followed by "." and
        /// the index; getPrintLogSNMP and the document list methods use it to read KM_LOCK with
        /// index 1.
        /// </summary>
        protected String SendGetMessage(String key, int index)
        {
            String result = String.Empty;     //Return value
            UTF8Encoding encoder = new UTF8Encoding();

            String key_ = key + "." + index.ToString();
            SnmpData data = GetSnmpAdaptor().SendGet((SnmpTarget)target, key_);

            if (data.OpStatus == SnmpWrapper.OperationStatus.TIMEOUT)
            {
                //Timeout.
                throw new Exception(ResourceService.GetString("exc_job_timeout"));
            }

            if (data.ErrorStatus == 0 /* No Error */)
            {
                SnmpValue _data = data.ToValue(0);

                if (_data != null)
                {
                    byte[] bytes = _data.Octet;

                    if (bytes != null)
                    {
                        result = encoder.GetString(bytes);

                        if (result.Equals("\0"))
                        {
                            result = String.Empty;
                        }
                    }
                }
            }

            return result;
        }

        #region URLNOTIFICATIONCODE

        /// <summary>
        /// Starts a notification file with one entry: device ID, then the box name for the fax box
        /// file only, then the key and the time.
        /// </summary>
        private void createXMLFile(String key, String mainNode, String subNode, String keynode, String filename, String dateStamp, String datenode, String devIDNode, String deviceID, String boxnameNew)
        {
            XmlWriterSettings xws = new XmlWriterSettings();
            xws.OmitXmlDeclaration = false;
            xws.ConformanceLevel = ConformanceLevel.Document;
            xws.CloseOutput = false;

            MemoryStream memoryStream = new MemoryStream();

            // Writes to path plus filename and replaces any file already there; the folder at path
            // has to exist already.
            XmlTextWriter writer = new XmlTextWriter((path + filename), null);

            writer.Formatting = Formatting.Indented;
            writer.WriteStartElement(mainNode);
            writer.WriteStartElement(subNode);
            writer.WriteElementString(devIDNode, deviceID);

            // Only fax box entries get the box name element, which checkIfExistingFAXBOXuser,
            // readFromFAXBOXXML and the box branch of updateModifyExisting match on.
            if (filename.Equals(FaxBoxfilename))
            {
                writer.WriteElementString(FAXboxNamenode, boxnameNew);
            }

            writer.WriteElementString(keynode, key);
            writer.WriteElementString(datenode, dateStamp.ToString());
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.Flush();
            writer.Dispose();

        }

        /// <summary>
        /// Brings an existing notification file up to date and reports whether the recorded item
        /// changed. It returns true only when the device already has an entry and no entry in the
        /// file has this key, and that entry is then rewritten. A new device, or on the fax box
        /// file a new box name for a known device, gets an appended entry and false.
        /// </summary>
        public bool updateExistingXML(String key, String mainNode, String subNode, String keynode, String filename, String dateStamp, String datenode, String devIDNode, String deviceID, String NewBoxName, String PrevBoxName)
        {
            if (filename.Equals(FaxBoxfilename) == true) //One is for FAX box notification
            {
                if (checkIfExistingDeviceID(key, mainNode, subNode, keynode, filename, devIDNode, deviceID) == true)  //Check if DeviceID is existing
                {
                    if (checkIfExistingFAXBOXuser(key, mainNode, subNode, NewBoxName, FAXboxNamenode, filename) == true) //Check if faxbox user is existing
                    {
                        // Before anything changes, prevFAXBoxDate is loaded from the stored
                        // entry's time. A missing or badly formed time sets it to the minimum from
                        // GetMinDateDocBox instead.
                        Dictionary<string, string> storedEntry = readFromFAXBOXXML(NewBoxName, deviceID);

                        try
                        {
                            prevFAXBoxDate = convertDateDocBox(storedEntry[faxBoxTimenode]);
                        }
                        catch (Exception ex)
                        {
                            prevFAXBoxDate = convertDateDocBox(GetMinDateDocBox());
                        }

                        // The key is looked for across every entry in the file, whatever its
                        // device or box.
                        if (checkIfExistingKeyID(key, mainNode, subNode, keynode, filename, devIDNode, deviceID) == false) //Check if KeyID is existing
                        {
                            updateModifyExisting(key, mainNode, subNode, keynode, filename, dateStamp, datenode, devIDNode, deviceID, NewBoxName, FAXboxNamenode);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {

                        updateAppendNewDevice(key, mainNode, subNode, keynode, filename, dateStamp, datenode, devIDNode, deviceID, NewBoxName, FAXboxNamenode);
                        return false;
                    }
                }
                else
                {
                    updateAppendNewDevice(key, mainNode, subNode, keynode, filename, dateStamp, datenode, devIDNode, deviceID, NewBoxName, FAXboxNamenode);
                    return false;
                }
            }
            else//Two is for Print job history notification
            {

                // For example, if the stored key is A and a new key B appears nowhere, the
                // device's entry is rewritten with B and true is returned. The next poll with B
                // finds it and returns false.
                if (checkIfExistingDeviceID(key, mainNode, subNode, keynode, filename, devIDNode, deviceID) == true) //Check if DeviceID is existing
                {
                    if (checkIfExistingKeyID(key, mainNode, subNode, keynode, filename, devIDNode, deviceID) == false) //Check if KeyID is existing
                    {
                        updateModifyExisting(key, mainNode, subNode, keynode, filename, dateStamp, datenode, devIDNode, deviceID, NewBoxName, FAXboxNamenode);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    updateAppendNewDevice(key, mainNode, subNode, keynode, filename, dateStamp, datenode, devIDNode, deviceID, NewBoxName, FAXboxNamenode);
                    return false;
                }

            }
        }

        #region checking values
        /// <summary>
        /// Loads the file on each call and compares the text of each entry's devIDNode child with
        /// deviceID. An entry without that child throws NullReferenceException from Value.
        /// </summary>
        public bool checkIfExistingDeviceID(String key, String mainNode, String subNode, String keynode, String filename, String devIDNode, String deviceID)
        {
            if (XDocument.Load(path + filename)
                .Descendants(subNode)
                .Where(c => c.Element(devIDNode).Value == deviceID)
                .ToList<XElement>()
                .Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Compares the key with the keynode text of every entry in the file, regardless of device.
        /// </summary>
        public bool checkIfExistingKeyID(String key, String mainNode, String subNode, String keynode, String filename, String devIDNode, String deviceID)
        {
            if (XDocument.Load(path + filename)
                .Descendants(subNode)
                .Where(c => c.Element(keynode).Value == key)
                .ToList<XElement>()
                .Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the faxBoxDeviceIDnode name and the dev_id field, not a parameter, for the device
        /// half of the match.
        /// </summary>
        public bool checkIfExistingFAXBOXuser(String key, String mainNode, String subNode, String newboxuser, String faxboxUsernode, String faxboxFileName)
        {
            if (XDocument.Load(path + faxboxFileName)
                .Descendants(subNode)
                .Where(c => c.Element(faxboxUsernode).Value == newboxuser && c.Element(faxBoxDeviceIDnode).Value == dev_id)
                .ToList<XElement>()
                .Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Adds a new entry under the first root element named mainNode, loading and saving the
        /// whole file. For the fax box file, the box name goes between the device ID and the key,
        /// in the same order as createXMLFile.
        /// </summary>
        public void updateAppendNewDevice(String key, String mainNode, String subNode, String keynode,
            String filename, String dateStamp, String datenode, String deviceIDNode, String deviceID, String NewBoxName, String faxboxNameNode)
        {
            if (filename.Equals(FaxBoxfilename) == true)
            {

                XDocument document = XDocument.Load(path + filename);

                document.Elements(mainNode).First().Add(
                    new XElement(subNode,
                        new XElement(deviceIDNode, deviceID),
                        new XElement(faxboxNameNode, NewBoxName),
                        new XElement(keynode, key),
                        new XElement(datenode, dateStamp.ToString())
                    )
                    );

                document.Save(path + filename);
            }
            else
            {

                XDocument document = XDocument.Load(path + filename);
                document.Elements(mainNode).First().Add(new XElement(subNode,
                    new XElement(deviceIDNode, deviceID),
                new XElement(keynode, key),
                new XElement(datenode, dateStamp.ToString())

                )
                    );

                document.Save(path + filename);
            }
        }



        /// <summary>
        /// Rewrites the key and time of the one matching entry, saves the file and returns the
        /// changed element.
        /// </summary>
        public Object updateModifyExisting(String key, String mainNode, String subNode, String keynode, String filename, String dateStamp, String datenode, String deviceIDNode, String deviceID, String newboxname, String faxboxnode)
        {
            if (filename.Equals(FaxBoxfilename) == true)
            {


                XDocument document = XDocument.Load(path + filename);

                // Single throws InvalidOperationException unless exactly one entry matches this
                // box name and device.
                XElement entry = document.Descendants(subNode).Where(r => r.Element(faxboxnode).Value == newboxname && r.Element(deviceIDNode).Value == deviceID).Single();
                entry.Element(keynode).Value = key;
                entry.Element(faxboxnode).Value = newboxname;
                entry.Element(datenode).Value = dateStamp;
                document.Save(path + filename);
                return entry;
            }
            else
            {

                XDocument document = XDocument.Load(path + filename);

                // Here the match is by device alone, so a second entry for the same device would
                // make Single throw.
                XElement entry = document.Descendants(subNode).Where(r => r.Element(deviceIDNode).Value == deviceID).Single();
                entry.Element(keynode).Value = key;
                entry.Element(datenode).Value = dateStamp;
                document.Save(path + filename);
                return entry;
            }
        }

        /// <summary>
        /// Removes one entry from a notification file and saves it.
        /// </summary>
        public void deleteExisting(String filename, String mainNode, String subNode)
        {
            XDocument document = XDocument.Load(path + filename);


            // An XDocument has at most one root element, so the loop body runs once.
            // SetElementValue with null removes the first subNode child under mainNode, so each
            // call removes one entry.
            foreach (var xEle in document.Elements())
            {
                document.Element(mainNode).SetElementValue(subNode, null);

            }

            document.Save(path + filename);
        }

        /// <summary>
        /// Converts the device form, with the year counted from 1900 and a zero-based month, into a
        /// DateTime and formats it with the current culture. For example, year 120 and month 0
        /// become year 2020, month 1. Out-of-range fields throw ArgumentOutOfRangeException.
        /// </summary>
        public String GetDate(DATE_TIME_ENTRY date)
        {
            DateTime d1 = new DateTime(date.year + 1900, date.month + 1, date.day, date.hour, date.minute, date.second);
            return d1.ToString();
        }

        /// <summary>
        /// Takes the fields as they are, for entries built by ConvertStringtoDateEntry, which
        /// already hold calendar values.
        /// </summary>
        public String GetDateSNMP(DATE_TIME_ENTRY date)
        {
            DateTime d1 = new DateTime(date.year, date.month, date.day, date.hour, date.minute, date.second);
            return d1.ToString();
        }

        /// <summary>
        /// Parses with the current culture and keeps the calendar year and the 1-based month, not
        /// the device form that GetDate expects.
        /// </summary>
        public DATE_TIME_ENTRY ConvertStringtoDateEntry(String date)
        {

            DateTime d1 = DateTime.Parse(date);
            return new DATE_TIME_ENTRY()
            {
                year = d1.Year,
                month = d1.Month,
                day = d1.Day,
                hour = d1.Hour,
                minute = d1.Minute,
                second = d1.Second
            };
        }

        /// <summary>
        /// Overwrites the fields of the entry that is passed in with the earliest time in the
        /// device's form, which GetDate reads as 1 January 1900 01:00:00, and returns the same
        /// entry. The caller's entry is therefore changed as well.
        /// </summary>
        public DATE_TIME_ENTRY GetMinDate(DATE_TIME_ENTRY date)
        {
            date.year = 0;
            date.month = 0;
            date.day = 1;
            date.hour = 1;
            date.minute = 0;
            date.second = 0;

            return date;
        }

        /// <summary>
        /// Loads the settings file and returns the children of the one device element whose
        /// deviceID equals dev_id, keyed by local name. Single throws if there is no such element
        /// or more than one, and ToDictionary throws on repeated child names.
        /// </summary>
        public Dictionary<string, string> readFromXML()
        {

            return XDocument.Load(path + filename)
                 .Descendants(devicenode)
                 .Where(r => r.Element(deviceIDnode).Value == dev_id).Single()
                 .Elements().ToDictionary(x => x.Name.LocalName, value => value.Value);
        }

        /// <summary>
        /// Returns the children of the one fax box entry with this device ID and box name, keyed by
        /// local name; Single throws unless exactly one entry matches.
        /// </summary>
        public Dictionary<string, string> readFromFAXBOXXML(String boxnew, String deviceID)
        {
            return XDocument.Load(path + FaxBoxfilename)
                 .Descendants(faxBoxEntrynode)
                 .Where(r => r.Element(faxBoxDeviceIDnode).Value == deviceID && r.Element(FAXboxNamenode).Value == boxnew).Single()
                 .Elements().ToDictionary(x => x.Name.LocalName, value => value.Value);
        }
        #endregion

        #region kmwsoperator
        /// <summary>
        /// Ends the WC3 document box session. The generation comes from modelName, so this depends
        /// on a document list call having set it. WC2 keeps no session and just returns true, while
        /// WC3 logs out _userToken if there is one and returns false.
        /// </summary>
        public bool logout()
        {
            bool retval = false;
            string devgen = DeviceController.DeviceController.GetDeviceGeneration(modelName);

            switch (devgen)
            {
                case DeviceController.DeviceController.KX_GEN_WC2:
                    retval = true;
                    break;
                case DeviceController.DeviceController.KX_GEN_WC3:
                    if (_userToken != null)
                    {
                        loginController.Logout(_userToken);
                    }

                    break;
                default:
                    break;
            }

            return retval;
        }

        /// <summary>
        /// Starts a session for the enumeration loops. For WC2, it only stores the name and
        /// password for later requests. For WC3, they are not used: a new token comes from the
        /// login controller and is put on _docBoxControllerWC3_. If that step throws, including
        /// when the controller is null, the result is false.
        /// </summary>
        public bool login(string userName, string userPassword, bool isLocalAuthMode)
        {
            bool retval = false;

            string devgen = DeviceController.DeviceController.GetDeviceGeneration(modelName);

            switch (devgen)
            {
                case DeviceController.DeviceController.KX_GEN_WC2:
                    //fallback to DID
                    userLoginName = userName;
                    userPassword_ = userPassword;
                    retval = true;
                    break;
                case DeviceController.DeviceController.KX_GEN_WC3:
                    try
                    {
                        _userToken = loginController.Login(false).UserToken;
                        _docBoxControllerWC3_.UserToken = _userToken;
                    }
                    catch (Exception ex)
                    {
                        return false;
                    }

                    retval = true;
                    break;
                default:
                    break;
            }

            return retval;
        }

        /// <summary>
        /// Always reports Administrator, so the enumeration loops always log in again after logging
        /// out.
        /// </summary>
        public UserLevelType GetUserLevel()
        {
            return UserLevelType.Administrator;
        }

        /// <summary>
        /// Checks the user login to DocumentBox.
        /// </summary>
        /// <returns>Result of login (succeeded/failed).</returns>
        public RESULT_CODE_TYPE LoginDocBox(String userName, String userPassword, ConnectionLoginInfo.AuthenticateModeValues authMode)
        {
            // Logs the document box controller in to the device and returns a result code instead
            // of throwing. docBoxController must already be set, which the document list methods
            // do just before calling this.
            RESULT_CODE_TYPE resultCode = RESULT_CODE_TYPE.OK;

            // Shows the wait cursor for the call; the finally below resets it on every path.
            Cursor.Current = Cursors.WaitCursor;

            ConnectionInfo currentConnection = DeviceConnection.DeviceConnection.Instance.GetPrimaryConnection(dev_id);

            ipAddress = currentConnection.IpAddress;

            try
            {
                // The connection's SSL setting decides which server form is used, and isSSL
                // records the choice.
                if (currentConnection.getSoapParams().IsUseSSL == true)
                {
                    docBoxController.setServerSsl(modelName, ipAddress);
                    isSSL = true;
                }
                else
                {
                    docBoxController.setServer(modelName, ipAddress);
                    isSSL = false;
                }

                docBoxController.login(userName, userPassword, authMode == ConnectionLoginInfo.AuthenticateModeValues.LOCALAUTH);
                userLoginName = userName;
                userPassword_ = userPassword;
            }
            catch (Fenvevo.Core.Adaptors.Soap.SoapClientException ex)
            {
                Cursor.Current = Cursors.Default;

                resultCode = docBoxController.get_result_code(ex.ErrorCode);
            }
            catch (Exception ex)
            {
                try
                {
                    docBoxController.setServerSsl(modelName, ipAddress);

                    docBoxController.login(userName, userPassword, authMode == ConnectionLoginInfo.AuthenticateModeValues.LOCALAUTH);
                    userLoginName = userName;
                    userPassword_ = userPassword;
                    isSSL = true;
                }
                catch
                {
                    resultCode = RESULT_CODE_TYPE.NETWORK_ERROR;
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;

                // The user level is read even after a failed login; for a plain User, the stored
                // name and password are cleared.
                userLevel = docBoxController.GetUserLevel();

                if (userLevel == UserLevelType.User)
                {
                    userLoginName = "";
                    userPassword_ = "";
                }
            }

            return resultCode;
        }

        /// <summary>
        /// Saves the settings and logs out of the Document Box application. 
        /// </summary>
        /// <returns>Logout operation result.</returns>
        public RESULT_CODE_TYPE LogoutDocBox()
        {
            // Saves the display settings first, then calls stop_login_thread_func before logging
            // out. Errors map to result codes as in LoginDocBox.
            RESULT_CODE_TYPE resultCode = RESULT_CODE_TYPE.OK;

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                SaveChangedSettings();

                docBoxController.stop_login_thread_func();

                docBoxController.logout();
            }
            catch (Fenvevo.Core.Adaptors.Soap.SoapClientException ex)
            {
                Cursor.Current = Cursors.Default;

                resultCode = docBoxController.get_result_code(ex.ErrorCode);
            }
            catch
            {
                resultCode = RESULT_CODE_TYPE.NETWORK_ERROR;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return resultCode;
        }

        /// <summary>
        /// Gets or creates the DocumentBox property group, sets the two display flags and saves the
        /// workspace settings.
        /// </summary>
        private void SaveChangedSettings()
        {
            Properties savedValues = GetDocumentBoxProperties();
            savedValues.Set("DisplayAsThumbnail", isDisplayAsThumbnail);
            savedValues.Set("DisplayAsPreviewPane", isDisplayAsPreviewPane);
            
            Fenvevo.Core.Services.Configuration.Configuration.WorkspaceProperty.Save();
        }

        /// <summary>
        /// When the workspace has no DocumentBox group, one is created and saved with the current
        /// flags before being returned.
        /// </summary>
        private Properties GetDocumentBoxProperties()
        {
            Properties properties = (Properties)Fenvevo.Core.Services.Configuration.Configuration.WorkspaceProperty.Properties.Get("DocumentBox");

            if (properties == null)
            {
                properties = WriteDocumentBoxProperties();
            }

            return properties;
        }

        /// <summary>
        /// The new group is registered under DocumentBox before its two values are set, and then
        /// the workspace settings are saved.
        /// </summary>
        private Properties WriteDocumentBoxProperties()
        {
            PropertyXml documentBoxProperty = new PropertyXml();
            Properties documentBoxPropertySnapShot = new Properties();
            Fenvevo.Core.Services.Configuration.Configuration.WorkspaceProperty.Set("DocumentBox", documentBoxPropertySnapShot);

            documentBoxPropertySnapShot.Set("DisplayAsThumbnail", isDisplayAsThumbnail);
            documentBoxPropertySnapShot.Set("DisplayAsPreviewPane", isDisplayAsPreviewPane);

            Fenvevo.Core.Services.Configuration.Configuration.WorkspaceProperty.Save();

            return documentBoxPropertySnapShot;
        }

        /// <summary>
        /// Slash-separated year, month, day, hour, minute and second text in the form
        /// convertDateDocBox reads. It parses to year 1, first month, first day, 12:00:00, so it
        /// sorts before any later time.
        /// </summary>
        public string GetMinDateDocBox()
        {
            return "01/01/0001/12/0/0";
        }

        /// <summary>
        /// Reads the slash-separated document date form into a DateTime.
        /// </summary>
        public DateTime convertDateDocBox(String created)
        {
            char[] delimiterChars = { '/' };

            // Fields are taken in the order year, month, day, hour, minute, second. Fewer than six
            // throws IndexOutOfRangeException, a non-number throws FormatException, and extra
            // fields are ignored.
            string[] words = created.Split(delimiterChars);

            return new DateTime(
                int.Parse(words[0]), int.Parse(words[1]), int.Parse(words[2]), int.Parse(words[3]), int.Parse(words[4]), int.Parse(words[5])
            );
        }

        #endregion

        /// <summary>
        /// Reads the sub-address property through flowController. It is enabled only when the first
        /// value is exactly "Yes". An empty list throws ArgumentOutOfRangeException.
        /// </summary>
        public void assignValuesFromObjectProperties()
        {
            ListPropertyEntity listEntity = new ListPropertyEntity(-1);

            listEntity.ValuesPropertyId = SUBADDRESS_VALUE;
            flowController.LoadSingleProperty(listEntity);

            List<string> values = listEntity.Values;
            if (values != null && values[0] == "Yes")
            {
                isSubAddressEnable = true;
            }
            else
            {
                isSubAddressEnable = false;
            }
        }

        /// <summary>
        /// Builds the box service address for the generation. WC2 gets its own path on the default
        /// port, and WC3 uses port 9090 with IPv6 hosts in brackets. Any other generation gets the
        /// IPv4-form address built first, whatever the address type.
        /// </summary>
        public string getBoxServiceUrl(string ipAddress, string devgen)
        {
            string hostname = "";

            //For IPv4
            string wsdlurl = "http://" + ipAddress + ":9090/ws/km-wsdl/setting/box_information";

            switch (devgen)
            {
                case DeviceController.DeviceController.KX_GEN_WC2:
                    wsdlurl = "http://" + ipAddress + "/SOAP/BoxService";
                    break;
                case DeviceController.DeviceController.KX_GEN_WC3:

                    // A "%" marks an IPv6 zone index, and the text after it becomes the route; for
                    // example, an address ending in %12 gives route 12. The zone stays inside the
                    // brackets of the returned address.
                    if (ipAddress.Contains("%"))
                    {
                        string route = ipAddress.Substring(ipAddress.IndexOf("%") + 1, ipAddress.Length - ipAddress.IndexOf("%") - 1);

                        //For IPv6
                        hostname = "[" + ipAddress + "]";
                        // A route is added through the ipv6 tool and, if starting that throws,
                        // through netsh. A failure of both is ignored, and the address is returned
                        // anyway.
                        try
                        {
                            ipv6rtu(route);
                        }
                        catch (Exception ex)
                        {
                            try
                            {
                                netshipv6(route);
                            }
                            catch (Exception ex2)
                            {
                            }

                        }

                        return "http://" + hostname + ":9090/ws/km-wsdl/setting/box_information";

                    }
                    else
                    {

                        // Without a zone, any ":" marks IPv6, and the address is put in brackets
                        // for the URL.
                        if (ipAddress.Contains(":"))
                        {
                            //For IPv6
                            hostname = "[" + ipAddress + "]";
                            return "http://" + hostname + ":9090/ws/km-wsdl/setting/box_information";
                        }
                        else
                        {
                            //For IPv4
                            return "http://" + ipAddress + ":9090/ws/km-wsdl/setting/box_information";
                        }
                    }
            }

            return wsdlurl;

        }

        /// <summary>
        /// Accepts only a non-empty route made of letters and digits. For any other route, ipv6rtu
        /// and netshipv6 return without starting a process, so only such text is appended to the
        /// command arguments.
        /// </summary>
        private static bool isSafeRoute(string route)
        {
            return !String.IsNullOrEmpty(route) && route.All(char.IsLetterOrDigit);
        }

        /// <summary>
        /// Asks the ipv6 tool to add a route for the link-local prefix on the interface named by
        /// route.
        /// </summary>
        private static void ipv6rtu(string route)
        {
            if (!isSafeRoute(route))
            {
                return;
            }

            // Starts the tool hidden, waits 500 ms and calls Close, which releases the Process
            // object without waiting for the tool to finish or stopping it.
            System.Diagnostics.Process p = new System.Diagnostics.Process();

            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

            p.StartInfo.FileName = "ipv6";
            p.StartInfo.Arguments = "rtu fe80::/64 " + route;

            p.Start();
            System.Threading.Thread.Sleep(500);
            p.Close();

        }

        /// <summary>
        /// Same steps as ipv6rtu, with netsh's add route command for the same prefix and interface.
        /// </summary>
        private static void netshipv6(string route)
        {
            if (!isSafeRoute(route))
            {
                return;
            }

            System.Diagnostics.Process p = new System.Diagnostics.Process();

            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

            p.StartInfo.FileName = "netsh";
            p.StartInfo.Arguments = "interface ipv6 add route fe80::/64 " + route;

            p.Start();
            System.Threading.Thread.Sleep(500);
            p.Close();

        }
    }
}
