using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using ICSharpCode.Core;



namespace Fenvevo.Core.Workbench.Gui
{
    /// <summary>
    /// ToolBar button class ported from SharpDevelop
    /// </summary>
    
    public class ToolbarStripButton : ToolStripButton, IStatusUpdate
    {
        #region Members 

        private object caller;
        private Codon codon;
        private AbstractKMToolCommand toolCommand;
        private string sID;

        #endregion // Members 
        #region Constructors 

        /// <summary>
        /// Provides a link between the GUI in menu and the business logic
        /// </summary>
        /// <param name="codon">
        /// An instance of <see cref = "ICSharpCode.Core.Codon" /> that contains all
        /// informations about the button.
        /// </param>
        /// <param name="caller">The Winform object (i.e. GridView)
        /// that gets a disabled state if <code>ConditionFailedAction</code> is set to
        /// <code>ConditionFailedAction.Disable</code>
        /// and the business logic implies the object being disabled.
        /// </param>
        public ToolbarStripButton(Codon codon, object caller)
        {
            // Use the same RightToLeft behavior as parent is
            this.RightToLeft = RightToLeft.Inherit;
            this.caller = caller;
            this.codon = codon;
            this.ImageScaling = ToolStripItemImageScaling.None;

            sID = codon.Properties["id"];
            this.Padding = new Padding(0,0,0,0);
            this.Margin = new Padding(0);
            this.ImageAlign = ContentAlignment.MiddleCenter;

			// Creation may yield null here. In that case OnClick retries creating the command on
			// each click.
			toolCommand = (AbstractKMToolCommand)codon.AddIn.CreateObject(codon.Properties["class"]);
			if (toolCommand != null)
			{
				toolCommand.Owner = caller; 
                toolCommand.ToolbarItem = this;
			}
            if (this.Image == null && codon.Properties.Contains("icon"))
			{
                this.Image = ICSharpCode.Core.ResourceService.GetBitmap(codon.Properties["icon"]);
			}
            // UpdateText runs after UpdateStatus, so the codon's "tooltip" replaces any
            // "new_control_caption" tooltip at construction.
            UpdateStatus();
            UpdateText();
            // This runs after UpdateStatus, so a "checked" property overrides the
            // condition-derived state until the next status update. bool.Parse throws on anything
            // but true or false.
            if(codon.Properties.Contains("checked"))
            {
                this.Checked = bool.Parse(codon.Properties["checked"]);
            }
        }

        #endregion // Constructors 
        #region Properties and Attributes 
        public string ID
        {
            get { return sID; }
        }
        public AbstractKMToolCommand ToolCommand
        {
            get { return toolCommand; }
        }
        #endregion // Properties and Attributes
        #region Methods 
        /// <summary>
        /// Handler called, when menu item is clicked
        /// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (toolCommand == null)
			{ 
				toolCommand = (AbstractKMToolCommand)codon.AddIn.CreateObject(codon.Properties["class"]);
			}
			if (toolCommand != null)
			{
				// Owner and item are set again before each run, so the command always sees the
				// current caller.
				toolCommand.Owner = caller; 
                toolCommand.ToolbarItem = this;
				toolCommand.Run(); 
			}
		}
        /// <summary>
        /// Updates the enabled state/status of the control based on its
        /// condition path
        /// </summary>
        virtual public void UpdateStatus()
        {
            if (codon != null)
            {
                ConditionFailedAction cfa = codon.GetFailedAction(caller);
                this.Visible = (cfa != ConditionFailedAction.Exclude);
                bool enabled = (cfa != ConditionFailedAction.Disable);
                if (enabled && (toolCommand != null))
                {
                    enabled = toolCommand.IsEnabled;
                }
                this.Enabled = enabled;
                bool bChecked = false;
                // The button is checked if any condition has checked="true". When several
                // conditions set "new_control_caption", the last one wins the tooltip.
                foreach (ICondition c in codon.Conditions)
                {
                    Condition cd = (Condition)c;
                    bChecked |= cd.Properties["checked"] == "true";
                    if (cd.Properties.Contains("new_control_caption")) 
                        this.ToolTipText = cd.Properties["new_control_caption"];
                }
                this.Checked = bChecked;
            }
        }
        /// <summary>
        /// Updates the text for the tooltip.
        /// </summary>
        virtual public void UpdateText()
        {
  
           if (codon != null)
            {
                String strLocalText = ICSharpCode.Core.StringParser.Parse(codon.Properties["tooltip"]);
                if (strLocalText != null)
                {
                    strLocalText = strLocalText.Replace("&&", "##").Replace("&", "").Replace("##", "&");
                }
                this.ToolTipText = strLocalText;
            }
        }
        #endregion // Methods
    }
}
