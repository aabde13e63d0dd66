/*
 * Runs as a hidden form that polls up to five devices listed in an XML settings file and shows a
 * tray balloon when a device reports something new. Slot i of deviceIds pairs with timer
 * device(i+1) and worker backgroundWorkerDevice(i+1). The constructor fills the list and starts a
 * worker for each non-empty slot. After that, each 60-second tick reloads the list and starts its
 * slot's worker when the slot holds an ID. A worker reloads its device's settings and, for each
 * enabled kind (printout, received fax, fax box), asks a NotificationsController whether anything
 * is new. Workers run off the UI thread, so triggerNotification posts itself to the UI thread,
 * which creates and disposes every balloon icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.IO;
using Fenvevo.Device.Controller.DeviceFaxNotificationsController;
using Fenvevo.Device.Applications.DeviceFaxLogNotifications.Resources;
using System.Resources;
using ICSharpCode.Core;


namespace Fenvevo.Device.Applications.DeviceFaxLogNotifications
{
    public partial class FaxLog : Form
    {

        //Folder path variables
        public String appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        /// <summary>
        /// Folder holding the settings file, set in the constructor with a trailing backslash. That
        /// backslash is needed because getAllDeviceIds and readFromXML build the file path by plain
        /// string concatenation, path + filename, not Path.Combine.
        /// </summary>
        public String path;

        //XML node variables
        public String filename = "NotificationSettings.xml";
        /// <summary>
        /// Element names used by the XML queries: getAllDeviceIds reads the deviceID of each child
        /// of allDevices, readFromXML matches device elements by deviceID, and the DoWork handlers
        /// use the remaining names as dictionary keys. XML names are case-sensitive, so each value
        /// must match the file exactly.
        /// </summary>
        public String allDevicesnode = "allDevices";
        public String devicenode = "device";
        public String deviceIDnode = "deviceID";
        public String notificationSettingnode = "notificationSetting";
        public String printOutEnablednode = "printOutEnabled";
        public String FAXboxEnablednode = "FAXboxEnabled";
        /// <summary>
        /// The value "FAXRXEnabled" differs in case from the field name; the value, not the name,
        /// is the key looked up in each device's settings dictionary.
        /// </summary>
        public String FaxRXEnablednode = "FAXRXEnabled";

        //Dynamic List
        List<String> deviceIds = new List<String> { "", "", "", "", "" };

        //Log
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("remotefax.log");

        public FaxLog()
        {
            // The trailing backslash lets path + filename resolve to the settings file inside the
            // Notifications folder.
            path = Path.Combine(appDataPath, @"Jalrovik\Remote FAX\Workspace\Notifications\");

            // InitializeComponent must run before the try block, because it creates the timers,
            // the workers and the components container that every step below uses.
            InitializeComponent();

            // Any exception stops the remaining steps and is only logged, so the form is still
            // built. For example, if setDeviceAssignment throws, the timers are already enabled
            // but no worker starts at load, and each later tick retries the file read.
            try
            {
                // Runs first because initializeNotifyIconWithDummy and every later balloon look up
                // their text through ResourceService.GetString.
                initializeStringResources();
                // Enabling the timers here puts their first tick about 60 seconds after
                // construction; the immediate poll comes from makeBgWorkersWorkAtFormLoad.
                initializeTimers();
                initializeNotifyIconWithDummy();
                // Must come before makeBgWorkersWorkAtFormLoad, which polls the slots deviceIds[0] to [4];
                // until then the list holds five empty slots.
                setDeviceAssignment();
                makeBgWorkersWorkAtFormLoad();
            }
            catch (Exception e)
            {
                // Logged with Log.Error, unlike tick and worker failures, which go to Log.Info.
                Log.Error("An exception was encountered on FaxLog() Initialization " + e.ToString());
            }


        }

        /// <summary>
        /// With no border, no taskbar entry and a minimized start from the Designer, hiding on
        /// every show keeps the form out of sight. WorkbenchAutoStart's Show() still creates the
        /// window handle, which BeginInvoke in triggerNotification needs.
        /// </summary>
        private void FaxLog_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                // Setting Visible here raises VisibleChanged again, but Visible is then false and
                // the handler does nothing, so it does not recurse further.
                this.Visible = false;
            }
        }

        /// <summary>
        /// Makes a new NotifyIcon for every notification and disposes it when its balloon is closed or
        /// clicked (or with the form). It is called from the DoWork handlers and passes itself to the UI
        /// thread, which owns every icon.
        /// </summary>
        public void triggerNotification(String modelname, String ip, String hostname, String notifType)
        {
            if (InvokeRequired)
            {
                // BeginInvoke only queues the call and returns, so the worker thread goes on to
                // its next check without waiting for the balloon. The return that follows keeps
                // the worker thread from creating the icon itself.
                BeginInvoke(new MethodInvoker(delegate { triggerNotification(modelname, ip, hostname, notifType); }));
                return;
            }
            NotifyIcon notifyIcon = new NotifyIcon();
            // Adding the icon to components lets the form's Dispose remove any icon whose balloon
            // was never closed or clicked.
            components.Add(notifyIcon);
            // Each handler's closure captures its own notifyIcon, so overlapping notifications are
            // disposed independently, and disposing takes the icon out of the tray.
            notifyIcon.BalloonTipClosed += delegate { notifyIcon.Dispose(); };
            notifyIcon.BalloonTipClicked += delegate { notifyIcon.Dispose(); };
            notifyIcon.Icon = System.Drawing.SystemIcons.Information;
            // The icon must be visible before ShowBalloonTip, because a balloon is shown only for
            // a visible tray icon.
            notifyIcon.Visible = true;
            // The balloon body is two formatted lines. notif_messageBalloon receives the model
            // name, IP address and host name in that order, and notif_bodywithdetailsBalloon
            // receives the kind string chosen by the worker. 5000 is the requested timeout in
            // milliseconds.
            notifyIcon.ShowBalloonTip(5000, ResourceService.GetString("titleBalloon"), String.Format(ResourceService.GetString("notif_messageBalloon"), modelname, ip, hostname) + Environment.NewLine + String.Format(ResourceService.GetString("notif_bodywithdetailsBalloon"), notifType), ToolTipIcon.Info);
        }

        public void initializeNotifyIconWithDummy()
        {
            // Called once from the constructor, which already runs on the UI thread, so no Invoke
            // is needed. No close or click handler is attached, so this icon stays in the tray
            // until the form disposes components.
            NotifyIcon notifyIcon = new NotifyIcon();
            components.Add(notifyIcon);
            notifyIcon.Icon = System.Drawing.SystemIcons.Information;
            notifyIcon.Visible = true;
            notifyIcon.ShowBalloonTip(5000, ResourceService.GetString("titleBalloon"), ResourceService.GetString("CpSectionInit"), ToolTipIcon.Info);
        }

        public void initializeTimers()
        {
            // Windows Forms timers raise Tick on the UI thread, so the tick handlers can replace
            // deviceIds and call RunWorkerAsync without marshalling.
            device1.Enabled = true;
            device2.Enabled = true;
            device3.Enabled = true;
            device4.Enabled = true;
            device5.Enabled = true;


            // The Designer already sets 60000 for all five timers, so these lines keep that value.
            // Changing one interval changes only that slot's polling rate and the number written
            // in its log lines.
            device1.Interval = 60000; // 60 seconds or one minute
            device2.Interval = 60000;
            device3.Interval = 60000;
            device4.Interval = 60000;
            device5.Interval = 60000;

        }

        public void setDeviceAssignment()
        {
            // Replaces the whole list with a fresh five-slot list rather than editing slots. It is
            // called from the constructor and at the start of every tick, so devices added to or
            // removed from the file take effect within about a minute.
            deviceIds = getAllDeviceIds();
        }

        public List<String> getAllDeviceIds()
        {
            // Every path below returns exactly five entries, one per timer and worker pair.
            List<String> returnlist = new List<String>();

            // A missing file gives five empty slots, so no worker starts and the ticks keep
            // checking for the file.
            if (!File.Exists(path + filename))
            {
                returnlist = assignPlaceholder();
            }
            else
            {
                returnlist = assignPlaceholder();
                // Takes every child of every allDevices element in document order and reads its
                // deviceID child. A child without deviceID yields null, which is not "" and so
                // still starts a worker, whose settings lookup then fails and is logged. Example:
                // children with IDs A, B and C give ["A", "B", "C", "", ""].
                IEnumerable<String> devices = from e in XDocument.Load(path + filename).Descendants(allDevicesnode).Elements()
                                              select (String)e.Element(deviceIDnode);
                int index = 0;
                foreach (String d in devices)
                {
                    // Writes by position into the five placeholders. A sixth device in the file
                    // throws ArgumentOutOfRangeException here, which reaches the caller's catch
                    // and leaves deviceIds as it was.
                    returnlist[index] = d;
                    index++;
                }

            }

            return returnlist;

        }

        /// <summary>
        /// Builds five empty strings; an empty string marks a slot with no device, and every caller
        /// tests slots with != "".
        /// </summary>
        public List<String> assignPlaceholder()
        {
            List<String> placeholders = new List<string>();

            for (int i = 0; i < 5 ; i++)
            {
                placeholders.Add("");
            }

            return placeholders;
        }

        public void makeBgWorkersWorkAtFormLoad()
        {

            // Checks slots 0 to 4 in order. An empty slot leaves its worker idle until a tick
            // finds an ID there.
            if (deviceIds[0] != "")
            {
                // RunWorkerAsync returns at once and DoWork runs on a thread-pool thread. At form
                // load no worker is busy yet, so this call does not meet the busy check that the
                // ticks can hit.
                backgroundWorkerDevice1.RunWorkerAsync(2000);
            }

            if (deviceIds[1] != "")
            {
                backgroundWorkerDevice2.RunWorkerAsync(2000);
            }

            if (deviceIds[2] != "")
            {
                backgroundWorkerDevice3.RunWorkerAsync(2000);
            }

            if (deviceIds[3] != "")
            {
                backgroundWorkerDevice4.RunWorkerAsync(2000);
            }

            if (deviceIds[4] != "")
            {
                backgroundWorkerDevice5.RunWorkerAsync(2000);
            }

            // This line is logged even when every slot is empty and no worker ran.
            Log.Info("All bgworkers have run at form load.");


        }

        public void initializeStringResources()
        {
            path = Path.Combine(appDataPath, @"Jalrovik\Remote FAX\Workspace\Notifications\");

            // Registers the assembly's StringResource table with ResourceService as its neutral
            // strings. This table is the source of keys such as titleBalloon, printout_str,
            // faxrx_str and faxbox_str.
            ResourceService.RegisterNeutralStrings(new System.Resources.ResourceManager(typeof(Fenvevo.Device.Applications.DeviceFaxLogNotifications.Resources.StringResource)));
     
        }

        public Dictionary<String, String> getSettingsByDeviceID(String deviceID)
        {
            // Loads the file afresh on every call, so a settings change is seen on the next poll
            // without a restart.
            return readFromXML(deviceID);
        }

        public Dictionary<String, String> readFromXML(String deviceID)
        {
            // Matches every element named device at any depth whose deviceID child text equals
            // deviceID. Single throws InvalidOperationException when no element or several
            // elements match, and a device element without a deviceID child throws
            // NullReferenceException. The result maps each child's local name to its text; for
            // example, deviceID A with printOutEnabled True gives {deviceID: A, printOutEnabled:
            // True}. Repeated child names make ToDictionary throw ArgumentException.
            Dictionary<String, String> dicSettings = (from r in XDocument.Load(path + filename).Descendants(devicenode)
                                                      where (r.Element(deviceIDnode).Value == deviceID)
                                                      select r).Single().Elements().ToDictionary(x => x.Name.LocalName, x => x.Value);
            return dicSettings;
        }

        private void device1_Tick(object sender, EventArgs e)
        {
            try
            {
                // Each of the five ticks reloads the file on its own, so one minute may read it up
                // to five times.
                setDeviceAssignment();
                if(deviceIds[0] != "")
                {
                    // If this worker is still busy from an earlier run, RunWorkerAsync throws
                    // InvalidOperationException and the catch below logs it. That slot then skips
                    // this tick and tries again on the next one.
                    backgroundWorkerDevice1.RunWorkerAsync(2000);
                }

            }
            catch (Exception ex)
            {
                // The catch block indexes deviceIds as well; if setDeviceAssignment failed, the list
                // keeps its previous five slots.
                Log.Info("EXCEPTION: device1_Tick for " + deviceIds[0] + ". Interval is " + device1.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications) ---> " + ex.StackTrace);
            }
        }

        private void device2_Tick(object sender, EventArgs e)
        {
            try
            {
                // Same steps as device1_Tick, for slot 1 and backgroundWorkerDevice2.
                setDeviceAssignment();
                if (deviceIds[1] != "")
                {
                    backgroundWorkerDevice2.RunWorkerAsync(2000);
                }
            }
            catch (Exception ex)
            {
                // Reads deviceIds[1] again. If setDeviceAssignment threw, this is the slot's value
                // from before the tick.
                Log.Info("EXCEPTION: device2_Tick for " + deviceIds[1] + ". Interval is " + device2.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications) ---> " + ex.StackTrace);
            }
        }

        private void device3_Tick(object sender, EventArgs e)
        {
            try
            {
                // Same steps as device1_Tick, for slot 2 and backgroundWorkerDevice3.
                setDeviceAssignment();
                if (deviceIds[2] != "")
                {
                    backgroundWorkerDevice3.RunWorkerAsync(2000);
                }
            }
            catch (Exception ex)
            {
                Log.Info("EXCEPTION: device3_Tick for " + deviceIds[2] + ". Interval is " + device3.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications) ---> " + ex.StackTrace);
            }
        }

        private void device4_Tick(object sender, EventArgs e)
        {
            try
            {
                // Same steps as device1_Tick, for slot 3 and backgroundWorkerDevice4.
                setDeviceAssignment();
                if (deviceIds[3] != "")
                {
                    backgroundWorkerDevice4.RunWorkerAsync(2000);
                }
            }
            catch (Exception ex)
            {
                Log.Info("EXCEPTION: device4_Tick for " + deviceIds[3] + ". Interval is " + device4.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications) ---> " + ex.StackTrace);
            }
        }

        private void device5_Tick(object sender, EventArgs e)
        {
            try
            {
                // Same steps as device1_Tick, for slot 4 and backgroundWorkerDevice5.
                setDeviceAssignment();
                if (deviceIds[4] != "")
                {
                    backgroundWorkerDevice5.RunWorkerAsync(2000);
                }
            }
            catch (Exception ex)
            {
                Log.Info("EXCEPTION: device5_Tick for " + deviceIds[4] + ". Interval is " + device5.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications) ---> " + ex.StackTrace);
            }
        }

        private void backgroundWorkerDevice1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // Reads the slot's ID through the shared deviceIds field on the worker thread,
                // while the ticks replace that list on the UI thread.
                Dictionary<String, String> dicSettings = getSettingsByDeviceID(deviceIds[0]);

                // Master switch: the three checks below run only when notificationSetting is
                // exactly "True". The comparison is case-sensitive, so "true" turns off all checks
                // for the device, and a missing key throws KeyNotFoundException, which is logged
                // below.
                if (dicSettings[notificationSettingnode].Equals("True"))
                {
                    // Each enabled kind builds its own NotificationsController: the one-argument
                    // form here, and "faxrx" and "faxbox" below. A device with all three kinds
                    // enabled can get up to three balloons from one run.
                    if (dicSettings[printOutEnablednode].Equals("True"))
                    {
                        NotificationsController c = new NotificationsController(deviceIds[0]);
                        Log.Info("Background worker 1 started polling for " + deviceIds[0] + ". Interval is " + device1.Interval.ToString() +  " at FaxLog.cs (DeviceFaxLogNotifications)");
                        // triggerNotification returns as soon as the call is queued, so the checks
                        // below run while the balloon is still being shown.
                        if (c.isThereANewPrintLogSNMP())
                        {
                            triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("printout_str"));
                            Log.Info("Background worker 1 triggered a notification: (" + c.displayModelName + "-" + c.ipAddress + ") --- > " + ResourceService.GetString("printout_str"));
                        }
                    }

                    if (dicSettings[FaxRXEnablednode].Equals("True"))
                    {
                        NotificationsController c = new NotificationsController(deviceIds[0], "faxrx");
                        Log.Info("Background worker 1 started polling for " + deviceIds[0] + ". Interval is " + device1.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications)");
                        if (c.isThereANewFaxRXBox())
                        {
                            triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("faxrx_str"));
                            Log.Info("Background worker 1 triggered a notification: (" + c.displayModelName + "-" + c.ipAddress + ") --- > " + ResourceService.GetString("faxrx_str"));
                        }
                    }

                    if (dicSettings[FAXboxEnablednode].Equals("True"))
                    {
                        NotificationsController c = new NotificationsController(deviceIds[0], "faxbox");
                        Log.Info("Background worker 1 started polling for " + deviceIds[0] + ". Interval is " + device1.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications)");
                        if (c.isThereANewFaxBox())
                        {
                          // isSubAddressEnable is read only after isThereANewFaxBox has run; when
                          // it is true, the subaddress_box text is shown instead of faxbox_str.
                          if(!c.isSubAddressEnable)
                           {
                               triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("faxbox_str"));
                           }
                           else
                           {
                               triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("subaddress_box"));
                           }
                            Log.Info("Background worker 1 triggered a notification: (" + c.displayModelName + "-" + c.ipAddress + ") --- > " + ResourceService.GetString("faxbox_str"));
                        }
                    }

                }
            }
            catch (Exception ex)
            {

                // A failure in any check ends this run for the device, so the checks after it wait
                // for the next tick.
                Log.Info("Background worker 1 encountered an exception on device: " + deviceIds[0] + Environment.NewLine + ex.ToString());
            }

        }

        private void backgroundWorkerDevice2_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // Same steps as backgroundWorkerDevice1_DoWork, for slot 1, with device2's
                // Interval in the log lines.
                Dictionary<String, String> dicSettings = getSettingsByDeviceID(deviceIds[1]);

                if (dicSettings[notificationSettingnode].Equals("True"))
                {
                    if (dicSettings[printOutEnablednode].Equals("True"))
                    {
                        NotificationsController c = new NotificationsController(deviceIds[1]);
                        Log.Info("Background worker 2 started polling for " + deviceIds[1] + ". Interval is " + device2.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications)");
                        if (c.isThereANewPrintLogSNMP())
                        {
                            triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("printout_str"));
                            Log.Info("Background worker 2 triggered a notification: (" + c.displayModelName + "-" + c.ipAddress + ") --- > " + ResourceService.GetString("printout_str"));
                        }
                    }

                    if (dicSettings[FaxRXEnablednode].Equals("True"))
                    {
                        NotificationsController c = new NotificationsController(deviceIds[1], "faxrx");
                        Log.Info("Background worker 2 started polling for " + deviceIds[1] + ". Interval is " + device2.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications)");
                        if (c.isThereANewFaxRXBox())
                        {
                            triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("faxrx_str"));
                            Log.Info("Background worker 2 triggered a notification: (" + c.displayModelName + "-" + c.ipAddress + ") --- > " + ResourceService.GetString("faxrx_str"));
                        }
                    }

                    if (dicSettings[FAXboxEnablednode].Equals("True"))
                    {
                        NotificationsController c = new NotificationsController(deviceIds[1], "faxbox");
                        Log.Info("Background worker 2 started polling for " + deviceIds[1] + ". Interval is " + device2.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications)");
                        if (c.isThereANewFaxBox())
                        {
                            // The subaddress choice works as in worker 1.
                            if (!c.isSubAddressEnable)
                            {
                                triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("faxbox_str"));
                            }
                            else
                            {
                                triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("subaddress_box"));
                            }
                            Log.Info("Background worker 2 triggered a notification: (" + c.displayModelName + "-" + c.ipAddress + ") --- > " + ResourceService.GetString("faxbox_str"));
                        }
                    }

                }
            }
            catch (Exception ex)
            {

                // A failure in any check ends this run for slot 1 until the next tick.
                Log.Info("Background worker 2 encountered an exception on device: " + deviceIds[1] + Environment.NewLine + ex.ToString());
            }
        }

        private void backgroundWorkerDevice3_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // Same steps as backgroundWorkerDevice1_DoWork, for slot 2, with device3's
                // Interval in the log lines.
                Dictionary<String, String> dicSettings = getSettingsByDeviceID(deviceIds[2]);

                if (dicSettings[notificationSettingnode].Equals("True"))
                {
                    if (dicSettings[printOutEnablednode].Equals("True"))
                    {
                        NotificationsController c = new NotificationsController(deviceIds[2]);
                        Log.Info("Background worker 3 started polling for " + deviceIds[2] + ". Interval is " + device3.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications)");
                        if (c.isThereANewPrintLogSNMP())
                        {
                            triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("printout_str"));
                            Log.Info("Background worker 3 triggered a notification: (" + c.displayModelName + "-" + c.ipAddress + ") --- > " + ResourceService.GetString("printout_str"));
                        }
                    }

                    if (dicSettings[FaxRXEnablednode].Equals("True"))
                    {
                        NotificationsController c = new NotificationsController(deviceIds[2], "faxrx");
                        Log.Info("Background worker 3 started polling for " + deviceIds[2] + ". Interval is " + device3.Interval.ToString() +  " at FaxLog.cs (DeviceFaxLogNotifications)");
                        if (c.isThereANewFaxRXBox())
                        {
                            triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("faxrx_str"));
                            Log.Info("Background worker 3 triggered a notification: (" + c.displayModelName + "-" + c.ipAddress + ") --- > " + ResourceService.GetString("faxrx_str"));
                        }
                    }

                    if (dicSettings[FAXboxEnablednode].Equals("True"))
                    {
                        NotificationsController c = new NotificationsController(deviceIds[2], "faxbox");
                        Log.Info("Background worker 3 started polling for " + deviceIds[2] + ". Interval is " + device3.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications)");
                        if (c.isThereANewFaxBox())
                        {
                            if (!c.isSubAddressEnable)
                            {
                                triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("faxbox_str"));
                            }
                            else
                            {
                                triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("subaddress_box"));
                            }
                            Log.Info("Background worker 3 triggered a notification: (" + c.displayModelName + "-" + c.ipAddress + ") --- > " + ResourceService.GetString("faxbox_str"));
                        }
                    }

                }
            }
            catch (Exception ex)
            {

                // A failure in any check ends this run for slot 2 until the next tick.
                Log.Info("Background worker 3 encountered an exception on device: " + deviceIds[2] + Environment.NewLine + ex.ToString());
            }

        }

        private void backgroundWorkerDevice4_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // Same steps as backgroundWorkerDevice1_DoWork, for slot 3, with device4's
                // Interval in the log lines.
                Dictionary<String, String> dicSettings = getSettingsByDeviceID(deviceIds[3]);

                if (dicSettings[notificationSettingnode].Equals("True"))
                {
                    if (dicSettings[printOutEnablednode].Equals("True"))
                    {
                        NotificationsController c = new NotificationsController(deviceIds[3]);
                        Log.Info("Background worker 4 started polling for " + deviceIds[3] + ". Interval is " + device4.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications)");
                        if (c.isThereANewPrintLogSNMP()) //FIRST: Check for the presence of new printouts
                        {
                            triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("printout_str"));
                            Log.Info("Background worker 4 triggered a notification: (" + c.displayModelName + "-" + c.ipAddress + ") --- > " + ResourceService.GetString("printout_str"));
                        }
                    }

                    if (dicSettings[FaxRXEnablednode].Equals("True"))
                    {
                        NotificationsController c = new NotificationsController(deviceIds[3], "faxrx");
                        Log.Info("Background worker 4 started polling for " + deviceIds[3] + ". Interval is " + device4.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications)");
                        if (c.isThereANewFaxRXBox()) //SECOND: Check for the presence of new received faxes
                        {
                            triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("faxrx_str"));
                            Log.Info("Background worker 4 triggered a notification: (" + c.displayModelName + "-" + c.ipAddress + ") --- > " + ResourceService.GetString("faxrx_str"));
                        }
                    }

                    if (dicSettings[FAXboxEnablednode].Equals("True"))
                    {
                        NotificationsController c = new NotificationsController(deviceIds[3], "faxbox");
                        Log.Info("Background worker 4 started polling for " + deviceIds[3] + ". Interval is " + device4.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications)");
                        if (c.isThereANewFaxBox()) //THIRD: Check for FaxBox copies
                        {
                            if (!c.isSubAddressEnable)
                            {
                                triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("faxbox_str"));
                            }
                            else
                            {
                                triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("subaddress_box"));
                            }
                            Log.Info("Background worker 4 triggered a notification: (" + c.displayModelName + "-" + c.ipAddress + ") --- > " + ResourceService.GetString("faxbox_str"));
                        }
                    }

                }
            }
            catch (Exception ex)
            {

                // A failure in any check ends this run for slot 3 until the next tick.
                Log.Info("Background worker 4 encountered an exception on device: " + deviceIds[3] + Environment.NewLine + ex.ToString());
            }
        }

        private void backgroundWorkerDevice5_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // Same steps as backgroundWorkerDevice1_DoWork, for slot 4, with device5's
                // Interval in the log lines.
                Dictionary<String, String> dicSettings = getSettingsByDeviceID(deviceIds[4]);

                if (dicSettings[notificationSettingnode].Equals("True"))
                {
                    if (dicSettings[printOutEnablednode].Equals("True"))
                    {
                        NotificationsController c = new NotificationsController(deviceIds[4]);
                        Log.Info("Background worker 5 started polling for " + deviceIds[4] + ". Interval is " + device5.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications)");
                        if (c.isThereANewPrintLogSNMP()) //FIRST: Check for the presence of new printouts
                        {
                            triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("printout_str"));
                            Log.Info("Background worker 5 triggered a notification: (" + c.displayModelName + "-" + c.ipAddress + ") --- > " + ResourceService.GetString("printout_str"));
                        }
                    }

                    if (dicSettings[FaxRXEnablednode].Equals("True"))
                    {
                        NotificationsController c = new NotificationsController(deviceIds[4], "faxrx");
                        Log.Info("Background worker 5 started polling for " + deviceIds[4] + ". Interval is " + device5.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications)");
                        if (c.isThereANewFaxRXBox()) //SECOND: Check for the presence of new received faxes
                        {
                            triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("faxrx_str"));
                            Log.Info("Background worker 5 triggered a notification: (" + c.displayModelName + "-" + c.ipAddress + ") --- > " + ResourceService.GetString("faxrx_str"));
                        }
                    }

                    if (dicSettings[FAXboxEnablednode].Equals("True"))
                    {
                        NotificationsController c = new NotificationsController(deviceIds[4], "faxbox");
                        Log.Info("Background worker 5 started polling for " + deviceIds[4] + ". Interval is " + device5.Interval.ToString() + " at FaxLog.cs (DeviceFaxLogNotifications)");
                        if (c.isThereANewFaxBox()) //THIRD: Check for FaxBox copies
                        {
                            if (!c.isSubAddressEnable)
                            {
                                triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("faxbox_str"));
                            }
                            else
                            {
                                triggerNotification(c.displayModelName, c.ipAddress, c.hostname, ResourceService.GetString("subaddress_box"));
                            }
                            Log.Info("Background worker 5 triggered a notification: (" + c.displayModelName + "-" + c.ipAddress + ") --- > " + ResourceService.GetString("faxbox_str"));
                        }
                    }

                }
            }
            catch (Exception ex)
            {

                // A failure in any check ends this run for slot 4 until the next tick.
                Log.Info("Background worker 5 encountered an exception on device: " + deviceIds[4] + Environment.NewLine + ex.ToString());
            }
        }

    }
}
