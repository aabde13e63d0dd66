using System;
using System.Collections.Generic;
using ICSharpCode.Core;
using Fenvevo.Core.Extension;
using log4net;
using System.Resources;
using Fenvevo.Core.LoggingManager.Resources;

namespace Fenvevo.Core.LoggingManager
{
    /// <summary>
    /// Extension activator for the logging module: registers its neutral strings on Initialize and
    /// schedules the log export job on Start; Stop does nothing.
    /// </summary>
    internal sealed class Activator : IActivator
    {
        /// <summary>
        /// Instantiates the object.
        /// </summary>
        public Activator()
        {
        }

        /// <summary>
        /// Instantiates and sets the 'owner' object.
        /// </summary>
        public Activator(object pOwner)
        {
            this.pOwner = pOwner;
        }

        /// <summary>
        /// Occurs when the owner changes.
        /// </summary>
        public event EventHandler OwnerChanged;

        private object pOwner;

        /// <summary>
        /// Allows for any object to own this activator, such as a calculator
        /// </summary>
        public object Owner
        {
            get { return pOwner; }
            // Setting the owner always raises OwnerChanged, even when the new value equals the old
            // one.
            set
            {
                pOwner = value;
                if (OwnerChanged != null)
                { OwnerChanged(this, new EventArgs()); }
            }
        }

        /// <summary>
        /// Initializes strings.
        /// </summary>
        public void Initialize(Dictionary<string, string[]> args)
        {
            // Must run before anything looks up this module's strings through ResourceService, or
            // those lookups will not find them.
            ICSharpCode.Core.ResourceService.RegisterNeutralStrings(new ResourceManager(typeof(StringResource)));
        }

        /// <summary>
        /// Triggered when fenvevo is started.
        /// Adds a cron job for logging export.
        /// </summary>
        public void Start(Dictionary<string, string[]> args)
        {
            LogExporter.AddScheduledExportJob();
        }

        public void Stop(Dictionary<string, string[]> args)
        {
        }
    }
}
