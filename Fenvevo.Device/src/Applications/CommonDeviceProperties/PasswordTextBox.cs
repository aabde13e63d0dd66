using System;
using System.Windows.Forms;

namespace Fenvevo.Device.Applications.CommonDeviceProperties
{
    /// <summary>
    /// Text box for passwords that remembers whether its text was changed since IsChanged was last
    /// set.
    /// </summary>
    public class PasswordTextBox : TextBox
    {
        public bool IsChanged { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            IsChanged = true;
            base.OnTextChanged(e);
        }
    }
}
