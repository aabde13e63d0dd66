using System.Windows.Forms;

namespace Fenvevo.Core.Workbench
{
    /// <summary>
    /// Command of a toolbar item (ToolbarStripButton, ToolBarNumericTextBox): Owner is the
    /// caller, ToolbarItem the item that runs it.
    /// </summary>
    public abstract class AbstractKMToolCommand : ICSharpCode.Core.AbstractCommand
    {
        /// <summary>
        /// The toolbar item that runs this command.
        /// </summary>
        public ToolStripItem ToolbarItem { get; set; }

        /// <summary>
        /// Whether the item may be used; true unless a command says otherwise.
        /// </summary>
        public virtual bool IsEnabled
        {
            get { return true; }
        }
    }
}
