/*
 * A fixed modal form with a masked text box and OK and Cancel buttons, whose DialogResult values
 * close it. ApplicationAuth reads Password after ShowDialog returns. The texts come from the
 * form's resources.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Fenvevo.Core.Security.Protection
{
    /// <summary>
    /// Prompt for the local password at start (texts in LocalPasswordDialog.resx).
    /// </summary>
    internal class LocalPasswordDialog : Form
    {
        private Label lblPassword;
        private TextBox txtPassword;
        private Button btnOK;
        private Button btnCancel;

        public LocalPasswordDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The typed password.
        /// </summary>
        public string Password
        {
            get { return txtPassword.Text; }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LocalPasswordDialog));
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            //
            // lblPassword
            //
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new Point(12, 15);
            this.lblPassword.Name = "lblPassword";
            resources.ApplyResources(this.lblPassword, "lblPassword");
            //
            // txtPassword
            //
            this.txtPassword.Location = new Point(15, 38);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new Size(290, 20);
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.TabIndex = 0;
            //
            // btnOK
            //
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(149, 72);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.TabIndex = 1;
            resources.ApplyResources(this.btnOK, "btnOK");
            //
            // btnCancel
            //
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(230, 72);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.TabIndex = 2;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            //
            // LocalPasswordDialog
            //
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(320, 110);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LocalPasswordDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
