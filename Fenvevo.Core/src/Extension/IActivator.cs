using System;
using System.Collections.Generic;

namespace Fenvevo.Core.Extension
{
    /// <summary>
    /// Entry object of an add-in, registered under /Fenvevo/Activators of its .addin file.
    /// ExtensionHandler calls Initialize, Start and Stop of every activator in add-in order.
    /// </summary>
    public interface IActivator
    {
        /// <summary>
        /// Occurs when the owner changes.
        /// </summary>
        event EventHandler OwnerChanged;

        /// <summary>
        /// Any object that owns this activator.
        /// </summary>
        object Owner { get; set; }

        /// <summary>
        /// Called before the workspace is opened (register strings, images, ...).
        /// </summary>
        void Initialize(Dictionary<string, string[]> args);

        /// <summary>
        /// Called after the workspace is opened, before the launch.
        /// </summary>
        void Start(Dictionary<string, string[]> args);

        /// <summary>
        /// Called at exit.
        /// </summary>
        void Stop(Dictionary<string, string[]> args);
    }
}
