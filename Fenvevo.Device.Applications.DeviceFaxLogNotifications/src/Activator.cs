/*
 * Implements the extension activator contract with an owner that can come from either constructor
 * or the Owner property; Initialize, Start and Stop accept their argument dictionaries and do
 * nothing.
 */
using System;
using System.Collections.Generic;

namespace Fenvevo.Device.Applications.DeviceFaxLogNotifications
{
    sealed class Activator : Fenvevo.Core.Extension.IActivator
    {
        object pOwner = null;
        public event EventHandler OwnerChanged = null;

        public Activator()
            : base()
        {
        }

        public Activator(object pOwner)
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
        /// Unlike WorkbenchAutoStart.Start, this creates no FaxLog form, so this activator starts
        /// no polling.
        /// </summary>
        public void Start(Dictionary<string, string[]> args)
        {
        }
    }
}
