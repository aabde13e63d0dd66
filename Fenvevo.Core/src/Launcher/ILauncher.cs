using System.Collections.Generic;

namespace Fenvevo.Core.Launcher
{
    /// <summary>
    /// A command-line launcher, registered under /Fenvevo/Launchers. Its Name is the switch that
    /// picks it (e.g. /DeviceFaxNotifications).
    /// </summary>
    public interface ILauncher
    {
        string Name { get; set; }

        string TranslatedName { get; }

        OperationType Type { get; set; }

        /// <summary>
        /// Whether the device at the address supports what the launcher opens.
        /// </summary>
        bool Supported(string address);

        /// <summary>
        /// Null when the arguments are valid, otherwise the localized error text.
        /// </summary>
        string ValidateParam(Dictionary<string, string[]> args);

        /// <summary>
        /// Opens the launcher's forms in the context; null on success, otherwise the localized
        /// error text.
        /// </summary>
        string Launch(Dictionary<string, string[]> args, LauncherAppContext appContext);
    }
}
