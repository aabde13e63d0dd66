/*
 * Builds in code a fixed-size modal dialog with a user name box prefilled with the given name, a
 * masked password box, and OK and Cancel buttons, with the device address in the caption.
 * AcceptButton and CancelButton map Enter to OK and Esc to Cancel, and each button's DialogResult
 * closes the dialog. After OK the caller reads UserName and Password, and it may call
 * ClearPassword and show the same dialog again for another try.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Fenvevo.Device.Applications.CommonDeviceProperties
{
    /// <summary>
    /// Asks for the device login (user name and password) used by GuiCheckLogin.
    /// </summary>
    internal class LoginDialog : Form
    {
        private readonly Label lblUserName;
        private readonly TextBox txtUserName;
        private readonly Label lblPassword;
        /// <summary>
        /// A PasswordTextBox, so edits to the password, including those made by ClearPassword, set
        /// its IsChanged flag.
        /// </summary>
        private readonly PasswordTextBox txtPassword;
        private readonly Button buttonOk;
        private readonly Button buttonCancel;

        public LoginDialog(string address, string userName)
        {
            lblUserName = new Label();
            txtUserName = new TextBox();
            lblPassword = new Label();
            txtPassword = new PasswordTextBox();
            buttonOk = new Button();
            buttonCancel = new Button();
            SuspendLayout();

            lblUserName.AutoSize = true;
            lblUserName.Location = new Point(12, 17);
            lblUserName.Text = LocalizeManager.GetLocalized("lbl_login_user");
            txtUserName.Location = new Point(110, 14);
            txtUserName.Size = new Size(180, 20);
            // Prefills the name passed in; a null name leaves the box empty.
            txtUserName.Text = userName;
            txtUserName.TabIndex = 0;

            lblPassword.AutoSize = true;
            lblPassword.Location = new Point(12, 47);
            lblPassword.Text = LocalizeManager.GetLocalized("lbl_login_password");
            txtPassword.Location = new Point(110, 44);
            txtPassword.Size = new Size(180, 20);
            txtPassword.UseSystemPasswordChar = true;
            // The tab order runs user name 0, password 1, OK 2 and Cancel 3.
            txtPassword.TabIndex = 1;

            buttonOk.Location = new Point(134, 80);
            buttonOk.Size = new Size(75, 23);
            buttonOk.Text = LocalizeManager.GetLocalized("btn_ok");
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.TabIndex = 2;
            buttonCancel.Location = new Point(215, 80);
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.Text = LocalizeManager.GetLocalized("btn_cancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.TabIndex = 3;

            ClientSize = new Size(302, 115);
            Controls.Add(lblUserName);
            Controls.Add(txtUserName);
            Controls.Add(lblPassword);
            Controls.Add(txtPassword);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = LocalizeManager.GetLocalized("login_caption") + " (" + address + ")";
            ResumeLayout(false);
            // ResumeLayout(false) skips the pending layout, so PerformLayout runs it once now that
            // every control has been added.
            PerformLayout();
        }

        public string UserName
        {
            // Readable after ShowDialog returns, because closing a modal form hides it without
            // disposing it.
            get { return txtUserName.Text; }
        }

        public string Password
        {
            get { return txtPassword.Text; }
        }

        /// <summary>
        /// Empties the password and puts the focus on it for the next try.
        /// </summary>
        public void ClearPassword()
        {
            txtPassword.Text = string.Empty;
            // Setting ActiveControl puts the focus on the emptied password box, so the next
            // showing of the dialog starts there.
            ActiveControl = txtPassword;
        }
    }
}
