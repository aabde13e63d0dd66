using System;
using System.Windows.Forms;

namespace Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager
{
    /// <summary>
    /// Keeps one dialog window per key (window type and device) and limits how many windows of one
    /// type are open at a time.
    /// </summary>
    public interface IWindowManager
    {
        string GenerateKey(Type formType, string deviceId);

        /// <summary>The open window registered under the key, or null.</summary>
        Form GetDialogWindow(string key);

        /// <summary>Registers a window under the key until it closes.</summary>
        void SetDialogWindow(string key, Form form);

        /// <summary>True (after telling the user) when no further window of this type may open.</summary>
        bool IsMaximumWindowsOpened(Type formType);

        /// <summary>Same as IsMaximumWindowsOpened, without telling the user.</summary>
        bool IsMaximumWindowsOpenedWithoutMessageRemoteFax(Type formType);

        /// <summary>Places the form over the middle of the target, or of the screen when there is none.</summary>
        void CenterFormTo(Form form, Form target);
    }
}
