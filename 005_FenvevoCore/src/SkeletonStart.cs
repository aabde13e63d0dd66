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

namespace Fenvevo.Core.Extension
{
    public interface IActivator
    {
        // members implied by the 5 implementing Activator/WorkbenchAutoStart classes (no call site through the interface)
        event EventHandler OwnerChanged;
        object Owner { get; set; }
        void Initialize(Dictionary<string, string[]> args);
        void Start(Dictionary<string, string[]> args);
        void Stop(Dictionary<string, string[]> args);
    }

    public interface ISplashUpdator
    {
        void UpdateStatus(string newStatus);   // implied by implementer SplashUpdator
    }

    public static class ExtensionHandler
    {
        public static void Initialize(ICSharpCode.Core.CoreStartup coreStartup, string startupPath, bool oem) { throw null; }
        public static void InitializeAddins(Dictionary<string, string[]> args) { throw null; }
        public static void StartAddins(Dictionary<string, string[]> args, ISplashUpdator splashUpdator) { throw null; }
        public static void EndAddins(Dictionary<string, string[]> args, int timeout) { throw null; }
    }
}

namespace Fenvevo.Core.Launcher
{
    public enum OperationType { }   // kind not determined: only used as the type of ILauncher.Type

    public interface ILauncher
    {
        // members implied by implementer DeviceFaxNotificationsLauncher (all its public members; no call site through the interface)
        string Name { get; set; }
        string TranslatedName { get; }
        OperationType Type { get; set; }
        bool Supported(string address);
        string ValidateParam(Dictionary<string, string[]> args);
        string Launch(Dictionary<string, string[]> args, LauncherAppContext appContext);
    }

    public class LauncherAppContext
    {
        // ctor called as new LauncherAppContext(null, LaunchPad.Instance.Launchers, null): types of args 0 and 2 not determined
        public LauncherAppContext(object arg0, List<ILauncher> launchers, object arg2) { throw null; }
        public void CloseSplashScreen() { throw null; }
        public void OnFormClosed(object sender, EventArgs e) { throw null; }
        public void OnFormShown(object sender, EventArgs e) { throw null; }
        public int FormCount { get; set; }
    }

    public class LaunchPad
    {
        public LaunchPad() { throw null; }
        public static LaunchPad Instance { get { throw null; } }
        public List<ILauncher> Launchers { get { throw null; } }   // element/collection type not determined (only passed to LauncherAppContext ctor)
        public void BeginLaunch(Dictionary<string, string[]> args) { throw null; }
    }
}

namespace Fenvevo.Core.CmdConsole
{
    public class CmdConsole
    {
        public static string ValidateAddress(Dictionary<string, string[]> args, string name) { throw null; }
    }
}


namespace Fenvevo.Core.Workbench
{
    public interface IManagerView   // PLACEHOLDER name: type of WorkbenchForm.ActiveManagerView is never named in the code
    {
        List<string> SelectedItemIds { get; }
    }

    public class WorkbenchForm : Form
    {
        public static WorkbenchForm Instance { get { throw null; } }
        public IManagerView ActiveManagerView { get { throw null; } }
    }

    public abstract class AbstractKMToolCommand : ICSharpCode.Core.AbstractCommand
    {
        public ToolStripItem ToolbarItem { get; set; }   // assigned a ToolbarStripButton and a ToolBarNumericTextBox; exact declared type not determined
        public virtual bool IsEnabled { get { throw null; } }
    }

    public abstract class AbstractKMMenuCommand   // base type not implied (only `public override void Run()` in ViewDeviceFaxNotificationsCommand)
    {
        public abstract void Run();
    }
}

namespace Fenvevo.Core.LoggingManager
{
    public static class LogExporter
    {
        public static void AddScheduledExportJob() { throw null; }
    }

    public static class LoggingMngr
    {
        public static void SubscribeAuditLogHandler() { throw null; }
        public static void UnsubscribeAuditLogHandler() { throw null; }
        public static LaunchOperation GenerateLogOperation(DateTime time, Guid id, OperationResult result, bool isLocalPasswordUsed) { throw null; }
        public static void FireAuditLogEvent(ActionType action, object[] args) { throw null; }
    }

    public class LaunchOperation { }

    public enum OperationResult { Failed, Success }

    public enum ActionType { AddRecord }
}

namespace Fenvevo.Core.LoggingManager.Resuorces
{
    internal class StringResource { }
}

namespace Fenvevo.Core.Manager.Resources
{
    internal class StringResource { }
}

namespace Fenvevo.Core.Security.Protection
{
    public class ApplicationAuth
    {
        public enum AuthResult { LocalPasswordDisabled, WrongPassword, Cancelled }
        public static ApplicationAuth Instance { get { throw null; } }
        public static bool IsAdminUser { get { throw null; } }
        public bool IsLocalPasswordUsed() { throw null; }
        public AuthResult AuthCurrentUser(IWin32Window owner) { throw null; }   // called with Splash.Instance (a Form)
    }
}

namespace Fenvevo.Versioning
{
    public static class VersionProvider
    {
        public static string AssemblyInformationalVersion { get { throw null; } }
    }
}

namespace Fenvevo.Core.Services.Splash.Properties
{
    internal class Resources
    {
        internal static Bitmap splash { get { throw null; } }
        internal static Bitmap splashoem { get { throw null; } }
        internal static Bitmap splashoemrtl { get { throw null; } }
        internal static Bitmap splashrtl { get { throw null; } }
    }
}
