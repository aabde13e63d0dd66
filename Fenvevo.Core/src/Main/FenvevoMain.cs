/*
 * Starts the desktop application. Main configures logging and relaunches itself when it was
 * started through a short 8.3 path. It then loads a bundled font, takes a named mutex, parses
 * switches into a dictionary and copies positional device arguments into ApplicationData. After
 * checking the .NET Framework release, culture, configuration, single-instance rules, the splash
 * screen and the user, it extends PATH, starts the add-ins and hands off to LaunchPad. When that
 * returns it saves properties, stops the add-ins, optionally restarts, kills other copies of the
 * executable and exits, and every early exit records a failed audit operation before killing the
 * process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.Core;
using Fenvevo.Core.Common;
using Fenvevo.Core.Extension;
using Fenvevo.Core.Launcher;
using Fenvevo.Core.LoggingManager;
using Fenvevo.Core.Main.Resources;
using Fenvevo.Core.Security.Protection;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.Splash;
using Fenvevo.Versioning;
using log4net;
using Microsoft.Win32;

namespace Fenvevo.Core.Main
{
    internal static class FenvevoMain
    {
        /// <summary>
        /// Same value as TOKEN_ACCESS.TOKEN_QUERY.
        /// </summary>
        public const int TOKEN_QUERY = 8;
        public const int ERROR_NO_MORE_ITEMS = 259;
        /// <summary>
        /// Marks an argument as a switch, both in processArgs, which strips it to form the
        /// dictionary key, and in Main's positional check.
        /// </summary>
        private const string SWITCH_CH = "/";

        /// <summary>
        /// Created when the class is first used, but it only writes through configured appenders
        /// once InitLog has loaded the log4net configuration, which is why InitLog is the first
        /// call in Main.
        /// </summary>
        internal static ILog logger = LogManager.GetLogger("remotefax.log");

        /// <summary>
        /// Access rights passed to OpenProcessToken; GetProcessUserName requests only TOKEN_QUERY.
        /// </summary>
        [Flags]
        private enum TOKEN_ACCESS : uint
        {
            TOKEN_ASSIGN_PRIMARY = 1u,
            TOKEN_DUPLICATE = 2u,
            TOKEN_IMPERSONATE = 4u,
            TOKEN_QUERY = 8u,
            TOKEN_QUERY_SOURCE = 16u,
            TOKEN_ADJUST_PRIVILEGES = 32u,
            TOKEN_ADJUST_GROUPS = 64u,
            TOKEN_ADJUST_DEFAULT = 128u,
            TOKEN_ADJUST_SESSIONID = 256u,
            TOKEN_READ = 131080u,
            TOKEN_WRITE = 131296u,
            TOKEN_EXECUTE = 131072u,
        }

        /// <summary>
        /// On success TokenHandle receives a handle that must be released with CloseHandle, which
        /// GetProcessUserName does in its finally block.
        /// </summary>
        [DllImport("Advapi32.dll", EntryPoint = "OpenProcessToken")]
        private static extern bool OpenProcessToken(IntPtr ProcessHandle, TOKEN_ACCESS DesiredAccess, ref IntPtr TokenHandle);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
        private static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Takes the window handle as an int, so verifyExecution narrows MainWindowHandle with
        /// ToInt32 before calling it.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern int SetForegroundWindow(int hWnd);

        /// <summary>
        /// verifyShortName ignores the returned length and compares only the buffer contents with
        /// the assembly location.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetLongPathName", CharSet = CharSet.Auto)]
        public static extern int GetLongPathName([MarshalAs(UnmanagedType.LPTStr)] string path, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder longPath, int longPathLength);

        /// <summary>
        /// Makes the font file usable by this session without installing it; RemoveFontResource
        /// must be given the same path to undo it.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "AddFontResourceW", SetLastError = true)]
        public static extern int AddFontResource([In] [MarshalAs(UnmanagedType.LPWStr)] string lpFileName);

        [DllImport("gdi32.dll", EntryPoint = "RemoveFontResourceW", SetLastError = true)]
        public static extern int RemoveFontResource([In] [MarshalAs(UnmanagedType.LPWStr)] string lpFileName);

        /// <summary>
        /// Windows Forms, message boxes and the splash form need a single-threaded apartment on the
        /// main thread.
        /// </summary>
        [STAThread]
        private static void Main(string[] argstr)
        {
            InitLog();
            // May start a new process from the long path and kill this one, so it runs before the
            // mutex is taken.
            verifyShortName(argstr);
            // Must be subscribed before verifyExecution, verifyUser or the add-in start fire their
            // LaunchOperation audit records.
            LoggingMngr.SubscribeAuditLogHandler();
            logger.Debug("##### FenvevoMain.Main() start #####");
            InstallFont();
            Thread.Sleep(300);

            bool createdNew = true;
            // Asks for initial ownership of the named mutex; createdNew is false when another
            // process already holds it, and verifyExecution treats that as a second instance.
            // GC.KeepAlive at the end of Main keeps the mutex alive for the whole run.
            Mutex mutex = new Mutex(true, "RemoteFAX", out createdNew);
            // Positional arguments before the first switch are dropped by processArgs, so a launch
            // with only device arguments yields an empty dictionary.
            Dictionary<string, string[]> args = processArgs(argstr);
            CoreStartup coreStartup;

            // Positional arguments: argstr[1] is the device and argstr[2] the driver or port. With
            // more than three arguments, argstr[2] is read as the port name and argstr[3] replaces
            // the driver name. Switches (a first argument starting with SWITCH_CH) are not positional.
            if (argstr.Length > 2 && !argstr[0].StartsWith(SWITCH_CH))
            {
                // Example: {"x", "DevA", "USB001"} sets DeviceName "DevA", DriverName "USB001" and
                // USB mode.
                ApplicationData.DeviceName = argstr[1];
                ApplicationData.DriverName = argstr[2];
                ApplicationData.ConnectionMode = ApplicationData.Connection.USB;
                if (argstr.Length > 3)
                {
                    ApplicationData.ConnectionMode = ApplicationData.Connection.NETWORK;
                    string portName = argstr[2];
                    if (portName.Contains("_"))
                    {
                        // Cuts at the last underscore, so "host_a_1" becomes "host_a"; Contains
                        // has already ensured the index is not negative.
                        portName = portName.Substring(0, portName.LastIndexOf("_") < 0 ? 0 : portName.LastIndexOf("_"));
                        logger.Debug("FenvevoMain: Extracted base ip address from port name - > " + portName);
                    }
                    if (isHostname(portName))
                    {
                        // Can store an empty string when the name has no IPv4 address.
                        ApplicationData.DeviceIP = convertHostNametoIPAddress(portName);
                    }
                    else
                    {
                        ApplicationData.DeviceIP = portName;
                    }
                    ApplicationData.DriverName = argstr[3];
                    logger.Debug("RemoteFAXMainForm: Device IP Address - " + ApplicationData.DeviceIP);
                    logger.Debug("RemoteFAXMainForm: Driver name - " + ApplicationData.DriverName);
                }
            }

            // Ends the process when the required framework release is missing, before any
            // configuration is loaded.
            CheckDotNet();
            // Must run before the UI culture and ResourceService language are copied from the
            // current culture below, or a /uiculture switch would not reach them.
            ChangeUICulture(args);
            logger.Debug("ApplicationData.DeviceName: " + ApplicationData.DeviceName);

            // The returned CoreStartup is kept for ExtensionHandler.Initialize after the user is
            // verified.
            coreStartup = Configuration.InitSharpDevelop();
            Configuration.Initialize(Application.StartupPath);
            // CommandLine is true whenever any switch was given, and showSplash then skips the
            // splash.
            if (args.Count == 0)
            {
                Configuration.CommandLine = false;
            }
            else
            {
                Configuration.CommandLine = true;
            }
            logger.Debug("FenvevoMain.Main() OemVersion: " + Configuration.Oem.ToString());

            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            ResourceService.Language = Thread.CurrentThread.CurrentCulture.ToString();

            // Needs PropertyService to be configured because it reads and writes properties; on a
            // detected duplicate it kills this process.
            verifyExecution(createdNew);

            Application.EnableVisualStyles();
            // The main thread owns the Windows Forms context before the splash thread makes a control.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // Registers the neutral strings that ResourceService.GetString looks up for the splash
            // text, status messages and errors.
            ResourceService.RegisterNeutralStrings(new ResourceManager(typeof(StringResource)));
            logger.Debug("FenvevoMain.Main(): Version is " + (GetInformationalVersion() ?? "<null>"));

            // A failure while showing the splash is ignored and startup continues without it.
            try
            {
                showSplash(args);
            }
            catch (Exception)
            {
            }

            // The return is reached only when recording the failure or killing the process throws.
            if (!verifyUser(args))
            {
                try
                {
                    // IsLocalPasswordUsed is stored with every launch record, whether it succeeded
                    // or failed.
                    LaunchOperation failedOperation = LoggingMngr.GenerateLogOperation(DateTime.Now, Guid.NewGuid(), OperationResult.Failed, ApplicationAuth.Instance.IsLocalPasswordUsed());
                    LoggingMngr.FireAuditLogEvent(ActionType.AddRecord, new object[] { failedOperation });
                    LoggingMngr.UnsubscribeAuditLogHandler();
                    Process.GetCurrentProcess().Kill();
                }
                catch (Exception ex)
                {
                    logger.Debug("FenvevoMain.Main() PropertyService." + ex.Message + " " + ex.StackTrace);
                }
                return;
            }

            try
            {
                // Adds the native database library folder to PATH before any extension that might
                // load it is initialized.
                InitFirebirdPath();
                Splash.SetStatus(ResourceService.GetString("status_loading_extensions"));
                // Extensions are initialized, then their add-ins initialized, then started, in
                // that order.
                ExtensionHandler.Initialize(coreStartup, Application.StartupPath, Configuration.Oem);
                ExtensionHandler.InitializeAddins(args);
                ExtensionHandler.StartAddins(args, new SplashUpdator());
                // Written only after all add-ins started; an exception in this block skips it, is
                // logged, and shutdown below still runs.
                LaunchOperation successOperation = LoggingMngr.GenerateLogOperation(DateTime.Now, Guid.NewGuid(), OperationResult.Success, ApplicationAuth.Instance.IsLocalPasswordUsed());
                LoggingMngr.FireAuditLogEvent(ActionType.AddRecord, new object[] { successOperation });
                LaunchPad launchPad = new LaunchPad();
                launchPad.BeginLaunch(args);
            }
            catch (Exception ex)
            {
                logger.Error("FenvevoMain.Main()", ex);
            }

            try
            {
                logger.Debug("FenvevoMain.Main() PropertyService.Save() before EndAddins()...");
                // Properties are saved before EndAddins.
                PropertyService.Save();
                logger.Debug("FenvevoMain.Main() ExtensionHandler.EndAddins()...");
                // Waits up to the WaitToStopAddinTimeout property, or 5000 when it is not set.
                ExtensionHandler.EndAddins(args, PropertyService.Get<int>("WaitToStopAddinTimeout", 5000));
                logger.Debug("FenvevoMain.Main() PropertyService.Save() after EndAddins()...");
                // Captured before Application.Restart, so a restarted instance is not in the list
                // that killProcesses walks.
                Process[] processes = Process.GetProcessesByName(Assembly.GetEntryAssembly().GetName().Name);
                // verifyExecution clears this flag on the next start and skips the single-instance
                // check for that launch.
                if (PropertyService.Get<bool>("RestartApplication", false))
                {
                    logger.Debug("Application.Restart()...");
                    Application.Restart();
                }
                killProcesses(processes);
                LoggingMngr.UnsubscribeAuditLogHandler();
                logger.Debug("FenvevoMain.Main() System.Environment.Exit(0)...");
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                logger.Debug("FenvevoMain.Main()", ex);
            }

            // Keeps the mutex reachable until the end of Main so the single-instance lock is held
            // for the whole run.
            GC.KeepAlive(mutex);
        }

        /// <summary>
        /// Returns the first IPv4 address in the lookup result, or an empty string if there is
        /// none. A name that cannot be resolved gives an empty lookup result.
        /// </summary>
        public static string convertHostNametoIPAddress(string hostname)
        {
            IPAddress[] addresses = new IPAddress[0];
            // Only SocketException is caught; other exceptions from the lookup reach the caller.
            try
            {
                addresses = Dns.GetHostEntry(hostname).AddressList;
            }
            catch (SocketException)
            {
            }
            StringBuilder result = new StringBuilder();
            foreach (IPAddress address in addresses)
            {
                if (address.AddressFamily == AddressFamily.InterNetwork && result.Length == 0)
                {
                    result.Append(address.ToString());
                }
            }
            logger.Info("FenvevoMain.cs: We have resolved the hostname (" + hostname + ") into an IPv4 address --- > " + result.ToString());
            return result.ToString();
        }

        public static bool isHostname(string portname)
        {
            if (Uri.CheckHostName(portname) == UriHostNameType.Dns)
            {
                logger.Info("FenvevoMain.cs: The port name is a hostname " + portname);
                return true;
            }
            logger.Info("FenvevoMain.cs: The port name is an IP address " + portname);
            return false;
        }

        /// <summary>
        /// Loads the bundled bold font from the font folder under the startup path; the result of
        /// AddFontResource is not checked.
        /// </summary>
        private static void InstallFont()
        {
            string fontPath = Application.StartupPath + "\\font\\NotoSans-Bold.ttf";
            logger.Info("fontDirectory: " + fontPath);
            AddFontResource(fontPath);
        }

        /// <summary>
        /// Removes exactly the file that InstallFont adds, built from the same path.
        /// </summary>
        private static void UninstallFont()
        {
            string fontPath = Application.StartupPath + "\\font\\NotoSans-Bold.ttf";
            logger.Info("fontDirectory: " + fontPath);
            RemoveFontResource(fontPath);
        }

        /// <summary>
        /// Appends lib\firebird under the executing assembly's folder to PATH for this process;
        /// other processes keep their own PATH.
        /// </summary>
        private static void InitFirebirdPath()
        {
            Splash.SetStatus(ResourceService.GetString("status_init_db"));
            string path = Environment.GetEnvironmentVariable("PATH");
            path = path + ";" + CurrentDirectory() + "\\lib\\firebird\\";
            Environment.SetEnvironmentVariable("PATH", path);
        }

        /// <summary>
        /// Directory of the executing assembly, taken from its CodeBase URI converted to a local
        /// path.
        /// </summary>
        private static string CurrentDirectory()
        {
            Uri codeBase = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            return Path.GetDirectoryName(codeBase.LocalPath);
        }

        /// <summary>
        /// Reads log4net.config from a conf folder beside the assembly's folder: an assembly in
        /// ...\bin uses ...\bin\..\conf\log4net.config.
        /// </summary>
        private static void InitLog()
        {
            FileInfo assemblyFile = new FileInfo(Assembly.GetExecutingAssembly().Location);
            log4net.Config.XmlConfigurator.Configure(new FileInfo(assemblyFile.DirectoryName + "\\..\\conf\\log4net.config"));
        }

        /// <summary>
        /// Uses the informational version attribute, or the assembly version when it is absent,
        /// then appends the "subversion" app setting after a space: "2.1" with "b3" gives "2.1 b3".
        /// </summary>
        private static string GetInformationalVersion()
        {
            string version;
            object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);
            if (attributes.Length == 0)
            {
                version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            else
            {
                version = ((AssemblyInformationalVersionAttribute)attributes[0]).InformationalVersion;
            }
            if (System.Configuration.ConfigurationManager.AppSettings != null && System.Configuration.ConfigurationManager.AppSettings["subversion"] != null)
            {
                version = version + " " + System.Configuration.ConfigurationManager.AppSettings["subversion"];
            }
            if (logger.IsDebugEnabled)
            {
                logger.Debug("Application.Version: " + version);
            }
            return version;
        }

        /// <summary>
        /// Returns the Windows account name of the process owner, or an empty string when the token
        /// cannot be opened or read; the token is closed in every case.
        /// </summary>
        private static string GetProcessUserName(IntPtr hProcess)
        {
            IntPtr token = IntPtr.Zero;
            try
            {
                if (OpenProcessToken(hProcess, TOKEN_ACCESS.TOKEN_QUERY, ref token))
                {
                    return new WindowsIdentity(token).Name;
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug("FenvevoMain.GetProcessUserName()", ex);
                }
                return string.Empty;
            }
            finally
            {
                if (token != IntPtr.Zero)
                {
                    CloseHandle(token);
                }
            }
        }

        /// <summary>
        /// When the executable was started through a short 8.3 path, relaunches it from the long
        /// path with the same arguments and kills this process. The buffer holds 255 characters.
        /// </summary>
        private static void verifyShortName(string[] argstr)
        {
            // The full 255-character capacity is passed as the buffer length.
            StringBuilder longPath = new StringBuilder(255);
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            try
            {
                GetLongPathName(entryAssembly.Location, longPath, longPath.Capacity);
                // The comparison is exact and case-sensitive, so a started path such as
                // C:\PROGRA~1\App\app.exe that expands to C:\Program Files\App\app.exe triggers
                // the relaunch.
                if (!longPath.ToString().Equals(entryAssembly.Location))
                {
                    logger.Debug(string.Format("FenvevoMain.Main() ShortPath convertion: {0} to {1}", Application.ExecutablePath, longPath));
                    // Each argument is wrapped in double quotes so arguments containing spaces
                    // reach the new process unchanged.
                    Process.Start(longPath.ToString(), String.Join(" ", Array.ConvertAll(argstr, arg => "\"" + arg + "\"")));
                    LaunchOperation failedOperation = LoggingMngr.GenerateLogOperation(DateTime.Now, Guid.NewGuid(), OperationResult.Failed, ApplicationAuth.Instance.IsLocalPasswordUsed());
                    LoggingMngr.FireAuditLogEvent(ActionType.AddRecord, new object[] { failedOperation });
                    LoggingMngr.UnsubscribeAuditLogHandler();
                    // Any exception here is only logged and this process then continues the normal
                    // start.
                    Process.GetCurrentProcess().Kill();
                }
            }
            catch (Exception ex)
            {
                logger.Debug("FenvevoMain.Main()", ex);
            }
        }

        /// <summary>
        /// Stores the current user as LoginUser, then either accepts a restart launch or ends this
        /// process when another instance exists.
        /// </summary>
        private static void verifyExecution(bool createNewMutex)
        {
            string currentUserName = GetProcessUserName(Process.GetCurrentProcess().Handle);
            PropertyService.Set<string>("LoginUser", currentUserName);
            // A launch through Application.Restart may overlap the old instance, so the check is
            // skipped and the flag is cleared and saved so the next ordinary start is checked
            // again.
            if (PropertyService.Get<bool>("RestartApplication", false))
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug("FenvevoMain.Main() start by Application.Restart");
                }
                PropertyService.Set<bool>("RestartApplication", false);
                PropertyService.Save();
                return;
            }

            logger.Debug("FenvevoMain.Main() checking process...");
            logger.Debug("FenvevoMain.Main() sCurUserName = " + currentUserName);
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            Process[] processes = Process.GetProcessesByName(entryAssembly.GetName().Name);
            // Two or more same-named processes, or a mutex that already existed, mean a second
            // instance.
            if (processes != null && processes.Length > 1 || !createNewMutex)
            {
                logger.Debug("FenvevoMain.Main() found at least one '" + entryAssembly.ManifestModule.Name + "' exists. activate it.");
                // The message appears for exactly two processes or an existing mutex; with three
                // or more processes and a new mutex the process still activates another window and
                // exits, but silently.
                if (processes.Length == 2 || !createNewMutex)
                {
                    if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        MessageBox.Show(StringResource.one_instance, StringResource.remote_fax, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                    }
                    else
                    {
                        MessageBox.Show(StringResource.one_instance, StringResource.remote_fax, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                try
                {
                    // Activates a window only when the first listed process runs under the same
                    // user; that process may be this one with no main window, so a zero handle
                    // falls back to the second process.
                    if (processes != null && processes.Length > 1 && GetProcessUserName(processes[0].Handle).Equals(currentUserName))
                    {
                        int windowHandle = processes[0].MainWindowHandle.ToInt32();
                        if (windowHandle == 0)
                        {
                            windowHandle = processes[1].MainWindowHandle.ToInt32();
                        }
                        SetForegroundWindow(windowHandle);
                    }
                }
                catch (Exception ex)
                {
                    logger.Debug("FenvevoMain.Main()", ex);
                }
                finally
                {
                    // Runs whether or not activation worked, so a detected duplicate always
                    // records a failure and kills itself.
                    try
                    {
                        LaunchOperation failedOperation = LoggingMngr.GenerateLogOperation(DateTime.Now, Guid.NewGuid(), OperationResult.Failed, ApplicationAuth.Instance.IsLocalPasswordUsed());
                        LoggingMngr.FireAuditLogEvent(ActionType.AddRecord, new object[] { failedOperation });
                        LoggingMngr.UnsubscribeAuditLogHandler();
                        Process.GetCurrentProcess().Kill();
                    }
                    catch (Exception ex)
                    {
                        logger.Debug("FenvevoMain.Main()", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Kills every listed process except this one; because the try wraps the loop, the first
        /// failure stops the rest.
        /// </summary>
        private static void killProcesses(IEnumerable<Process> processes)
        {
            try
            {
                foreach (Process process in processes)
                {
                    if (process.Id != Process.GetCurrentProcess().Id)
                    {
                        process.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug("FenvevoMain.killProcesses()", ex);
                }
            }
        }

        /// <summary>
        /// Skipped whenever any switch was given; otherwise shows the splash unless /splashoff is
        /// present.
        /// </summary>
        private static void showSplash(Dictionary<string, string[]> args)
        {
            if (Configuration.CommandLine)
            {
                return;
            }
            string[] values;
            if (args == null || !args.TryGetValue("splashoff", out values))
            {
                string version = VersionProvider.AssemblyInformationalVersion;
                string copyright = ResourceService.GetString("copyright");
                string allRightsReserved = ResourceService.GetString("all_rights_reserved");
                Splash.ShowSplash(version, copyright, allRightsReserved);
            }
        }

        /// <summary>
        /// Without /adminonly, the user is authenticated with the splash as owner;
        /// LocalPasswordDisabled, WrongPassword and Cancelled close the splash and fail, and any
        /// other result passes. With /adminonly, only admin users pass and no prompt is shown. Any
        /// exception fails the check.
        /// </summary>
        private static bool verifyUser(Dictionary<string, string[]> args)
        {
            try
            {
                Splash.SetStatus(ResourceService.GetString("status_verify_user_permission"));
                string[] values = null;
                if (args == null || !args.TryGetValue("adminonly", out values))
                {
                    ApplicationAuth.AuthResult result = ApplicationAuth.Instance.AuthCurrentUser(Splash.Instance);
                    if (result == ApplicationAuth.AuthResult.LocalPasswordDisabled)
                    {
                        if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                        {
                            MessageBox.Show(Splash.Instance, ResourceService.GetString("error_fenvevo_start_denied_local_password_disabled"), ResourceService.GetString("error_access_denied"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                        }
                        else
                        {
                            MessageBox.Show(Splash.Instance, ResourceService.GetString("error_fenvevo_start_denied_local_password_disabled"), ResourceService.GetString("error_access_denied"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        Splash.CloseForm();
                        return false;
                    }
                    if (result == ApplicationAuth.AuthResult.WrongPassword)
                    {
                        if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                        {
                            MessageBox.Show(Splash.Instance, ResourceService.GetString("error_fenvevo_start_denied_wrong_password"), ResourceService.GetString("error_access_denied"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                        }
                        else
                        {
                            MessageBox.Show(Splash.Instance, ResourceService.GetString("error_fenvevo_start_denied_wrong_password"), ResourceService.GetString("error_access_denied"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        Splash.CloseForm();
                        return false;
                    }
                    if (result == ApplicationAuth.AuthResult.Cancelled)
                    {
                        Splash.CloseForm();
                        return false;
                    }
                }
                else if (!ApplicationAuth.IsAdminUser)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.Debug("FenvevoMain.Main(): User not authorized to launch fenvevo, /adminonly specified.");
                    }
                    Splash.CloseForm();
                    return false;
                }
            }
            catch (Exception ex)
            {
                logger.Error("FenvevoMain.verifyUser()", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the first value of /uiculture, trimmed, for example "/uiculture de-DE"; a bad
        /// culture name or a switch with no value throws, is ignored, and the current culture is
        /// kept.
        /// </summary>
        private static void ChangeUICulture(Dictionary<string, string[]> args)
        {
            if (args.ContainsKey("uiculture"))
            {
                string[] values = args["uiculture"];
                try
                {
                    Application.CurrentCulture = new CultureInfo(values[0].Trim());
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Groups values under the switch before them, skipping repeats within one run. Example:
        /// {"/uiculture", "de-DE", "/adminonly", "/uiculture", "fr-FR"} gives adminonly = [] and
        /// uiculture = ["fr-FR", "de-DE"], because a repeated switch puts its new values ahead of
        /// the earlier ones. Values before the first switch and after a bare "/" are discarded.
        /// </summary>
        private static Dictionary<string, string[]> processArgs(string[] args)
        {
            Dictionary<string, string[]> result = new Dictionary<string, string[]>();
            try
            {
                if (args != null && args.Length != 0)
                {
                    List<string> values = new List<string>();
                    string currentSwitch = null;
                    foreach (string arg in args)
                    {
                        if (arg.StartsWith(SWITCH_CH))
                        {
                            if (!string.IsNullOrEmpty(currentSwitch))
                            {
                                if (result.ContainsKey(currentSwitch))
                                {
                                    values.AddRange(result[currentSwitch]);
                                }
                                result[currentSwitch] = values.ToArray();
                            }
                            currentSwitch = arg.Substring(SWITCH_CH.Length);
                            values.Clear();
                        }
                        else if (!values.Contains(arg))
                        {
                            values.Add(arg);
                        }
                    }
                    if (!string.IsNullOrEmpty(currentSwitch))
                    {
                        if (result.ContainsKey(currentSwitch))
                        {
                            values.AddRange(result[currentSwitch]);
                        }
                        result[currentSwitch] = values.ToArray();
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Exits when the registry shows no 4.8-or-later release; an error while reading the
        /// registry is logged and startup continues.
        /// </summary>
        private static void CheckDotNet()
        {
            try
            {
                bool isInstalled = false;
                Get48FromRegistry(out isInstalled);
                if (!isInstalled)
                {
                    MessageBox.Show(StringResource.ERR_DOTNETREQUIRED, StringResource.remote_fax, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    logger.Info("############# Shutting down Remote Fax #############");
                    Environment.Exit(Environment.ExitCode);
                }
            }
            catch (Exception ex)
            {
                logger.Error("############# Shutting down Remote Fax #############");
                logger.Error(ex);
            }
        }

        /// <summary>
        /// Reads Release from the 32-bit registry view; a missing value converts to 0, which counts
        /// as not installed.
        /// </summary>
        private static void Get48FromRegistry(out bool FourPointEightOrLater)
        {
            using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\"))
            {
                int releaseKey = Convert.ToInt32(key.GetValue("Release"));
                logger.Info(".NET Framework Version: " + CheckFor48DotVersion(releaseKey, out FourPointEightOrLater));
            }
        }

        /// <summary>
        /// A release of 528040 or more sets OrLater to true; 500000 sets it to false and returns
        /// the not-detected text.
        /// </summary>
        private static string CheckFor48DotVersion(int releaseKey, out bool OrLater)
        {
            if (releaseKey >= 528040)
            {
                OrLater = true;
                return "4.8 or later";
            }
            OrLater = false;
            return "No 4.8 or later version detected";
        }
    }
}
