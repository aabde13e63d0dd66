/*
 * Implements IActivator. The Owner setter raises OwnerChanged on every assignment, even when the
 * same value is assigned again. Start registers the neutral string resources. Initialize and Stop
 * ignore their arguments.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ICSharpCode.Core;

using Fenvevo.Core.Extension;
using Fenvevo.Core.Manager.Resources;
using Fenvevo.Core.Services.Splash;

namespace Fenvevo.Core.Manager
{
    internal class Activator : IActivator
    {
        #region Members

        private object owner;

        #endregion //Members

        #region IActivator Members

        public object Owner
        {
            get { return owner; }
            set { owner = value; OnOwnerChanged(EventArgs.Empty); }
        }

        protected void OnOwnerChanged(EventArgs e)
        {
            // The null check means raising the event with no subscribers does nothing.
            if (null != OwnerChanged) OwnerChanged(this, e);
        }

        public event EventHandler OwnerChanged;

        public void Initialize(Dictionary<string, string[]> args)
        {
        }

        public void Start(Dictionary<string, string[]> args)
        {
            // A ResourceManager built from the StringResource type looks up the string table
            // embedded alongside that type.
            ResourceService.RegisterNeutralStrings(new System.Resources.ResourceManager(typeof(StringResource)));
        }

        public void Stop(Dictionary<string, string[]> args)
        {
        }

        #endregion
    }
}
