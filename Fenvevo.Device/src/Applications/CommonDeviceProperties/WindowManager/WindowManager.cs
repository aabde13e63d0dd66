/*
 * Keeps a key-to-window map in one shared instance. A key joins the form type's full name and the
 * device id with a bar, and a registered window removes itself from the map when it closes, unless
 * another window has taken its key by then. The per-type limit is counted over
 * Application.OpenForms rather than over the map, so unregistered windows count as well.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager
{
    /// <summary>
    /// The one IWindowManager of the program.
    /// </summary>
    public class WindowManager : IWindowManager
    {
        /// <summary>Most windows of one type open at the same time.</summary>
        public const int MAXIMUM_WINDOWS_PER_TYPE = 5;

        private static readonly WindowManager instance = new WindowManager();

        private readonly Dictionary<string, Form> windows = new Dictionary<string, Form>();

        private WindowManager()
        {
        }

        public static IWindowManager Instance()
        {
            return instance;
        }

        public string GenerateKey(Type formType, string deviceId)
        {
            // For form type Ns.PropsForm and device D1 the key is "Ns.PropsForm|D1"; a null device
            // id gives "Ns.PropsForm|".
            return formType.FullName + "|" + deviceId;
        }

        public Form GetDialogWindow(string key)
        {
            Form form;
            if (windows.TryGetValue(key, out form) && !form.IsDisposed)
                return form;
            // Removing a key that is absent does nothing; a disposed window left under the key is
            // dropped, so the caller gets null and can create a new one.
            windows.Remove(key);
            return null;
        }

        public void SetDialogWindow(string key, Form form)
        {
            windows[key] = form;
            form.FormClosed += delegate
            {
                Form registered;
                if (windows.TryGetValue(key, out registered) && registered == form)
                    windows.Remove(key);
            };
        }

        public bool IsMaximumWindowsOpened(Type formType)
        {
            if (!IsMaximumWindowsOpenedWithoutMessageRemoteFax(formType))
                return false;
            MessageBox.Show(string.Format(LocalizeManager.GetLocalized("msg_max_windows_opened"), MAXIMUM_WINDOWS_PER_TYPE),
                LocalizeManager.GetLocalized("caption_error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return true;
        }

        public bool IsMaximumWindowsOpenedWithoutMessageRemoteFax(Type formType)
        {
            int count = 0;
            foreach (Form form in Application.OpenForms)
            {
                if (form.GetType() == formType)
                    count++;
            }
            // With the limit of 5, a sixth window is refused once five of that exact type are
            // open; instances of subclasses are not counted, because GetType must match exactly.
            return count >= MAXIMUM_WINDOWS_PER_TYPE;
        }

        public void CenterFormTo(Form form, Form target)
        {
            if (target == null || target.IsDisposed || !target.Visible || target.WindowState == FormWindowState.Minimized)
            {
                form.StartPosition = FormStartPosition.CenterScreen;
                return;
            }
            form.StartPosition = FormStartPosition.Manual;
            Rectangle bounds = target.Bounds;
            // Example: a 400x300 target at (100,100) and a 200x100 form give (200,200); a form
            // larger than the target gets a negative offset and extends past the target's left or
            // top edge.
            form.Location = new Point(bounds.Left + (bounds.Width - form.Width) / 2,
                bounds.Top + (bounds.Height - form.Height) / 2);
        }
    }
}
