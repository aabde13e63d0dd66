using System;
using System.Windows.Forms;
using ICSharpCode.Core;
using log4net;

namespace Fenvevo.Core.Workbench.Gui
{
    /// <summary>
    /// Menu item made from a MenuItem codon: its label, its visible/enabled state from the
    /// codon's conditions, and its command (codon "class", an AbstractKMMenuCommand) run on click.
    /// </summary>
    public class MenuCommandItem : ToolStripMenuItem, IStatusUpdate
    {
        private static ILog logger = LogManager.GetLogger("remotefax.log");
        private object caller;
        private Codon codon;

        public MenuCommandItem(Codon codon, object caller)
        {
            this.codon = codon;
            this.caller = caller;
            this.Name = codon.Id;
            UpdateText();
            UpdateStatus();
        }

        public Codon Codon
        {
            get { return codon; }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (string.IsNullOrEmpty(codon.Properties["class"]))
            {
                return;
            }
            AbstractKMMenuCommand command = codon.AddIn.CreateObject(codon.Properties["class"]) as AbstractKMMenuCommand;
            if (command == null)
            {
                logger.Error("MenuCommandItem: no menu command " + codon.Properties["class"]);
                return;
            }
            command.Owner = caller;
            command.Run();
        }

        /// <summary>
        /// Hidden when a condition excludes the item, disabled when one disables it.
        /// </summary>
        public virtual void UpdateStatus()
        {
            ConditionFailedAction cfa = codon.GetFailedAction(caller);
            this.Available = (cfa != ConditionFailedAction.Exclude);
            this.Enabled = (cfa != ConditionFailedAction.Disable);
        }

        public virtual void UpdateText()
        {
            this.Text = StringParser.Parse(codon.Properties["label"]);
        }
    }
}
