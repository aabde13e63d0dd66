using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Fenvevo.Core.Services.Splash;

namespace Fenvevo.Core.Launcher
{
    /// <summary>
    /// Message loop context of a command-line launch: counts the forms a launcher opens
    /// (FormCount, OnFormShown, OnFormClosed) and ends the loop when the last one closes.
    /// </summary>
    public class LauncherAppContext : ApplicationContext
    {
        /// <summary>
        /// Creates the context.
        /// </summary>
        /// <param name="mainForm">A form to count from the start (hooked like the launcher's
        /// forms), or null.</param>
        /// <param name="launchers">The launchers known to the launch pad (not used by the context).</param>
        /// <param name="args">The command-line arguments (not used by the context).</param>
        public LauncherAppContext(object mainForm, List<ILauncher> launchers, object args)
        {
            Form form = mainForm as Form;
            if (form != null)
            {
                form.Closed += OnFormClosed;
                form.Shown += OnFormShown;
                FormCount++;
            }
        }

        /// <summary>
        /// Number of open forms of this context.
        /// </summary>
        public int FormCount { get; set; }

        /// <summary>
        /// Closes the splash screen (if it is shown).
        /// </summary>
        public void CloseSplashScreen()
        {
            Splash.CloseForm();
        }

        /// <summary>
        /// A counted form is shown: the splash goes and the form comes to the front.
        /// </summary>
        public void OnFormShown(object sender, EventArgs e)
        {
            CloseSplashScreen();
            Form form = sender as Form;
            if (form != null)
            {
                form.Activate();
            }
        }

        /// <summary>
        /// A counted form is closed: when it was the last one, the message loop ends.
        /// </summary>
        public void OnFormClosed(object sender, EventArgs e)
        {
            FormCount--;
            if (FormCount <= 0)
            {
                ExitThread();
            }
        }
    }
}
