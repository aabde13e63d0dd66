using System;
using System.Collections.Generic;

namespace Fenvevo.Core.Workbench
{
    /// <summary>
    /// The view an add-in registers under /Fenvevo/Workbench/ManagerView (a Control); the
    /// workbench shows it filling the window.
    /// </summary>
    public interface IManagerView
    {
        /// <summary>
        /// Ids of the selected items (device ids).
        /// </summary>
        List<string> SelectedItemIds { get; }

        /// <summary>
        /// Raised when the selection changes; the workbench then updates its menu and toolbar
        /// items.
        /// </summary>
        event EventHandler SelectionChanged;
    }
}
