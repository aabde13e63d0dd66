using System;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.Core;
using log4net;

namespace Fenvevo.Core.Security.Protection
{
    /// <summary>
    /// Start check. The settings (PropertyService) hold the mode (AuthenticationMode) and the
    /// local password as a hash (LocalPasswordHash: SHA-256 of the UTF-8 password, hexadecimal).
    /// With no mode set the start is allowed. In the mode "LocalPassword" the user must type the
    /// local password in a prompt owned by the splash; without a stored password the start is
    /// refused.
    /// </summary>
    public class ApplicationAuth
    {
        public const string AUTH_MODE_PROPERTY = "AuthenticationMode";
        public const string LOCAL_PASSWORD_PROPERTY = "LocalPasswordHash";
        public const string MODE_LOCAL_PASSWORD = "LocalPassword";

        public enum AuthResult
        {
            /// <summary>The local password mode is set but no local password is stored.</summary>
            LocalPasswordDisabled,
            /// <summary>The typed password does not match.</summary>
            WrongPassword,
            /// <summary>The user cancelled the prompt.</summary>
            Cancelled,
            /// <summary>The user may start the program.</summary>
            Success
        }

        private static ILog logger = LogManager.GetLogger("remotefax.log");
        private static readonly ApplicationAuth instance = new ApplicationAuth();

        private ApplicationAuth()
        {
        }

        public static ApplicationAuth Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Whether the current user is an administrator, as the operating system answers.
        /// </summary>
        public static bool IsAdminUser
        {
            get
            {
                WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                return principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        /// <summary>
        /// Whether the settings ask for the local password.
        /// </summary>
        public bool IsLocalPasswordUsed()
        {
            return string.Equals(PropertyService.Get(AUTH_MODE_PROPERTY), MODE_LOCAL_PASSWORD, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Checks the current user: Success without the local password mode; otherwise the user
        /// types the password in a prompt owned by owner.
        /// </summary>
        public AuthResult AuthCurrentUser(IWin32Window owner)
        {
            if (!IsLocalPasswordUsed())
            {
                return AuthResult.Success;
            }
            Control ownerControl = WaitForWindow(owner as Control);
            string storedHash = PropertyService.Get(LOCAL_PASSWORD_PROPERTY);
            if (string.IsNullOrEmpty(storedHash))
            {
                logger.Info("ApplicationAuth: local password mode without a local password");
                return AuthResult.LocalPasswordDisabled;
            }
            string password = null;
            DialogResult result = DialogResult.Cancel;
            MethodInvoker prompt = delegate
            {
                using (LocalPasswordDialog dialog = new LocalPasswordDialog())
                {
                    result = owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
                    password = dialog.Password;
                }
            };
            // The prompt runs on the thread of its owner (the splash has a thread of its own).
            if (ownerControl != null && ownerControl.InvokeRequired)
            {
                ownerControl.Invoke(prompt);
            }
            else
            {
                prompt();
            }
            if (result != DialogResult.OK)
            {
                return AuthResult.Cancelled;
            }
            if (!string.Equals(HashPassword(password), storedHash.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                logger.Info("ApplicationAuth: wrong local password");
                return AuthResult.WrongPassword;
            }
            return AuthResult.Success;
        }

        /// <summary>
        /// The owner window of the prompt and of the refusal messages may still be in the making
        /// on its own thread (the splash): waits (at most 5 s) until its message loop runs.
        /// Returns the owner when it can take calls, else null.
        /// </summary>
        private static Control WaitForWindow(Control owner)
        {
            if (owner == null)
            {
                return null;
            }
            for (int i = 0; i < 100 && !owner.IsHandleCreated && !owner.IsDisposed; i++)
            {
                Thread.Sleep(50);
            }
            if (!owner.IsHandleCreated || owner.IsDisposed)
            {
                return null;
            }
            if (owner.InvokeRequired)
            {
                owner.Invoke(new MethodInvoker(delegate { }));
            }
            return owner;
        }

        /// <summary>
        /// SHA-256 of the UTF-8 password, as lower-case hexadecimal (the form LocalPasswordHash
        /// stores).
        /// </summary>
        private static string HashPassword(string password)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty));
                StringBuilder text = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    text.Append(b.ToString("x2"));
                }
                return text.ToString();
            }
        }
    }
}
