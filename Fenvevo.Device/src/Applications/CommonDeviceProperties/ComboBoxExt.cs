using System.Windows.Forms;

namespace Fenvevo.Device.Applications.CommonDeviceProperties
{
    /// <summary>
    /// Combo box with the extra design-time properties the dialogs set.
    /// </summary>
    public class ComboBoxExt : ComboBox
    {
        public object DataSourceExt { get; set; }

        public bool IsMultiSetStyle { get; set; }

        public int SelectedIndexExt { get; set; } = -1;

        public object SelectedLSItem { get; set; }

        public string SelectedLSString { get; set; }
    }
}
