using System;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
using ICSharpCode.Core;


namespace Fenvevo.Core.Workbench.Gui
{
    /// <summary>
    /// Toolbar text box that accepts digit keystrokes and runs its plugin command when Return is
    /// pressed. Its visibility and enabled state follow the codon's conditions and the command's
    /// IsEnabled.
    /// </summary>
    public class ToolBarNumericTextBox : ToolStripTextBox , IStatusUpdate 
    {
        private object caller;
        private Codon codon;
        AbstractKMToolCommand toolCommand;
        private string description = String.Empty;


        /// <summary>
        /// Provides a link between the GUI and the business logic
        /// </summary>
        /// <param name="codon">
        /// An instance of <see cref = "ICSharpCode.Core.Codon" /> that contains all
        /// informations about the button.
        /// </param>
        /// <param name="caller">The Winform object (i.e. GridView)
        /// that gets a disabled state if <code>ConditionFailedAction</code> is set to
        ///  <code>ConditionFailedAction.Disable</code>
        /// and the business logic implies the object being disabled.
        /// </param>
        public ToolBarNumericTextBox(Codon codon, object caller)
        {
            // Use the same RightToLeft behavior as parent is
            this.RightToLeft = RightToLeft.Inherit;
            this.caller = caller;
            this.codon  = codon;

            // Marks Delete as an input key, so the text box gets the key instead of the tool strip
            // handling it.
            this.TextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(TextBox_PreviewKeyDown);

			// The command type comes from the codon's "class" property. The cast throws if the
			// created object is not an AbstractKMToolCommand.
			toolCommand = (AbstractKMToolCommand)codon.AddIn.CreateObject(codon.Properties["class"]);
			if (toolCommand != null)
			{
				toolCommand.Owner = caller; 
                toolCommand.ToolbarItem = this;
			}
            else
            {
                throw new NullReferenceException("Can't create numeric textbox command");
            }
            // Text is set before status, so the label and tooltip exist even when the box starts
            // hidden or disabled.
            UpdateText();
            UpdateStatus();
        }
        public object Caller
        {
            get { return this.caller; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }

        }
        public AbstractKMToolCommand ToolCommand
        {
            get { return toolCommand; }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Return runs the command, and the key still goes on to the base handler afterwards.
            if (e.KeyCode.Equals(Keys.Return))                       
            {
                ToolCommand.Run();
            }

            base.OnKeyDown(e);
        }
        protected override void OnKeyPress(KeyPressEventArgs e)

        {
            // Digits and control characters such as Backspace pass through. Any other typed
            // character is marked handled, so it is never inserted.
            if(!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                if (!e.KeyChar.Equals(Keys.Delete))
                    e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        

        private void TextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if(e.KeyValue == (int)Keys.Delete)
                e.IsInputKey = true;
        }
        /// <summary>
        /// Gets if the CommandBarItem is enabled.
        /// </summary>
        override public bool Enabled
        {
            get
            {
                // With no codon there are no conditions to check, so the base state is used
                // unchanged.
                if (codon == null)
                {
                    return base.Enabled;
                }
                bool enabled = (codon.GetFailedAction(caller) != ConditionFailedAction.Disable);
                if (toolCommand != null)
                {
                    enabled &= toolCommand.IsEnabled;
                }
                // Every read recomputes the state from the conditions and the command, and writes
                // it back to the base.
                base.Enabled = enabled;
                return base.Enabled;
            }
        }
        /// <summary>
        /// Updates the enabled state of the control based on its
        /// condition path.
        /// </summary>
        virtual public void UpdateStatus()
        {
            if (codon != null)
            {
                ConditionFailedAction cfa = codon.GetFailedAction(caller);
                this.Visible = (cfa != ConditionFailedAction.Exclude);
                bool enabled = (cfa != ConditionFailedAction.Disable);
                if(enabled && (toolCommand != null))
                {
                    enabled = toolCommand.IsEnabled;
                }
                this.Enabled = enabled;
                // The inner TextBox is set as well, so the hosted control matches the tool strip
                // item.
                this.TextBox.Enabled = enabled;
                
            }
        }
        /// <summary>
        /// Updates the text for the menu command.
        /// </summary>
        virtual public void UpdateText()
        {
            if (codon.Properties.Contains("label"))
            {
                this.Text = ICSharpCode.Core.StringParser.Parse(codon.Properties["label"]);
            }
            if (codon.Properties.Contains("tooltip"))
            {
                String strLocalText = ICSharpCode.Core.StringParser.Parse(codon.Properties["tooltip"]);
                if (strLocalText != null)
                {
                    // Strips mnemonic ampersands from the tooltip while keeping doubled ones as a
                    // literal. For example, "Save && &Send" becomes "Save & Send".
                    strLocalText = strLocalText.Replace("&&", "##").Replace("&", "").Replace("##", "&");
                }
                this.ToolTipText = strLocalText;
            }
        }
        /// <summary>
        /// Updates the text for the menu command.
        /// </summary>
        /// The method allows to change the current text nonpermanently outside of the ITranslator interface.
        /// <param name="sNewText">Text string to set</param>
        virtual public void UpdateTextTo(String sNewText)
        {
            if (sNewText != null)
            {
                this.Text = sNewText;
            }
            else
            {
                this.Text = (String.Empty);
            }
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion // Component Designer generated code
    }
}
