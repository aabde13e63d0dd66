/*
 * Checks LaunchPad.BeginLaunch against a small add-in definition that is written to a temp file
 * and loaded into the shared AddInTree. The definition holds one launcher, one manager view, and a
 * main-menu item guarded by a condition. When a switch names TestLauncher, BeginLaunch runs it;
 * the launcher records each call in order and opens a form that closes itself. Without that switch
 * the workbench is built from the tree, and a Windows Forms timer inspects its menu and view and
 * then closes it. The classes after the tests are the types the XML names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Fenvevo.Core.Launcher;
using Fenvevo.Core.Workbench;
using ICSharpCode.Core;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// LaunchPad.BeginLaunch: the launcher a switch names, or else the workbench window built from
    /// the add-in tree.
    /// </summary>
    public class LauncherTests
    {
        /// <summary>
        /// The Import makes LauncherTestsOneSelected available as a condition evaluator. Its
        /// Condition uses action Disable, so the item stays visible but is disabled while no single
        /// item is selected.
        /// </summary>
        const string AddinXml = @"<AddIn name='LauncherTests'>
  <Runtime><Import assembly='Program.Tests'><ConditionEvaluator name='LauncherTestsOneSelected' class='Program.Tests.LauncherTestsOneSelected' /></Import></Runtime>
  <Path name='/Fenvevo/Launchers'><Class id='LauncherTest' class='Program.Tests.TestLauncher' /></Path>
  <Path name='/Fenvevo/Workbench/ManagerView'><Class id='LauncherTestView' class='Program.Tests.TestManagerView' /></Path>
  <Path name='/Fenvevo/Workbench/MainMenu'>
    <MenuItem id='LauncherTests' label='Tests'>
      <Condition name='LauncherTestsOneSelected' action='Disable'><MenuItem id='LauncherTestsItem' label='Item' class='Program.Tests.TestMenuCommand' /></Condition>
    </MenuItem>
  </Path>
</AddIn>";

        static LaunchPad NewLaunchPad()
        {
            // The file is needed only while AddInTree.Load reads it and is deleted right after.
            string file = Path.Combine(Path.GetTempPath(), "LauncherTests.addin");
            File.WriteAllText(file, AddinXml);
            AddInTree.Load(file);
            File.Delete(file);
            return new LaunchPad();
        }

        [Fact]
        public void SwitchNamingALauncher_RunsItUntilItsLastFormCloses()
        {
            LaunchPad launchPad = NewLaunchPad();
            // Constructing a LaunchPad makes it LaunchPad.Instance.
            Assert.Same(launchPad, LaunchPad.Instance);
            TestLauncher launcher = (TestLauncher)launchPad.Launchers.Find(l => l is TestLauncher);
            WorkbenchForm workbench = WorkbenchForm.Instance;

            // The key matches TestLauncher.Name and has no values; "a" supplies the address that
            // Supported receives.
            launchPad.BeginLaunch(new Dictionary<string, string[]> { { "LauncherTest", new string[0] }, { "a", new[] { "127.0.0.2" } } });

            // BeginLaunch returns only after the launcher's form has been shown and closed, so the
            // full sequence is already recorded: validation, support check, launch, Shown, Closed.
            Assert.Equal(new[] { "ValidateParam", "Supported 127.0.0.2", "Launch", "Shown", "Closed" }, launcher.Calls.ToArray());
            // Running a named launcher must not build or replace the workbench.
            Assert.Same(workbench, WorkbenchForm.Instance);
        }

        [Fact]
        public void WithoutLauncherSwitch_TheWorkbenchRunsWithMenusAndViewFromTheAddInTree()
        {
            LaunchPad launchPad = NewLaunchPad();
            TestLauncher launcher = (TestLauncher)launchPad.Launchers.Find(l => l is TestLauncher);
            List<string> seen = new List<string>();
            // This timer ticks on the UI thread inside the message loop that BeginLaunch runs. It
            // does nothing until the workbench exists and is visible.
            Timer check = new Timer { Interval = 100 };
            check.Tick += delegate
            {
                WorkbenchForm workbench = WorkbenchForm.Instance;
                if (workbench == null || !workbench.Visible)
                {
                    return;
                }
                // Stopped before inspecting, so a slow check is not entered a second time.
                check.Stop();
                try
                {
                    ToolStripMenuItem menu = (ToolStripMenuItem)workbench.MainMenuStrip.Items["LauncherTests"];
                    ToolStripItem item = menu.DropDownItems["LauncherTestsItem"];
                    seen.Add(menu.Text + " " + item.Text + " " + item.Enabled);
                    TestManagerView view = (TestManagerView)workbench.ActiveManagerView;
                    seen.Add(view.Dock.ToString());
                    // Selecting exactly one device satisfies LauncherTestsOneSelected, so the item
                    // recorded as disabled before must now be enabled.
                    view.SelectDevice("device-1");
                    seen.Add(item.Enabled.ToString());
                }
                catch (Exception ex)
                {
                    // Failures are recorded in seen instead of being thrown from the timer, so the
                    // final assertion shows them and the workbench still gets closed.
                    seen.Add(ex.Message);
                }
                // Closing the workbench ends the message loop, and BeginLaunch returns.
                workbench.Close();
            };
            check.Start();

            // Conditions of other add-ins in the shared tree read the device table on a selection.
            string folder = Path.Combine(Path.GetTempPath(), "LauncherTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Fenvevo.Core.Services.DbController.DbControllerFactory.GetDbController().SetDbSource(Path.Combine(folder, "knvws.fdb"));
            try
            {
                // "splashoff" names no launcher, so the workbench path is taken.
                launchPad.BeginLaunch(new Dictionary<string, string[]> { { "splashoff", new string[0] } });
            }
            finally
            {
                check.Dispose();
                Fenvevo.Core.Services.DbController.DbControllerFactory.GetDbController().Close();
                Directory.Delete(folder, true);
            }

            Assert.Empty(launcher.Calls);
            // Expected: menu "Tests" with item "Item" disabled before any selection, the view
            // docked with Fill, then the item enabled.
            Assert.Equal(new[] { "Tests Item False", "Fill", "True" }, seen.ToArray());
        }
    }

    public class TestLauncher : ILauncher
    {
        /// <summary>
        /// Each call appends a step here, in order, for the assertions to compare.
        /// </summary>
        public List<string> Calls = new List<string>();

        public string Name { get; set; } = "LauncherTest";

        public string TranslatedName
        {
            get { return "Launcher test"; }
        }

        public OperationType Type { get; set; }

        public bool Supported(string address)
        {
            Calls.Add("Supported " + address);
            return true;
        }

        public string ValidateParam(Dictionary<string, string[]> args)
        {
            Calls.Add("ValidateParam");
            return null;
        }

        public string Launch(Dictionary<string, string[]> args, LauncherAppContext appContext)
        {
            Calls.Add("Launch");
            Form form = new Form();
            // The launch context's handlers are attached and FormCount is raised before Show, so
            // the context counts this form as open until it closes.
            form.Shown += appContext.OnFormShown;
            form.Closed += appContext.OnFormClosed;
            // The form closes as soon as it is shown, so the launch finishes without user input.
            form.Shown += delegate { Calls.Add("Shown"); form.Close(); };
            form.Closed += delegate { Calls.Add("Closed"); };
            appContext.FormCount++;
            form.Show();
            return null;
        }
    }

    public class TestManagerView : Control, IManagerView
    {
        public List<string> SelectedItemIds { get; } = new List<string>();

        public event EventHandler SelectionChanged;

        public void SelectDevice(string id)
        {
            SelectedItemIds.Add(id);
            // Raises SelectionChanged with this view as the sender after the id is added.
            SelectionChanged(this, EventArgs.Empty);
        }
    }

    public class TestMenuCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
        }
    }

    public class LauncherTestsOneSelected : IConditionEvaluator
    {
        public bool IsValid(object caller, Condition condition)
        {
            // WorkbenchForm.Instance must be set when this runs. The result is true only with an
            // active view that has exactly one selected id.
            return WorkbenchForm.Instance.ActiveManagerView != null && WorkbenchForm.Instance.ActiveManagerView.SelectedItemIds.Count == 1;
        }
    }
}
