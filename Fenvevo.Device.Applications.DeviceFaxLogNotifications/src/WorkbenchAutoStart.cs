using System;
using System.Collections.Generic;

namespace Fenvevo.Device.Applications.DeviceFaxLogNotifications
{
    /// <summary>
    /// Activator whose Start creates and shows the hidden FaxLog form and disposes it, with its tray
    /// icons, on the UI thread when the application exits; Initialize and Stop do nothing.
    /// </summary>
    sealed class WorkbenchAutoStart : Fenvevo.Core.Extension.IActivator
    {
        object pOwner = null;
        public event EventHandler OwnerChanged = null;

        public WorkbenchAutoStart()
            : base()
        {
        }

        public WorkbenchAutoStart(object pOwner)
        {
            this.pOwner = pOwner;
        }

        public object Owner
        {
            get
            {
                return pOwner;
            }

            set
            {
                pOwner = value;
            }
        }



        public void Initialize(Dictionary<string, string[]> args)
        {
        }

        public void Stop(Dictionary<string, string[]> args)
        {
        }

        /// <summary>
        /// Each call builds a new FaxLog, so calling Start twice gives two sets of five timers
        /// polling the same devices and showing duplicate balloons.
        /// </summary>
        public void Start(Dictionary<string, string[]> args)
        {
            FaxLog faxLog = new FaxLog();
            faxLog.Show();
            System.Windows.Forms.Application.ApplicationExit += delegate { if (!faxLog.InvokeRequired) faxLog.Dispose(); };
        }

    }
}
