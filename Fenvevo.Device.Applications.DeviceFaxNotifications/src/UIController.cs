/*
 * Backs a per-device fax notification dialog: it opens the dialog, keeps each device's
 * notification choices in an XML file under the user's application-data folder, and reads the
 * device's fax boxes and their documents over SOAP. Both constructors resolve the device, its
 * model names and its primary connection, then read two device properties through FlowController.
 * The box and document queries branch on a generation string, WC2 or WC3. For WC3 each query
 * creates an enumeration on the device, polls it for information, then destroys it. getFaxBoxList
 * must run before the document-list and Login/Logout methods, because it creates the document-box
 * controllers and the WC3 user token they use. The XML helpers each load and save the whole file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Adaptors.Snmp;
using Fenvevo.Core.Adaptors.Soap;
using Fenvevo.Core.Launcher;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.Soap;
using Fenvevo.Core.Services.Soap.AuthenticationAuthorization;
using Fenvevo.Core.Services.Soap.DeviceSettingManagement.DocumentBoxInformation;
using Fenvevo.Core.Workbench;

using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;
using Fenvevo.Device.Applications.DeviceInfo;
using Fenvevo.Device.Controllers.DocumentBoxController;
using Fenvevo.Device.Controllers.DocumentBoxController.ValueObjects;
using Fenvevo.Device.Controllers.LoginController;
using Fenvevo.Device.Data.DeviceInfoData;
using Fenvevo.Device.Services.DeviceConnection;
using Fenvevo.Device.Services.DeviceConnection.ValueObjects;
using Fenvevo.Device.Services.DeviceSettings;

using ICSharpCode.Core;
using log4net;

using RESULT_CODE_TYPE = Fenvevo.Core.Services.Soap.DeviceSettingManagement.DocumentBoxInformation.RESULT_CODE_TYPE;

namespace Fenvevo.Device.Applications.DeviceFaxNotifications
{
    /// <summary>
    /// Disposing an instance closes its two reset events and disposes the dialog held in the shared
    /// static notifForms, which may have been set by another instance.
    /// </summary>
    public class UIController : IDisposable
    {
        /// <summary>
        /// Static, so every UIController shares one dialog reference; Start assigns it, NotifsForm
        /// replaces it, and Dispose on any instance disposes whatever it holds at that moment.
        /// </summary>
        protected static DeviceNotifications notifForms;
        private static readonly ILog Log = LogManager.GetLogger("remotefax.log");

        /// <summary>
        /// Adaptor settings of the device's primary connection, set only when the device id is
        /// non-empty; IpAddress reads the SNMP address from it, so with no device id that property
        /// throws.
        /// </summary>
        private AdaptorParams adaptorParams;

        private string displayModelName;
        private string basedModelName;
        private string deviceId;
        /// <summary>
        /// Folder of the notification settings file; it keeps its trailing backslash because the
        /// file methods join it to filename by plain concatenation, not Path.Combine.
        /// </summary>
        public string path;
        public string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        public const int FLAG_PARAM = 0x200000;        /* フラグ(Param) */
        public const int DEVICE_START_ID = 5000;
        public const int FLAG_ATTRIB = 0x100000;
        /// <summary>
        /// Both events start unsignalled in each constructor and are closed in Dispose.
        /// </summary>
        private ManualResetEvent eventStopPopulatingThread;
        private ManualResetEvent eventPopulatingThreadStopped;
        /// <summary>
        /// Assigned only inside getFaxBoxList; Login, Logout and GetCurrentUserAccess call through
        /// it, so getFaxBoxList has to have run first on this instance.
        /// </summary>
        private IDocumentBoxController docBoxController = null;
        private List<String> deviceList;
        private String ipAddress;
        private String modelName;
        private String documentBoxCaption;
        /// <summary>
        /// userLoginName and userPassword_ are refreshed by the list methods, login and Login, and
        /// WC2 list calls pass them on every request; Login blanks both when the device reports no
        /// user level.
        /// </summary>
        private string userID;
        private string userLoginName;
        private string userPassword_;
        private UserLevelType userLevel = UserLevelType.None;

        public bool isSubAddressEnable = false;
        public bool isFAXMemoryRXSupported = false;
        private bool isCorrectKmWsdlVersion;
        private bool isDisplayAsThumbnail = false;
        private bool isDisplayAsPreviewPane = false;
        private FlowController flowController;

        /// <summary>
        /// WC3 session token: login and getFaxBoxList fill it and hand it to the WC3 controller,
        /// and logout clears it, so a second logout with no token returns false without contacting
        /// the device.
        /// </summary>
        private USERTOKEN_ENTRY _userToken = null;


        /// <summary>
        /// getFaxBoxList creates the WC3 controller in its WC3 branch and the WC2 controller in its
        /// WC2 branch; the document-list methods and login expect the matching one to exist
        /// already.
        /// </summary>
        public DocumentBoxControllerWC3 _docBoxControllerWC3_ = null;
        public DocumentBoxControllerWC2 _docBoxControllerWC2_ = null;
        ILoginController loginController;
        private String tempPath;
        private bool isSSL;
        /// <summary>
        /// Address taken from the SNMP adaptor parameters; Start shows it in the dialog title.
        /// </summary>
        public string IpAddress
        {
            get { return this.adaptorParams.AdaptorSnmpParams.Address; }
        }
        public String DeviceId
        {
            get
            {
                return deviceId;
            }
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
        public enum DocumentType
        {
            DATA_FROM_OTHER,
            DATA_FROM_HOST,
            COMBINED_DOCUMENT
        };
        /// <summary>
        /// The first two ids are loaded through FlowController in assignValuesFromObjectProperties.
        /// </summary>
        private const int SUBADDRESS_VALUE = 0x201C17;
        private const int FAXMEMRX_VALUE = 0x10185F;
        private const int FAXBOXDOCSIZEENABLE = 0x201C26;
        /// <summary>
        /// Takes the device from the first item selected in the workbench's active manager view, so
        /// an empty selection throws from the index before anything else runs.
        /// </summary>
        public UIController()
        {
            List<String> newDeviceList = WorkbenchForm.Instance.ActiveManagerView.SelectedItemIds;
            this.deviceId = newDeviceList[0];
            // Path.Combine on the roaming application-data folder with a relative part ending in a
            // backslash, so the stored path also ends in one.
            this.path = Path.Combine(appDataPath, "Jalrovik\\Remote FAX\\Workspace\\Notifications\\");
            // With a null or empty id the model names and adaptorParams stay null; the event and
            // FlowController setup below still runs.
            if (this.deviceId != null && !string.Empty.Equals(this.deviceId))
            {
                this.displayModelName = DeviceInfo.DeviceInfo.Instance.GetDevicePropertyByDeviceId(this.deviceId, "MODEL_NAME");
                this.basedModelName = DeviceInfo.DeviceInfo.Instance.GetDevicePropertyByDeviceId(this.deviceId, "BASE_MODEL_NAME");
                // Devices without a separate base model name use the display model name as their
                // base.
                if (String.IsNullOrEmpty(this.basedModelName)) this.basedModelName = this.displayModelName;

                DeviceConnection deviceConnection = DeviceConnection.Instance;
                ConnectionInfo connection = deviceConnection.GetPrimaryConnection(this.deviceId);
                this.adaptorParams = connection.GetAdaptorParams();
            }
            this.eventStopPopulatingThread = new ManualResetEvent(false);
            this.eventPopulatingThreadStopped = new ManualResetEvent(false);


            // FlowController must exist before assignValuesFromObjectProperties, which loads
            // properties through it.
            this.flowController = new FlowController(this.deviceId);

            assignValuesFromObjectProperties();
        }
        /// <summary>
        /// Refreshes isSubAddressEnable and isFAXMemoryRXSupported from the device each call; the
        /// first property is judged by its value, the second by its access level.
        /// </summary>
        public void assignValuesFromObjectProperties()
        {
            // ValuesPropertyId tells LoadSingleProperty which property's values to place in
            // Values.
            ListPropertyEntity subAddressEnable = new ListPropertyEntity(-1);
            subAddressEnable.ValuesPropertyId = SUBADDRESS_VALUE;
            this.flowController.LoadSingleProperty(subAddressEnable);

           

            List<String> values = subAddressEnable.Values;
            // Only an exact first value of "Yes" sets the flag: Values of ["Yes"] gives true,
            // while null, ["No"] or ["yes"] give false since the comparison is case-sensitive.
            if (values != null && values[0] == "Yes")
            {
                this.isSubAddressEnable = true;
            }
            else
            {
                this.isSubAddressEnable = false;
            }

           
            // Here PropertyAccessID is set instead, so the load fills Access rather than Values.
            ListPropertyEntity faxMemorySupport = new ListPropertyEntity(-1);
            faxMemorySupport.PropertyAccessID = FAXMEMRX_VALUE;
            this.flowController.LoadSingleProperty(faxMemorySupport);
            // READ_ONLY access counts as supported; every other access level gives false.
            if (faxMemorySupport.Access == PropertyEntity.PropertyAccess.READ_ONLY)
            {
                this.isFAXMemoryRXSupported = true;
            }
            else
            {
                this.isFAXMemoryRXSupported = false;
            }

         

        }
        /// <summary>
        /// Same setup as the parameterless constructor, but for an explicit device id instead of
        /// the current workbench selection.
        /// </summary>
        public UIController(String deviceId)
        {
            this.deviceId = deviceId;
            this.path = Path.Combine(appDataPath, "Jalrovik\\Remote FAX\\Workspace\\Notifications\\");
            if (this.deviceId != null && !string.Empty.Equals(this.deviceId))
            {
                this.displayModelName = DeviceInfo.DeviceInfo.Instance.GetDevicePropertyByDeviceId(this.deviceId, "MODEL_NAME");
                this.basedModelName = DeviceInfo.DeviceInfo.Instance.GetDevicePropertyByDeviceId(this.deviceId, "BASE_MODEL_NAME");
                if (String.IsNullOrEmpty(this.basedModelName)) this.basedModelName = this.displayModelName;

                DeviceConnection deviceConnection = DeviceConnection.Instance;
                ConnectionInfo connection = deviceConnection.GetPrimaryConnection(this.deviceId);
                this.adaptorParams = connection.GetAdaptorParams();
            }
            this.eventStopPopulatingThread = new ManualResetEvent(false);
            this.eventPopulatingThreadStopped = new ManualResetEvent(false);

            this.flowController = new FlowController(this.deviceId);

            assignValuesFromObjectProperties();
        }

        /// <summary>
        /// Element names of the notification settings file; createXML, updateAppend,
        /// updateModifyExisting and the lookups all use these fields, so changing one makes entries
        /// already written with the old name unreadable by the lookups.
        /// </summary>
        public string filename = "NotificationSettings.xml";
        public String allDevicesnode = "allDevices";
        public String devicenode = "device";
        public String deviceIDnode = "deviceID";
        public String notificationSettingnode = "notificationSetting";
        public String printOutEnablednode = "printOutEnabled";
        public String FAXboxEnablednode = "FAXboxEnabled";
        public String FAXboxNumbernode = "FAXboxNumber";
        public String FAXboxNamenode = "FAXboxName";
        public String FAXboxPasswordnode = "FAXboxPassword";
        public String FaxRXEnablednode = "FAXRXEnabled";
        /// <summary>
        /// Opens the notification dialog for this device, or brings an already open one for the
        /// same device to the front instead of opening a second.
        /// </summary>
        public void Start()
        {
            IWindowManager windowManager = WindowManager.Instance();
            // The key combines the dialog type with the device id, so each device can have its own
            // dialog.
            String dialogKey = windowManager.GenerateKey(typeof(DeviceNotifications), this.deviceId);
            LauncherAppContext appContext = new LauncherAppContext(null, LaunchPad.Instance.Launchers, null);
            // The splash screen is closed before any dialog is shown or reactivated.
            appContext.CloseSplashScreen();

            Form form = windowManager.GetDialogWindow(dialogKey);
            // An existing dialog is restored from minimized before activation so it becomes
            // visible.
            if (form != null)
            {
                if (form.WindowState == FormWindowState.Minimized)
                    form.WindowState = FormWindowState.Normal;

                form.Activate();
            }
            else
            {
                // When the window manager reports the open-window limit reached, nothing is
                // opened.
                if (!windowManager.IsMaximumWindowsOpenedWithoutMessageRemoteFax(typeof(DeviceNotifications)))
                {
                    path = Path.Combine(appDataPath, "Jalrovik\\Remote FAX\\Workspace\\Notifications\\");
                    notifForms = new DeviceNotifications(this, dialogKey);
                    

                    notifForms.Text = this.GetLocalizedString("menu_device_notifs") + " (" + IpAddress + ")";
                    windowManager.CenterFormTo(notifForms, WorkbenchForm.Instance);

                    notifForms.ToCenterWith = WorkbenchForm.Instance;
                    // The close and shown handlers plus the FormCount increment let the launcher
                    // context track this window.
                    notifForms.Closed += new EventHandler(appContext.OnFormClosed);
                    notifForms.Shown += new EventHandler(appContext.OnFormShown);
                    appContext.FormCount++;
                    // ShowDialog blocks until the user closes the dialog, and the form is disposed
                    // straight after, while notifForms still refers to it.
                    notifForms.ShowDialog(WorkbenchForm.Instance);
                    notifForms.Dispose();

                }
            }
        }

        public string DisplayModelName
        {
            get
            {
                return this.displayModelName;
            }
        }

        public string BasedModelName
        {
            get
            {
                return this.basedModelName;
            }
        }

        



        /// <summary>
        /// Looks the key up through ICSharpCode.Core.ResourceService.
        /// </summary>
        public string GetLocalizedString(string key)
        {
            try
            {
                return ICSharpCode.Core.ResourceService.GetString(key);
            }
            catch (Exception ex)
            {
                return ICSharpCode.Core.ResourceService.GetString(key);
            }
        }

        /// <summary>
        /// Disposes the shared dialog if one is set, then closes both reset events.
        /// </summary>
        public void Dispose()
        {
            if (notifForms != null)
                notifForms.Dispose();
            this.eventStopPopulatingThread.Close();
            this.eventPopulatingThreadStopped.Close();
        }


        /// <summary>
        /// Rereads both model names on every call, so the result follows the device's current
        /// properties; the base name, or the display name when the base is empty, is mapped through
        /// PropertyControllerBase.
        /// </summary>
        public DeviceGeneration GetDeviceGeneration()
        {
            this.displayModelName = DeviceInfo.DeviceInfo.Instance.GetDevicePropertyByDeviceId(this.deviceId, "MODEL_NAME");
            this.basedModelName = DeviceInfo.DeviceInfo.Instance.GetDevicePropertyByDeviceId(this.deviceId, "BASE_MODEL_NAME");
            if (String.IsNullOrEmpty(this.basedModelName)) this.basedModelName = this.displayModelName;
            return PropertyControllerBase.GetDeviceGeneration(this.basedModelName);
        }
        /// <summary>
        /// Lets the dialog register itself as the shared notifForms instance.
        /// </summary>
        internal DeviceNotifications NotifsForm
        {
            set
            {
                notifForms = value;
            }
        }

       
        /// <summary>
        /// Writes a settings file holding only this device's entry: creating the writer replaces
        /// any existing file, so entries of other devices are lost; updateAppend and
        /// updateModifyExisting change an existing file instead.
        /// </summary>
        public void createXML(bool isNotificationSettingEnabled, bool isprintout, bool isfaxbox, bool isFaxrx, string faxBoxNumber, string faxboxname, string password)
        {

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = false;
            settings.ConformanceLevel = ConformanceLevel.Document;
            settings.CloseOutput = false;

            MemoryStream memStream = new MemoryStream();


            // Creating the folder first keeps the writer constructor from failing on the first
            // save.
            if (!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(path);

            // A null encoding makes XmlTextWriter write UTF-8; with no WriteStartDocument call the
            // file has no XML declaration.
            XmlTextWriter writer = new XmlTextWriter(path + filename, null);

            writer.Formatting = Formatting.Indented;
            // Produces allDevices containing one device element whose children are deviceID,
            // notificationSetting, printOutEnabled, FAXboxEnabled, FAXboxNumber, FAXboxName,
            // FAXboxPassword and FAXRXEnabled, with booleans written as "True" or "False".
            writer.WriteStartElement(allDevicesnode);
            {
                writer.WriteStartElement(devicenode);
                {
                    writer.WriteElementString(deviceIDnode, DeviceId);
                    writer.WriteElementString(notificationSettingnode, isNotificationSettingEnabled.ToString());
                    writer.WriteElementString(printOutEnablednode, isprintout.ToString());
                    writer.WriteElementString(FAXboxEnablednode, isfaxbox.ToString());
                    writer.WriteElementString(FAXboxNumbernode, faxBoxNumber);
                    writer.WriteElementString(FAXboxNamenode, faxboxname);
                    writer.WriteElementString(FAXboxPasswordnode, password);
                    writer.WriteElementString(FaxRXEnablednode, isFaxrx.ToString());
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.Flush();
            // Dispose closes the file, so the flushed content is complete on disk before the
            // method returns.
            writer.Dispose();

        }

        /// <summary>
        /// Returns this device's stored settings keyed by child element name, for example
        /// "printOutEnabled" mapped to "True"; Single throws when the file has no entry or more
        /// than one entry for the device id.
        /// </summary>
        public Dictionary<string, string> readFromXML()
        {

            XDocument doc = XDocument.Load(path + filename);

            var item = doc.Descendants(devicenode).Single(r => r.Element(deviceIDnode).Value == DeviceId);

            // Keys are local names, so the deviceID element is also in the result; ToDictionary
            // would throw if an entry held the same child name twice.
            return item.Elements().ToDictionary(x => x.Name.LocalName, x => x.Value);



        }
        /// <summary>
        /// True when at least one device element carries this device id; the file must exist and
        /// parse, because XDocument.Load throws otherwise.
        /// </summary>
        public bool checkifExisting()
        {
            XDocument doc = XDocument.Load(path + filename);
            List<XElement> items = doc.Descendants(devicenode)
              .Where(c => c.Element(deviceIDnode).Value == DeviceId).ToList();

            if (items.Count > 0)
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Overwrites all seven settings of this device's single entry and saves; each child
        /// element must already exist, and the changed device element is returned.
        /// </summary>
        public object updateModifyExisting(bool isNotificationSettingEnabled, bool isprintout, bool isfaxbox, bool isFaxrx, string faxnumber, string faxboxname, string password)
        {
            XDocument doc = XDocument.Load(path + filename);
            XElement element = doc.Descendants(devicenode).Single(r => r.Element(deviceIDnode).Value == DeviceId);

            element.Element(notificationSettingnode).Value = isNotificationSettingEnabled.ToString();
            element.Element(printOutEnablednode).Value = isprintout.ToString();
            element.Element(FAXboxEnablednode).Value = isfaxbox.ToString();
            element.Element(FAXboxNumbernode).Value = faxnumber;
            element.Element(FAXboxNamenode).Value = faxboxname;
            element.Element(FAXboxPasswordnode).Value = password;
            element.Element(FaxRXEnablednode).Value = isFaxrx.ToString();
            doc.Save(path + filename);
            return element;

        }
        /// <summary>
        /// Adds a new device entry under the first allDevices element and saves; no existing entry
        /// is checked, so appending twice for one device leaves two entries, after which
        /// readFromXML and updateModifyExisting throw from Single.
        /// </summary>
        public void updateAppend(bool isNotificationSettingEnabled, bool isprintout, bool isfaxbox, bool isFaxrx, string faxnumber, string faxboxname, string password)
        {
            XDocument doc = XDocument.Load(path + filename);

            doc.Elements(allDevicesnode)
                .First()
                .Add(new XElement(devicenode,

                   new XElement(deviceIDnode, DeviceId),
                   new XElement(notificationSettingnode, isNotificationSettingEnabled.ToString()),
                   new XElement(printOutEnablednode, isprintout.ToString()),
                   new XElement(FAXboxEnablednode, isfaxbox.ToString()),
                   new XElement(FAXboxNumbernode, faxnumber),
                   new XElement(FAXboxNamenode, faxboxname),
                   new XElement(FAXboxPasswordnode, password),
                   new XElement(FaxRXEnablednode, isFaxrx.ToString())));


            doc.Save(path + filename);



        }
        /// <summary>
        /// Removes every entry for this device id and saves; with no match the file is written back
        /// unchanged.
        /// </summary>
        public void deleteDevice()
        {
            XDocument doc = XDocument.Load(path + filename);

            doc.Descendants(devicenode).Where(r => r.Element(deviceIDnode).Value == DeviceId).Remove();

            doc.Save(path + filename);


        }


      

        /// <summary>
        /// Reads the device's FAX boxes, or returns null when SUPPORT_USER_LIST is not exactly
        /// "Yes" or the generation is neither WC2 nor WC3; it also creates the login controller,
        /// document-box controllers and WC3 token that the later methods depend on.
        /// </summary>
        public BoxListValue getFaxBoxList()
        {

            String value = DeviceInfo.DeviceInfo.Instance.GetDevicePropertyByDeviceId(this.deviceId, "SUPPORT_USER_LIST");
            BoxListValue boxListValues = null;

         


            if (value !=null && value == "Yes")
            {

                DeviceConnection deviceConnection = DeviceConnection.Instance;
                ConnectionInfo connection = deviceConnection.GetPrimaryConnection(this.deviceId);
                // The corrected model name picks the generation string that chooses the branch
                // below; logout and login recompute the generation from this same field.
                modelName = DeviceInfoMemoryDB.GetCorrectModelName(this.deviceId);
                string deviceGeneration = Fenvevo.Device.Controllers.DeviceController.DeviceController.GetDeviceGeneration(this.modelName);
                SnmpParams snmpParams = connection.getSnmpParams();

                // logout and login use this controller for WC3 token handling.
                loginController = LoginController.GetLoginController(this.adaptorParams, this.modelName, string.Empty);

                this.ipAddress = connection.IpAddress;

                UserValue userValue = new UserValue(connection.Login.UserAccessLogin, connection.Login.UserAccessPassword);
                this.isCorrectKmWsdlVersion = connection.GetAdaptorParams().AdaptorSoapParams.
                    CheckSystemVersion(SoapParams.FeatureList.CONFIRMATION_BOX);
                // For scoped IPv6 addresses this call can also run route commands before returning
                // the URL.
                String boxListWSDL = this.getBoxServiceUrl(this.ipAddress, deviceGeneration);

                //for widecel 2 soap main login
               
                this.userLoginName = connection.Login.UserAccessLogin;
                this.userPassword_ = connection.Login.UserAccessPassword;

               
                switch (deviceGeneration)
                {
                    case "WC2":
                        {
                            // WC2: Login connects docBoxController to the device, then the WC2
                            // controller fetches the local box list with the stored credentials.
                            docBoxController = DocumentBoxController.GetController(this.modelName, connection.GetAdaptorParams(), false);
                            Login(userValue.UserLogin, userValue.UserPassword, connection.Login.AuthenticateMode);
                            _docBoxControllerWC2_ = new DocumentBoxControllerWC2();

                            boxListValues = (BoxListValue)_docBoxControllerWC2_.getBoxList(this.userLoginName, this.userPassword_, BoxKindWithAll.Local);
                        }
                        break;
                    case "WC3":
                        {

                            docBoxController = DocumentBoxController.GetController(this.modelName, connection.GetAdaptorParams(), false);
                            _docBoxControllerWC3_ = new DocumentBoxControllerWC3();

                    
                            // The WC3 token is taken first and given to the WC3 controller, along
                            // with the temp folder and service URL, before Login connects
                            // docBoxController.
                            this._userToken = loginController.Login(false).UserToken;


                            _docBoxControllerWC3_.UserToken = this._userToken;
                            _docBoxControllerWC3_.setTempPath(this.tempPath + "\\");
                            _docBoxControllerWC3_.SetServer(boxListWSDL);
                            Login(userValue.UserLogin, userValue.UserPassword, connection.Login.AuthenticateMode);


                            create_box_enumerationRequest box_enum_req = new create_box_enumerationRequest();
                            create_box_enumerationResponse box_enum_res = new create_box_enumerationResponse();
                            get_box_informationRequest box_info_req = new get_box_informationRequest();
                            get_box_informationResponse box_info_res;
                            destroy_box_enumerationRequest box_destroy_req = new destroy_box_enumerationRequest();

                            box_enum_req.type = BOX_TYPE.FAX;

                            box_enum_req.range = 0;

                            bool isErrorBoxList = false;

                            try
                            {

                                // The device answers GENERATE_NEW_INFO while it prepares the
                                // enumeration; the request repeats every 5 seconds until another
                                // result comes back, with no retry limit.
                                do
                                {
                                    box_enum_res = this._docBoxControllerWC3_.create_box_enumeration(box_enum_req);
                                    if (box_enum_res.result == RESULT_CODE_TYPE.GENERATE_NEW_INFO)
                                    {
                                        Thread.Sleep(TimeSpan.FromSeconds(5));
                                    }
                                } while (box_enum_res.result == RESULT_CODE_TYPE.GENERATE_NEW_INFO);
                            }
                            catch (Exception exc)
                            {
                                // Marks the failure so the finally block skips the information
                                // step, and rethrows the original exception.
                                isErrorBoxList = true;
                                throw;
                            }
                            finally
                            {
                                // Runs only after a successful enumeration: poll the box
                                // information every 300 ms while the device answers
                                // REFFERENCE_LATER, destroy the enumeration, then wrap the last
                                // response.
                                if (!isErrorBoxList)
                                {
                                    box_info_req.enumeration = box_enum_res.enumeration;
                                    do
                                    {
                                        box_info_res = this._docBoxControllerWC3_.get_box_information(box_info_req);
                                        if (box_info_res.result == RESULT_CODE_TYPE.REFFERENCE_LATER)
                                        {
                                            Thread.Sleep(300);
                                        }
                                    } while (box_info_res.result == RESULT_CODE_TYPE.REFFERENCE_LATER);

                                    // The enumeration is destroyed only after its information has
                                    // been read, since the information request refers to it.
                                    box_destroy_req.enumeration = box_enum_res.enumeration;
                                    this._docBoxControllerWC3_.destroy_box_enumeration(box_destroy_req);

                                    boxListValues = new BoxListValue(box_info_res);
                                }
                            }

                            break;
                        }
                    // Unknown generations give null.
                    default:
                        boxListValues = null;
                        break;
                }

            }



            return boxListValues;

        }


        /// <summary>
        /// Lists the documents of one FAX box: null when SUPPORT_USER_LIST is not "Yes", for
        /// unknown generations, or for WC3 with a box kind other than Local; the WC2 branch uses
        /// the WC2 controller created by getFaxBoxList.
        /// </summary>
        public DocumentListValue getFAXBOXDocList(BoxKind boxKind, String boxNumber, String boxPassword)
        {
            DocumentListValue retVal = null;

            String value = DeviceInfo.DeviceInfo.Instance.GetDevicePropertyByDeviceId(this.deviceId, "SUPPORT_USER_LIST");

            if (value != null && value == "Yes")
            {

                DeviceConnection deviceConnection = DeviceConnection.Instance;
                ConnectionInfo connection = deviceConnection.GetPrimaryConnection(this.deviceId);
                modelName = DeviceInfoMemoryDB.GetCorrectModelName(this.deviceId);


                string deviceGeneration = Fenvevo.Device.Controllers.DeviceController.DeviceController.GetDeviceGeneration(this.modelName);
                SnmpParams snmpParams = connection.getSnmpParams();

                loginController = LoginController.GetLoginController(this.adaptorParams, this.modelName, string.Empty);

                this.ipAddress = connection.IpAddress;

                UserValue userValue = new UserValue(connection.Login.UserAccessLogin, connection.Login.UserAccessPassword);
                this.isCorrectKmWsdlVersion = connection.GetAdaptorParams().AdaptorSoapParams.
                    CheckSystemVersion(SoapParams.FeatureList.CONFIRMATION_BOX);
                String boxListWSDL = "http://" + ipAddress + ":9090/ws/km-wsdl/setting/box_information";

                //for widecel 2 soap main login

                this.userLoginName = connection.Login.UserAccessLogin;
                this.userPassword_ = connection.Login.UserAccessPassword;


                switch (deviceGeneration)
                {
                    case "WC2":
                        {
                            retVal = _docBoxControllerWC2_.getDocList(userLoginName, userPassword_, boxKind, boxNumber, boxPassword);
                        }
                        break;
                    case "WC3":
                        {
                            // Only local boxes are handled for WC3; any other kind leaves retVal
                            // null.
                            if (boxKind == BoxKind.Local)
                            {
                                create_document_enumerationRequest create_enum_req = new create_document_enumerationRequest();
                                create_enum_req.identification_information = new BOX_IDENTIFICATION_INFORMATION_ENTRY();

                                // The box number must be a decimal integer string; anything else
                                // makes int.Parse throw.
                                create_enum_req.identification_information.number = int.Parse(boxNumber);

                                if (boxKind == BoxKind.Local)
                                {
                                    create_enum_req.identification_information.type = BOX_TYPE.FAX;
                                }
                                create_enum_req.identification_information.password = boxPassword;
                                create_enum_req.range = 0;

                                create_document_enumerationResponse create_enum_res;
                                UserLevelType _userLevel;
                                // Each attempt logs out and, since GetUserLevel always reports
                                // GeneralUser, logs in again, so every enumeration request runs on
                                // a fresh token; GENERATE_NEW_INFO waits 5 seconds and retries
                                // without limit.
                                do
                                {
                                    this.logout();
                                    _userLevel = this.GetUserLevel();
                                    if (_userLevel == UserLevelType.Administrator || _userLevel == UserLevelType.GeneralUser)
                                    {
                                        this.login(connection.Login.UserAccessLogin, connection.Login.UserAccessPassword,true);
                                    }

                                    create_enum_res = this._docBoxControllerWC3_.create_document_enumeration(
                                        create_enum_req);

                                    if (create_enum_res.result == RESULT_CODE_TYPE.GENERATE_NEW_INFO)
                                    {
                                        Thread.Sleep(TimeSpan.FromSeconds(5));
                                    }
                                } while (create_enum_res.result == RESULT_CODE_TYPE.GENERATE_NEW_INFO);

                                // An unsupported result is turned into a SoapClientException built
                                // from a fixed fault document, the same exception type Login
                                // catches from the device layer.
                                if (create_enum_res.result == RESULT_CODE_TYPE.NOT_SUPPORTED)// id result code unsupported
                                {
                                    // Prompt message has not been defined, soap client exception will be thrown by the application manually

                                    XmlDocument responseXml = new XmlDocument();
                                    responseXml.LoadXml("<error><Body><Fault><faultcode></faultcode><detail><mfp><errorcode>5</errorcode><errormsg></errormsg></mfp></detail></Fault></Body></error>");
                                    SoapClientException retException = new SoapClientException(responseXml);
                                    throw retException;
                                }

                                get_document_informationRequest info_req = new get_document_informationRequest();
                                get_document_informationResponse info_res;
                                destroy_document_enumerationRequest destroy_enum_req = new destroy_document_enumerationRequest();




                                info_req.enumeration = create_enum_res.enumeration;
                                // While the device answers REFFERENCE_LATER the information
                                // request repeats every 300 ms, without limit.
                                do
                                {
                                    info_res = this._docBoxControllerWC3_.get_document_information(info_req);

                                    if (info_res.result == RESULT_CODE_TYPE.REFFERENCE_LATER)
                                    {
                                        Thread.Sleep(300);
                                    }
                                } while (info_res.result == RESULT_CODE_TYPE.REFFERENCE_LATER);


                                // Destroyed after reading, then the entries are adjusted and
                                // wrapped.
                                destroy_enum_req.enumeration = create_enum_res.enumeration;
                                this._docBoxControllerWC3_.destroy_document_enumeration(destroy_enum_req);

                                if (info_res.document_information != null && info_res.document_information.Length > 0)
                                {
                                    foreach (BOX_DOCUMENT_ENTRY entry in info_res.document_information)
                                    {
                                        // The device stores the year as an offset from 1900 and a
                                        // zero-based month, so a month of 0 becomes 1; the entries
                                        // are changed in place before DocumentListValue is built.
                                        entry.common.register_date.year += 1900;
                                        entry.common.register_date.month += 1;
                                    }
                                }

                                retVal = new DocumentListValue(info_res);
                            }
                        }
                        break;
                    default:
                        retVal = null;
                        break;
                }
            }


            return (retVal);

        }

        /// <summary>
        /// Lists the documents of the FAX reception box; the structure matches getFAXBOXDocList,
        /// but WC3 only serves BoxKind.FaxRx, the enumeration takes no box identity or password,
        /// and there is no NOT_SUPPORTED check.
        /// </summary>
        public DocumentListValue getFAXRXDocList(BoxKind boxKind, String boxNumber, String boxPassword)
        {
            DocumentListValue retVal = null;

            String value = DeviceInfo.DeviceInfo.Instance.GetDevicePropertyByDeviceId(this.deviceId, "SUPPORT_USER_LIST");


            if (value != null && value == "Yes")
            {
                DeviceConnection deviceConnection = DeviceConnection.Instance;
                ConnectionInfo connection = deviceConnection.GetPrimaryConnection(this.deviceId);
                modelName = DeviceInfoMemoryDB.GetCorrectModelName(this.deviceId);
                string deviceGeneration = Fenvevo.Device.Controllers.DeviceController.DeviceController.GetDeviceGeneration(this.modelName);
                SnmpParams snmpParams = connection.getSnmpParams();

                loginController = LoginController.GetLoginController(this.adaptorParams, this.modelName, string.Empty);

                this.ipAddress = connection.IpAddress;

                UserValue userValue = new UserValue(connection.Login.UserAccessLogin, connection.Login.UserAccessPassword);
                this.isCorrectKmWsdlVersion = connection.GetAdaptorParams().AdaptorSoapParams.
                    CheckSystemVersion(SoapParams.FeatureList.CONFIRMATION_BOX);
                String boxListWSDL = "http://" + ipAddress + ":9090/ws/km-wsdl/setting/box_information";

                //for widecel 2 soap main login

                this.userLoginName = connection.Login.UserAccessLogin;
                this.userPassword_ = connection.Login.UserAccessPassword;


                switch (deviceGeneration)
                {
                    case "WC2":
                        {
                            retVal = _docBoxControllerWC2_.getDocList(userLoginName, userPassword_, boxKind, boxNumber, boxPassword);
                        }
                        break;
                    case "WC3":
                        {

                            if (boxKind == BoxKind.FaxRx)
                            {
                               

                                create_confirmationbox_document_enumerationRequest create_enum_req = new create_confirmationbox_document_enumerationRequest();

                                create_enum_req.range = 0;
                                create_confirmationbox_document_enumerationResponse create_enum_res;
                                Fenvevo.Device.Controllers.DocumentBoxController.UserLevelType _userLevel;
                                // Same logout, login and 5-second GENERATE_NEW_INFO retry as the
                                // FAX box listing.
                                do
                                {
                                    this.logout();

                                    _userLevel = this.GetUserLevel();

                                    if (_userLevel == Fenvevo.Device.Controllers.DocumentBoxController.UserLevelType.Administrator || _userLevel == Fenvevo.Device.Controllers.DocumentBoxController.UserLevelType.GeneralUser)
                                    {
                                        this.login(connection.Login.UserAccessLogin, connection.Login.UserAccessPassword, true);
                                        
                                    }

                                    create_enum_res = this._docBoxControllerWC3_.create_confirmationbox_document_enumeration(create_enum_req);

                                    if (create_enum_res.result == RESULT_CODE_TYPE.GENERATE_NEW_INFO)
                                    {
                                        Thread.Sleep(TimeSpan.FromSeconds(5));

                                    }
                                } while (create_enum_res.result == RESULT_CODE_TYPE.GENERATE_NEW_INFO);

                                get_confirmationbox_document_informationRequest info_req = new get_confirmationbox_document_informationRequest();
                                get_confirmationbox_document_informationResponse info_res;
                                destroy_confirmationbox_document_enumerationRequest destroy_enum_req = new destroy_confirmationbox_document_enumerationRequest();


                                info_req.enumeration = create_enum_res.enumeration;
                                // Polls every 300 ms while REFFERENCE_LATER comes back, then
                                // destroys the enumeration.
                                do
                                {
                                    info_res = this._docBoxControllerWC3_.get_confirmationbox_document_information(info_req);

                                    if (info_res.result == RESULT_CODE_TYPE.REFFERENCE_LATER)
                                    {
                                        Thread.Sleep(300);
                                    }
                                } while (info_res.result == RESULT_CODE_TYPE.REFFERENCE_LATER);


                                destroy_enum_req.enumeration = create_enum_res.enumeration;
                                this._docBoxControllerWC3_.destroy_confirmationbox_document_enumeration(destroy_enum_req);

                                if (info_res.document_information != null && info_res.document_information.Length > 0)
                                {
                                    foreach (CONFIRMATIONBOX_DOCUMENT_ENTRY entry in info_res.document_information)
                                    {
                                        // Reception entries carry register_date directly rather
                                        // than under common; the same 1900 year offset and
                                        // zero-based month are corrected.
                                        entry.register_date.year += 1900;
                                        entry.register_date.month += 1;
                                    }
                                }

                                retVal = new DocumentListValue(info_res);

                            }
                        }
                        break;
                    default:
                        retVal = null;
                        break;
                }


            }
            return (retVal);
        }





        /// <summary>
        /// WC2 has no session to close and always reports true; WC3 logs the token out and clears
        /// it, returning false when no token is held; other generations return false.
        /// </summary>
        public Boolean logout()
        {
            Boolean resultLogout = false;

            switch (Fenvevo.Device.Controllers.DeviceController.DeviceController.GetDeviceGeneration(this.modelName))
            {
                case "WC2":
                    resultLogout = true;
                    break;
                case "WC3":
                    if (this._userToken != null)
                    {
                        loginController.Logout(this._userToken);
                        this._userToken = null;
                        resultLogout = true;
                    }
                    break;
                default:
                    break;
            }


            return resultLogout;
        }


        /// <summary>
        /// WC2 only stores the credentials; WC3 obtains a new token from loginController and hands
        /// it to the WC3 controller, returning false on any exception and leaving the old token in
        /// place; isLocalAuthMode is not read.
        /// </summary>
        public Boolean login(String userName, String userPassword, bool isLocalAuthMode)
        {

            Boolean resultLogin = false;
            switch (Fenvevo.Device.Controllers.DeviceController.DeviceController.GetDeviceGeneration(this.modelName))
            {
                case "WC2":
                    userLoginName = userName;
                    userPassword_ = userPassword;
                    resultLogin = true;
                    break;
                case "WC3":
                    {
                        try
                        {
                            Debug.WriteLine("login");

                            // userName and userPassword are not passed here;
                            // loginController.Login(false) supplies the token.
                            this._userToken = loginController.Login(false).UserToken;
                            this._docBoxControllerWC3_.UserToken = this._userToken;
                            
                        }

                        catch (Exception e)
                        {
                            return false;
                        }

                        resultLogin = true;
                    }
                    break;
                default:
                    break;
            }

            return resultLogin;
        }



        /// <summary>
        /// Always returns GeneralUser, so the document-list loops always log back in after logging
        /// out.
        /// </summary>
        public UserLevelType GetUserLevel()
        {
            return UserLevelType.GeneralUser;
        }







        /// <summary>
        /// Connects docBoxController to the device and logs in, returning SUCCESSED, the device's
        /// result code for a SOAP fault, or NETWORK_ERROR when a retry over SSL also fails.
        /// </summary>
        public Fenvevo.Device.Controllers.DocumentBoxController.RESULT_CODE_TYPE Login(String userName, String userPassword, ConnectionLoginInfo.AuthenticateModeValues authMode)
        {

            Fenvevo.Device.Controllers.DocumentBoxController.RESULT_CODE_TYPE result = Fenvevo.Device.Controllers.DocumentBoxController.RESULT_CODE_TYPE.SUCCESSED;

            // The wait cursor is reset in the finally block on every path.
            Cursor.Current = Cursors.WaitCursor;

            String deviceId_ = this.DeviceId;
            DeviceConnection deviceConnection_ = DeviceConnection.Instance;
            ConnectionInfo connection_ = deviceConnection_.GetPrimaryConnection(deviceId_);
            this.ipAddress = connection_.IpAddress;

            try
            {

                SoapParams soapParams = connection_.getSoapParams();
                // The connection's SSL setting decides whether the first attempt uses the SSL or
                // plain server setup.
                if (soapParams.IsUseSSL)
                {
                    this.docBoxController.setServerSsl(this.modelName, this.ipAddress);
                    isSSL = true;
                }
                else
                {
                    this.docBoxController.setServer(this.modelName, this.ipAddress);
                    isSSL = false;
                }

                // The last argument is true only in local device authentication mode.
                this.docBoxController.login(userName, userPassword, authMode == ConnectionLoginInfo.AuthenticateModeValues.AM_LOCAL_DEVICE_AUTHENTICATION_MODE);


                //for widecel 2
                this.userLoginName = userName;
                this.userPassword_ = userPassword;
            }
            catch (SoapClientException clientEx)
            {
                Cursor.Current = Cursors.Default;

                result = this.docBoxController.get_result_code(clientEx.ErrorCode);

            }
            catch (Exception exc)
            {

                // Any other failure retries once over SSL, whichever setup was tried first;
                // success records the credentials and isSSL, and a second failure yields
                // NETWORK_ERROR.
                try
                {
                    this.docBoxController.setServerSsl(this.modelName, this.ipAddress);
                    this.docBoxController.login(userName, userPassword, authMode == ConnectionLoginInfo.AuthenticateModeValues.AM_LOCAL_DEVICE_AUTHENTICATION_MODE);

                    //for widecel 2
                    this.userLoginName = userName;
                    this.userPassword_ = userPassword;

                    isSSL = true;
                }
                catch (Exception ex)
                {
                    result = Fenvevo.Device.Controllers.DocumentBoxController.RESULT_CODE_TYPE.NETWORK_ERROR;
                }

            }
            finally
            {
                Cursor.Current = Cursors.Default;

                // The user level is read whatever the outcome; None clears the stored credentials
                // so later WC2 calls send empty ones.
                this.userLevel = this.docBoxController.GetUserLevel();

                if (this.userLevel == UserLevelType.None)
                {
                    userLoginName = "";
                    userPassword_ = "";
                }
            }

            return result;
        }




        /// <summary>
        /// Saves the display settings, stops the controller's login thread and logs out; a SOAP
        /// fault is mapped through the controller and anything else becomes NETWORK_ERROR.
        /// </summary>
        public Fenvevo.Device.Controllers.DocumentBoxController.RESULT_CODE_TYPE Logout()
        {
            Fenvevo.Device.Controllers.DocumentBoxController.RESULT_CODE_TYPE result = Fenvevo.Device.Controllers.DocumentBoxController.RESULT_CODE_TYPE.SUCCESSED;

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Saving comes first, so if it throws, the login thread is not stopped and the
                // logout does not happen.
                this.SaveChangedSettings();
                this.docBoxController.stop_login_thread_func();
                this.docBoxController.logout();
            }
            catch (SoapClientException clientEx)
            {
                Cursor.Current = Cursors.Default;

                result = this.docBoxController.get_result_code(clientEx.ErrorCode);

            }
            catch (Exception exc)
            {
                result = Fenvevo.Device.Controllers.DocumentBoxController.RESULT_CODE_TYPE.NETWORK_ERROR;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return result;
        }


        /// <summary>
        /// Stores the two display flags in the workspace's DocumentBox group and saves the
        /// workspace configuration.
        /// </summary>
        private void SaveChangedSettings()
        {
            ICSharpCode.Core.Properties properties = GetDocumentBoxProperties();

            properties.Set("DisplayAsThumbnail", this.isDisplayAsThumbnail);
            properties.Set("DisplayAsPreviewPane", this.isDisplayAsPreviewPane);

            Configuration.WorkspaceProperty.Save();
        }


        /// <summary>
        /// Returns the DocumentBox group, creating and saving it from the current flags when it
        /// does not exist yet.
        /// </summary>
        private ICSharpCode.Core.Properties GetDocumentBoxProperties()
        {
            ICSharpCode.Core.Properties properties = (ICSharpCode.Core.Properties)Configuration.WorkspaceProperty.Properties.Get("DocumentBox");

            if (properties == null)
                properties = WriteDocumentBoxProperties();

            return properties;
        }

        /// <summary>
        /// The group is registered with the workspace before its values are set; being the same
        /// object, those values are part of what Save writes.
        /// </summary>
        private ICSharpCode.Core.Properties WriteDocumentBoxProperties()
        {
            PropertyXml _propertyXml = new PropertyXml();

            ICSharpCode.Core.Properties properties = new ICSharpCode.Core.Properties();
            Configuration.WorkspaceProperty.Set("DocumentBox", properties);

            properties.Set("DisplayAsThumbnail", this.isDisplayAsThumbnail);
            properties.Set("DisplayAsPreviewPane", this.isDisplayAsPreviewPane);

            Configuration.WorkspaceProperty.Save();

            return properties;
        }
        /// <param name="ipAddress">IPv4 or IPv6</param>
        public string getBoxServiceUrl(string ipAddress, string devgen)
        {
            // Builds the box service URL: WC2 gets the /SOAP/BoxService path, while WC3 and every
            // other generation use port 9091 with the box_information path, with IPv6 addresses
            // bracketed only for WC3.
            string ipString = string.Empty;
            string returnstr = "https://" + ipAddress + ":9091/ws/km-wsdl/setting/box_information";
            switch (devgen)
            {
                case "WC2":
                    returnstr = "https://" + ipAddress + "/SOAP/BoxService";
                    break;
                case "WC3":
                    // A percent sign marks a scoped IPv6 address; the text after it is used as the
                    // route argument for the helper commands.
                    if (ipAddress.Contains("%"))// wc3 ipv6
                    {
                        // For an address ending in "%4" the route is "4", while the full address,
                        // zone included, is placed inside the brackets.
                        string route = ipAddress.Substring(ipAddress.IndexOf("%") + 1, ipAddress.Length - (ipAddress.IndexOf("%") + 1));
                        ipString = '[' + ipAddress + ']';
                        // The ipv6 helper is tried first and netsh only if it throws; failures of
                        // both are ignored and the URL is still returned.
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
                            catch (Exception exc)
                            {
                            }

                        }
                        return returnstr = "https://" + ipString + ":9091/ws/km-wsdl/setting/box_information";
                    }
                    else if (ipAddress.Contains(":"))
                    {
                        // An unscoped IPv6 address is only bracketed, with no route commands.
                        ipString = '[' + ipAddress + ']';
                        return returnstr = "https://" + ipString + ":9091/ws/km-wsdl/setting/box_information";
                    }
                    return returnstr = "https://" + ipAddress + ":9091/ws/km-wsdl/setting/box_information";
                // Other generations keep the initial unbracketed 9091 URL.
                default:
                    break;
            }
            return returnstr;
        }
        /// <summary>
        /// Runs the ipv6 program hidden with an rtu route for fe80::/64 on the given route.
        /// </summary>
        private static void ipv6rtu(string route)
        {
            // Only non-empty routes made of letters and digits reach the command line; anything
            // else returns without running a process.
            if (string.IsNullOrEmpty(route) || !route.All(char.IsLetterOrDigit))
                return;

            Process process = new Process();
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            process.StartInfo.FileName = "ipv6";
            process.StartInfo.Arguments = "rtu fe80::/64 " + route;
            // Start throws when the program cannot be launched, which sends getBoxServiceUrl to
            // the netsh fallback.
            process.Start();
            System.Threading.Thread.Sleep(500);

            // After a fixed 500 ms wait, Close releases the process handle without waiting for the
            // command to finish.
            process.Close();

        }
        /// <summary>
        /// Fallback to ipv6rtu: runs netsh hidden to add a route for fe80::/64 on the given route,
        /// with the same character check, 500 ms wait and Close.
        /// </summary>
        private static void netshipv6(string route)
        {
            if (string.IsNullOrEmpty(route) || !route.All(char.IsLetterOrDigit))
                return;

            Process process = new Process();
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            process.StartInfo.FileName = "netsh";
            process.StartInfo.Arguments = "interface ipv6 add route fe80::/64 " + route;
            process.Start();
            System.Threading.Thread.Sleep(500);

            process.Close();
        }

        /// <summary>
        /// Asks docBoxController for this user's access level and keeps it in userLevel, which
        /// Login overwrites on its next run.
        /// </summary>
        public UserLevelType GetCurrentUserAccess(String CurrentUsername, String CurrentPassword)
        {
            return userLevel = this.docBoxController.GetCurrentUserAccess(CurrentUsername, CurrentPassword);
        }



    }
}
