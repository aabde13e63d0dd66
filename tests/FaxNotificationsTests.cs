/*
 * Drives the fax notification settings dialog, the condition of its menu entry and its launcher,
 * using the devices and database of the shared FaxDevices fixture. Open builds a UIController for
 * a device id, points its path at this test's temp folder and shows a DeviceNotifications dialog.
 * ChooseBox fills the controls, and Save clicks the button while a timer captures and closes any
 * message box. Entries then reads NotificationSettings.xml back as one space-joined string per
 * device, and the assertions compare those strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Linq;
using Fenvevo.Core.Workbench;
using Fenvevo.Device.Applications.DeviceFaxNotifications;
using ICSharpCode.Core;
using Activator = Fenvevo.Device.Applications.DeviceFaxNotifications.Activator;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The fax notification add-in against the stand-ins of FaxDevices: the settings dialog
    /// (DeviceNotifications through UIController), the condition of its menu entry, the launcher.
    /// </summary>
    [Collection("FaxDevices")]
    public class FaxNotificationsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets an empty folder of its own.
        /// </summary>
        readonly string folder = FaxDevices.NewFolder();

        public FaxNotificationsTests(FaxDevices devices)
        {
            devices.UseDatabase();
            new Activator().Initialize(null);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        DeviceNotifications Open(string deviceId)
        {
            UIController controller = new UIController(deviceId);
            controller.path = folder + Path.DirectorySeparatorChar;
            DeviceNotifications dialog = new DeviceNotifications(controller, "test");
            dialog.Show();
            return dialog;
        }

        static void ChooseBox(Form dialog, string box, string password)
        {
            ((RadioButton)dialog.Controls["rbNotifOn"]).Checked = true;
            ((CheckBox)dialog.Controls["cbPrintOut"]).Checked = true;
            ((CheckBox)dialog.Controls["cbFaxBox"]).Checked = true;
            ((ComboBox)dialog.Controls["cbBoxName"]).SelectedItem = box;
            dialog.Controls["txtBoxPassword"].Text = password;
        }

        /// <summary>Clicks Save; returns the caption of the message box it shows (closed at once), or null.</summary>
        static string Save(DeviceNotifications dialog)
        {
            string caption = null;
            // This is a Windows Forms timer. Its Tick runs on the UI thread inside the modal loop
            // of a message box, so it can close the box while PerformClick is still blocked in the
            // click handler.
            Timer closer = new Timer { Interval = 200 };
            closer.Tick += delegate
            {
                // Copied to a list first, because closing a form changes Application.OpenForms
                // during enumeration. If several boxes are open, the caption of the last one is
                // kept.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    caption = form.Text;
                    form.Close();
                }
            };
            closer.Start();
            // Returns only after the click handler finishes, including any modal message box the
            // timer closed.
            dialog.buttonSave.PerformClick();
            // Disposing the timer also stops it, so later tests see no stray ticks.
            closer.Dispose();
            return caption;
        }

        string[] Entries()
        {
            // Each device element becomes the values of its children joined by single spaces. An
            // empty value leaves two spaces in a row: "test-wc3 False False False   1234 False"
            // has an empty box number and an empty box name.
            return XDocument.Load(Path.Combine(folder, "NotificationSettings.xml")).Root.Elements("device")
                .Select(d => string.Join(" ", d.Elements().Select(e => e.Value))).ToArray();
        }

        [Fact]
        public void Save_WritesANewFile_UpdatesTheDevicesEntry_AppendsAnotherDevice_DeletesOne()
        {
            DeviceNotifications dialog = Open(FaxDevices.Wc3Id);
            ChooseBox(dialog, "Sales", "1234");
            // the controller made from a device id (the launcher's) knows the device supports memory RX
            CheckBox memoryRX = (CheckBox)dialog.Controls["cbFaxMemRX"];
            // The checkbox is enabled only because this controller was created from a device id.
            Assert.True(memoryRX.Enabled);
            memoryRX.Checked = true;
            // Null means Save showed no message box. The save closed and disposed the dialog, and
            // wrote one entry: id, then True for notifications, print-out and fax box, box 1,
            // Sales, 1234, and True for memory RX.
            Assert.Null(Save(dialog));
            Assert.True(dialog.IsDisposed);
            Assert.Equal(new[] { "test-wc3 True True True 1 Sales 1234 True" }, Entries());

            dialog = Open(FaxDevices.Wc3Id);
            // Reopening loads the saved settings, so print-out starts checked.
            Assert.True(((CheckBox)dialog.Controls["cbPrintOut"]).Checked);
            ((RadioButton)dialog.Controls["rbNotifOff"]).Checked = true;
            Assert.Null(Save(dialog));
            // With notifications off, every flag is saved False and the box number and name are
            // empty, but the password 1234 is still written.
            Assert.Equal(new[] { "test-wc3 False False False   1234 False" }, Entries());

            // another device: a second WC3 entry at the same stand-in
            FaxDevices.Sql("INSERT INTO ACC_DEVICE (DEVICE_ID, IP_ADDRESS, MODEL_NAME, LOGIN_USER, LOGIN_PASSWORD, AUTH_MODE) SELECT 'test-wc3-b', IP_ADDRESS, MODEL_NAME, LOGIN_USER, LOGIN_PASSWORD, AUTH_MODE FROM ACC_DEVICE WHERE DEVICE_ID = @p0", FaxDevices.Wc3Id);
            // The finally block removes the extra row even if Save fails, because the database is
            // shared by every class in the collection.
            try
            {
                dialog = Open("test-wc3-b");
                ChooseBox(dialog, "Support", "");
                Assert.Null(Save(dialog));
            }
            finally
            {
                FaxDevices.Sql("DELETE FROM ACC_DEVICE WHERE DEVICE_ID = 'test-wc3-b'");
            }
            // The second device is appended after the first, with box number 2 for Support and an
            // empty password between the two spaces.
            Assert.Equal(new[] { "test-wc3 False False False   1234 False", "test-wc3-b True True True 2 Support  False" }, Entries());

            // The dialog still belongs to test-wc3-b, so only that device's entry is removed.
            dialog.DeleteDevice();
            Assert.Equal(new[] { "test-wc3 False False False   1234 False" }, Entries());
        }

        [Fact]
        public void Save_ReportsASettingsFileItCannotRead()
        {
            DeviceNotifications dialog = Open(FaxDevices.Wc3Id);
            // The settings file is emptied after the dialog opened, so only Save runs into it. The
            // dialog reports an error caption and stays open.
            File.WriteAllText(Path.Combine(folder, "NotificationSettings.xml"), "");
            Assert.Equal(ResourceService.GetString("caption_error"), Save(dialog));
            Assert.False(dialog.IsDisposed);
            dialog.Close();
        }

        [Theory]
        [InlineData(FaxDevices.Wc3Id, "Sales", "1234")]
        [InlineData(FaxDevices.Wc2Id, "Front desk", "2468")]
        public void WrongBoxPassword_ShowsTheMessageAndKeepsTheDialogOpen_TheRightOneIsSaved(string deviceId, string box, string password)
        {
            DeviceNotifications dialog = Open(deviceId);
            // With the wrong password the message box is captioned with the dialog's own title,
            // the password field is cleared, and no settings file is written. Entering the right
            // password then saves normally.
            ChooseBox(dialog, box, "0000");
            Assert.Equal(dialog.Text, Save(dialog));
            Assert.False(dialog.IsDisposed);
            Assert.Equal("", dialog.Controls["txtBoxPassword"].Text);
            Assert.False(File.Exists(Path.Combine(folder, "NotificationSettings.xml")));
            dialog.Controls["txtBoxPassword"].Text = password;
            Assert.Null(Save(dialog));
            Assert.Equal(new[] { deviceId + " True True True 1 " + box + " " + password + " False" }, Entries());
        }

        /// <summary>
        /// A minimal view whose selection can be set directly, for placing into a WorkbenchForm by
        /// reflection.
        /// </summary>
        class View : Control, IManagerView
        {
            public List<string> SelectedItemIds { get; set; }
            public event EventHandler SelectionChanged;
        }

        [Theory]
        [InlineData(null, ConditionFailedAction.Exclude)]
        [InlineData("", ConditionFailedAction.Disable)]
        [InlineData("test-wc3 test-wc2", ConditionFailedAction.Disable)]
        [InlineData("test-wc3", ConditionFailedAction.Nothing)]
        public void MenuEntry_NeedsAWorkbenchAndOneDeviceWithJobLog(string selection, ConditionFailedAction action)
        {
            // Reads the add-in definition from the addins folder next to the assembly's folder,
            // then takes the menu codon with id DeviceFaxNotifications.
            AddInTree.Load(Path.Combine(Path.GetDirectoryName(typeof(Activator).Assembly.Location), "..", "addins", "DeviceFaxNotifications.addin"));
            Codon entry = AddInTree.GetCodons("/Fenvevo/Workbench/MainMenu/Device").First(c => c.Id == "DeviceFaxNotifications");
            // The static instance is replaced for the check and restored in finally, so other
            // tests keep the workbench they had.
            FieldInfo instance = typeof(WorkbenchForm).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
            object previous = instance.GetValue(null);
            WorkbenchForm workbench = null;
            try
            {
                // A null selection leaves no workbench and the entry is excluded. An empty
                // selection or two ids disable it. Exactly test-wc3 passes the condition, which
                // gives Nothing.
                if (selection != null)
                {
                    workbench = new WorkbenchForm();
                    typeof(WorkbenchForm).GetField("activeManagerView", BindingFlags.NonPublic | BindingFlags.Instance)
                        .SetValue(workbench, new View { SelectedItemIds = selection.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList() });
                }
                instance.SetValue(null, workbench);
                Assert.Equal(action, entry.GetFailedAction(null));
            }
            finally
            {
                instance.SetValue(null, previous);
                if (workbench != null)
                    workbench.Dispose();
            }
        }

        [Theory]
        [InlineData("999.1.1.1")]
        [InlineData("127.0.0.250")]
        public void Launcher_RefusesAnInvalidAddressOrOneOfNoDevice(string address)
        {
            // Registers the core string resources so the error key resolves to text.
            ResourceService.RegisterNeutralStrings(new ResourceManager("Fenvevo.Core.Manager.Resources.StringResource", typeof(WorkbenchForm).Assembly));
            // The "a" switch carries the address: one has an octet above 255, the other is a
            // loopback address where no device answers.
            string error = new DeviceFaxNotificationsLauncher().Launch(new Dictionary<string, string[]> { { "a", new[] { address } } }, null);
            Assert.Equal(ResourceService.GetString("param_err_invalid_ip_address"), error);
            // Makes sure the launcher returned resolved text and not the resource key itself.
            Assert.NotEqual("param_err_invalid_ip_address", error);
        }
    }
}
