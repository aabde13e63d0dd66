// Placeholder declarations (to be replaced by the real code of this area).
#pragma warning disable CS0067, CS0108, CS0114, CS0169, CS0649
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

namespace Fenvevo.Device.Applications.CommonDeviceProperties
{
    public class GuiCheckLogin
    {
        public enum LoginLevel { ADMIN, USER, NONE, Administrator, GeneralUser, NoCheckLogin }
        public static bool Login(string deviceId, LoginLevel level) { throw null; }
    }

    public static class LocalizeManager
    {
        public static string GetLocalized(string key) { throw null; }
    }

    public interface IProgressSender
    {
        object Result { get; set; }
        void ThreadFinished();
        void CloseProgress();
    }

    public delegate void ProcessParamsHandler(IProgressSender sender, object[] param);   // PLACEHOLDER name: type of LoadingWindow.ProcessParamsDelegate (assigned method groups void(IProgressSender, object[]))

    public class LoadingWindow : Form
    {
        public LoadingWindow() { throw null; }
        public ProcessParamsHandler ProcessParamsDelegate { get; set; }
        public bool DisableCancelButton { get; set; }
        public void SetWindowCaption(string caption) { throw null; }
        public void SetHeaderText(string text) { throw null; }
    }

    public class PasswordTextBox : TextBox
    {
        public bool IsChanged { get; set; }
    }

    public class ComboBoxExt : ComboBox
    {
        public object DataSourceExt { get; set; }
        public bool IsMultiSetStyle { get; set; }
        public int SelectedIndexExt { get; set; }
        public object SelectedLSItem { get; set; }
        public string SelectedLSString { get; set; }
    }
}

namespace Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager
{
    public interface IWindowManager
    {
        string GenerateKey(Type formType, string deviceId);
        Form GetDialogWindow(string key);
        void SetDialogWindow(string key, Form form);
        bool IsMaximumWindowsOpened(Type formType);
        bool IsMaximumWindowsOpenedWithoutMessageRemoteFax(Type formType);
        void CenterFormTo(Form form, Form target);
    }

    public class WindowManager
    {
        public static IWindowManager Instance() { throw null; }
    }
}
