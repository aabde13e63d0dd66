/*
 * Tests WorkspaceManager against throwaway workspaces built under a temp folder unique to each
 * test instance. The constructor resets the static configuration and the shared manager singleton,
 * and Dispose puts them back, because every test runs against the same static state. MakeWorkspace
 * repoints the shared database controller at the new folder, so Execute, Query and HasColumn act
 * on that workspace's database and must be called after it. Tests that show a modal dialog wrap
 * the call in Answer, whose timer fills in or clicks each dialog in turn.
 */
using System;
using System.Collections;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.DbController;
using Fenvevo.Core.Workspace;
using Fenvevo.Core.Workspace.Commands;
using Fenvevo.Core.Workspace.Gui;
using ICSharpCode.Core;
using Xunit;
using Config = Fenvevo.Core.Services.Configuration.Configuration;

namespace Program.Tests
{
    /// <summary>
    /// WorkspaceManager: the folder rules, loading (outdated ACC_DEVICE, older and newer versions) and the
    /// File menu jobs, on workspaces in a temp folder. Dialogs are answered from a timer.
    /// </summary>
    public class WorkspaceTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format is 32 hex digits with no hyphens, so each test instance gets its
        /// own folder, which Dispose deletes recursively.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "wstest-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The folder holding the test assembly; the template and the add-in file are found in
        /// sibling folders of it, through "..".
        /// </summary>
        readonly string outDir = Path.GetDirectoryName(typeof(WorkspaceTests).Assembly.Location);
        readonly WorkspaceManager manager;
        /// <summary>
        /// Captured before any test sets Config.WorkspaceDirectory, so that Dispose can restore the
        /// static value.
        /// </summary>
        readonly string workspaceDirectory = Config.WorkspaceDirectory;

        public WorkspaceTests()
        {
            Directory.CreateDirectory(root);
            // Static settings a previous test may have changed are cleared before the manager is
            // initialized.
            Config.CommandLine = false;
            Config.WorkspaceProperty = null;
            // a feature no add-in provides, so no feature code runs
            Config.FeaturesInstalled = new ArrayList { "TestFeature" };
            PropertyService.Set("LoginUser", "");
            PropertyService.Set("ScanLocation", root);
            // WorkspaceManager.Instance is a singleton shared across tests, so its loaded flag and
            // its last command-line error are reset here; a stale CmdLineError would otherwise
            // satisfy or break the assertions of the next test.
            WorkspaceManager.WS_LOADED = false;
            WorkspaceManager.InitializeWorkspaceManager();
            manager = WorkspaceManager.Instance;
            manager.CmdLineError = null;
            manager.WorkspaceTemplatePath = Path.Combine(outDir, "..", "template");
            AddInTree.Load(Path.Combine(outDir, "..", "addins", "Fenvevo.Core.addin"));
        }

        public void Dispose()
        {
            // Tests that close the workspace themselves clear WS_LOADED, so the workspace is not
            // closed a second time here.
            if (WorkspaceManager.WS_LOADED)
            {
                manager.CloseWorkspace();
            }
            WorkspaceManager.WS_LOADED = false;
            // The controller's connection is closed before the recursive delete of root below.
            DbControllerFactory.GetDbController().Close();
            Config.CommandLine = false;
            Config.WorkspaceProperty = null;
            Config.WorkspaceDirectory = workspaceDirectory;
            // Resetting the history property to an empty Properties drops every entry for the temp
            // folders.
            PropertyService.Set(WorkspaceManager.WS_HISTORY_PROP, new Properties());  // the loads added the temp folders
            Directory.Delete(root, true);
        }

        [Theory]
        [InlineData("not a workspace", "msg_invalid_workspace")]
        [InlineData("other owner", "msg_ws_no_permission")]
        [InlineData("too long", "msg_ws_length_limit")]
        [InlineData("semi;colon", "msg_ws_special_char")]
        [InlineData("in use", "msg_folder_no_permission")]
        [InlineData("locked", "msg_ws_inuse")]
        [InlineData("newer", "msg_ws_newer_ws")]
        public void OpenWorkspace_RefusesWithItsMessage(string kind, string message)
        {
            // For "too long" the folder name has 201 - root.Length characters, so root, the
            // separator and the name come to 202 characters. For a root of 60 characters the name
            // has 141 and the path 202, over the 200 limit shown in WorkspaceFolderRules. Only
            // "newer" is stamped with version 30; the others get 29.
            string ws = kind == "not a workspace" ? Directory.CreateDirectory(Path.Combine(root, "empty")).FullName
                : MakeWorkspace(kind == "too long" ? new string('w', 201 - root.Length) : kind, kind == "newer" ? "30" : "29");
            if (kind == "other owner")
            {
                PropertyService.Set("LoginUser", "someone else");
            }
            // the test holds the database (read-only check) or the lock file (lock check)
            using (kind == "in use" ? File.Open(Path.Combine(ws, "knvws.fdb"), FileMode.Open, FileAccess.Read, FileShare.Read)
                : kind == "locked" ? File.Open(Path.Combine(ws, "remotefax.lock"), FileMode.Create, FileAccess.ReadWrite, FileShare.None) : null)
            {
                Config.CommandLine = true;  // the code's own hook: the message goes to CmdLineError instead of a box
                manager.OpenWorkspace(ws);
            }

            Assert.Equal(ResourceService.GetString(message), manager.CmdLineError);
            // Makes sure CmdLineError holds text and not the bare resource key.
            Assert.NotEqual(message, manager.CmdLineError);
            Assert.False(WorkspaceManager.WS_LOADED);
            // Only the "locked" case has a lock file, and the test created it; no refused open
            // leaves one behind.
            Assert.Equal(kind == "locked", File.Exists(Path.Combine(ws, "remotefax.lock")));
        }

        [Fact]
        public void CheckWorkspaceLocked_TellsFreeLeftBehindAndHeldLocks()
        {
            string ws = MakeWorkspace("ws", "29");
            string lockFile = Path.Combine(ws, "remotefax.lock");
            // Three states: no lock file is valid, a lock file that can still be opened is unsafe,
            // and one held exclusively is locked.
            Assert.Equal(WorkspaceManager.WORKSPACE_VALID, manager.CheckWorkspaceLocked(ws));
            File.WriteAllText(lockFile, "");
            Assert.Equal(WorkspaceManager.WORKSPACE_UNSAFE, manager.CheckWorkspaceLocked(ws));
            using (File.Open(lockFile, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Assert.Equal(WorkspaceManager.WORKSPACE_LOCKED, manager.CheckWorkspaceLocked(ws));
            }
        }

        [Fact]
        public void WorkspaceFolderRules()
        {
            string ws = MakeWorkspace("ws", "29");
            Assert.True(manager.IsWorkspaceValid(ws));
            // Settings saved under the older file name still make the folder a workspace; with
            // neither file it is not.
            File.Move(Path.Combine(ws, "knvws.xml"), Path.Combine(ws, "kmnvws.xml"));
            Assert.True(manager.IsWorkspaceValid(ws));  // settings of an older version
            File.Delete(Path.Combine(ws, "kmnvws.xml"));
            Assert.False(manager.IsWorkspaceValid(ws));

            Assert.False(WorkspaceManager.IsDirectoryReadOnly(ws));
            // A folder that does not exist counts as read-only.
            Assert.True(WorkspaceManager.IsDirectoryReadOnly(Path.Combine(root, "missing")));

            // 200 characters is the longest accepted path; 201 returns the length message.
            Assert.Null(manager.CheckPathLength(new string('a', 200)));
            Assert.Equal(ResourceService.GetString("msg_ws_length_limit"), manager.CheckPathLength(new string('a', 201)));
        }

        [Theory]
        [InlineData("Alice", "alice", true)]
        [InlineData("Alice", "bob", false)]
        [InlineData(null, "bob", true)]
        public void IsWorkspaceOwnerSameAsLoginUser(string owner, string loginUser, bool expected)
        {
            // "Alice" against "alice" expects a match, so the owner comparison ignores case. With
            // knvws.xml deleted there is no recorded owner, and any login user counts as the
            // owner.
            string ws = MakeWorkspace("ws", "29", owner);
            if (owner == null)
            {
                File.Delete(Path.Combine(ws, "knvws.xml"));
            }
            PropertyService.Set("LoginUser", loginUser);
            Assert.Equal(expected, WorkspaceManager.IsWorkspaceOwnerSameAsLoginUser(ws));
        }

        [Fact]
        public void LoadWorkspace_AddsMissingManagementType()
        {
            string ws = MakeWorkspace("ws", "29");
            // The column is dropped from the freshly made database, and loading has to add it
            // back.
            Execute("ALTER TABLE ACC_DEVICE DROP MANAGEMENT_TYPE");
            Assert.False(HasColumn("MANAGEMENT_TYPE"));

            Config.WorkspaceDirectory = ws;  // as the start sets it from the settings
            manager.InitializeWorkspace(ws, false);

            Assert.True(WorkspaceManager.WS_LOADED);
            Assert.True(HasColumn("MANAGEMENT_TYPE"));
        }

        [Theory]
        [InlineData("Yes", false)]
        [InlineData("No", false)]
        [InlineData("Yes", true)]  // a file in the workspace held open elsewhere: no complete backup, no migration
        public void OpenWorkspace_OlderVersionIsMigratedAfterConsent(string answer, bool heldFile)
        {
            // Version 28 is older than the current 29, and both dropped columns must be restored
            // by the migration.
            string ws = MakeWorkspace("old", "28");
            Execute("ALTER TABLE ACC_DEVICE DROP MANAGEMENT_TYPE");
            Execute("ALTER TABLE ACC_DEVICE DROP FAX_SUPPORTED");
            // Existing BackupWS* folders in the system temp folder are counted first, so the final
            // check sees whether any are left after the open, whatever the answer.
            int backups = Directory.GetDirectories(Path.GetTempPath(), "BackupWS*").Length;

            // notes.txt is created and held without sharing for the whole open.
            using (heldFile ? File.Open(Path.Combine(ws, "notes.txt"), FileMode.Create, FileAccess.ReadWrite, FileShare.None) : null)
            using (Answer(form => Click(form, answer)))
            {
                manager.OpenWorkspace(ws);
            }

            // The workspace is migrated and loaded only when the user answers Yes and no file is
            // held. Otherwise the version stays 28, the columns stay missing and no lock file is
            // written.
            bool yes = answer == "Yes" && !heldFile;
            Assert.Equal(yes, WorkspaceManager.WS_LOADED);
            Assert.Equal(yes ? "29" : "28", Settings(ws).Get("WBVersion"));
            Assert.Equal(yes, HasColumn("MANAGEMENT_TYPE") && HasColumn("FAX_SUPPORTED"));
            Assert.Equal(backups, Directory.GetDirectories(Path.GetTempPath(), "BackupWS*").Length);
            Assert.Equal(yes, File.Exists(Path.Combine(ws, "remotefax.lock")));
        }

        [Fact]
        public void NewWorkspace_CopiesATemplateWithNestedFolders()
        {
            // The template has a file two folders deep, to check that nested folders are copied.
            manager.WorkspaceTemplatePath = Path.Combine(root, "template");
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(root, "template", "a", "b")).FullName, "f.txt"), "x");
            string ws = Directory.CreateDirectory(Path.Combine(root, "new")).FullName;
            Config.CommandLine = true;  // an error goes to CmdLineError instead of a box

            manager.NewWorkspace(ws, null);

            Assert.Null(manager.CmdLineError);
            Assert.True(WorkspaceManager.WS_LOADED);
            Assert.Equal("x", File.ReadAllText(Path.Combine(ws, "a", "b", "f.txt")));
        }

        [Fact]
        public void CloseWorkspace_KeepsTheTempDatabaseWhenItCannotBeCopiedBack()
        {
            // A non-ASCII folder name; the database path is expected to point at a temp copy
            // instead of the workspace file.
            string ws = MakeWorkspace("\u30EF\u30FC\u30AF", "29");  // a wide-character path works on a temp copy
            Config.WorkspaceDirectory = ws;
            manager.InitializeWorkspace(ws, false);
            Assert.True(WorkspaceManager.WS_LOADED);
            string tempDb = Config.WorkspaceProperty.Get(WorkspaceConst.WS_PREFERENCE_XML_PROP_DB_FULLPATH);
            Assert.NotEqual(Path.Combine(ws, DbController.DB_NAME), tempDb);

            // Holding the workspace database without sharing keeps the close from copying the temp
            // database back.
            using (File.Open(Path.Combine(ws, DbController.DB_NAME), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                manager.CloseWorkspace();
            }
            // Cleared by hand so that Dispose does not close the workspace again.
            WorkspaceManager.WS_LOADED = false;

            // When the copy-back fails, the settings keep pointing at the temp database; it lies
            // outside root, so the test deletes it itself.
            Assert.Equal(tempDb, Settings(ws).Get(WorkspaceConst.WS_PREFERENCE_XML_PROP_DB_FULLPATH));
            File.Delete(tempDb);
        }

        [Fact]
        public void ExportAndImportWorkspace_FromTheFileMenu()
        {
            Config.WorkspaceDirectory = MakeWorkspace("source", "29");
            manager.InitializeWorkspace(Config.WorkspaceDirectory, false);
            Assert.True(WorkspaceManager.WS_LOADED);
            // dev-2 leaves MODEL_NAME and AUTH_MODE null and dev-1 leaves FAX_SUPPORTED null;
            // Query turns nulls into empty text, which gives the trailing space after "1" and the
            // three spaces before "No" expected below.
            Execute("INSERT INTO ACC_DEVICE (DEVICE_ID, IP_ADDRESS, MODEL_NAME, AUTH_MODE) VALUES (@p0, @p1, @p2, @p3)",
                "dev-1", "127.0.0.2", "Orvane FX-4100 MFP", 1);
            Execute("INSERT INTO ACC_DEVICE (DEVICE_ID, IP_ADDRESS, FAX_SUPPORTED) VALUES (@p0, @p1, @p2)", "dev-2", "127.0.0.3", "No");
            string kvx = Path.Combine(root, "devices.kvx");

            // Export shows two dialogs in order: the save dialog, which gets the .kvx path, then a
            // box closed with OK.
            using (Answer(form => SaveAs(form, kvx), form => Click(form, "OK")))
            {
                new ExportWorkspaceCommand().Run();
            }
            manager.CloseWorkspace();
            WorkspaceManager.WS_LOADED = false;

            string target = Path.Combine(root, "imported");
            using (Answer(form => FillImportDialog(form, kvx, target)))
            {
                new ImportWorkspaceCommand().Run();
            }

            Assert.True(WorkspaceManager.WS_LOADED);
            Assert.Equal(target, Config.WorkspaceDirectory);
            // After the import the ImportFile setting of the new workspace is expected to be
            // cleared to an empty string.
            Assert.Equal("", Settings(target).Get("ImportFile"));
            Assert.Equal("dev-1 127.0.0.2 Orvane FX-4100 MFP 1 |dev-2 127.0.0.3   No",
                String.Join("|", Query("SELECT DEVICE_ID, IP_ADDRESS, MODEL_NAME, AUTH_MODE, FAX_SUPPORTED FROM ACC_DEVICE ORDER BY DEVICE_ID")));
        }

        /// <summary>
        /// A workspace folder with a database of the current schema and knvws.xml; the database stays the
        /// source of the next connections.
        /// </summary>
        string MakeWorkspace(string name, string wbVersion, string owner = "")
        {
            string dir = Directory.CreateDirectory(Path.Combine(root, name)).FullName;
            // Every later connection from the shared controller goes to this folder's database
            // file, until the next MakeWorkspace.
            DbControllerFactory.GetDbController().SetDbSource(Path.Combine(dir, DbController.DB_NAME));
            PropertyXml settings = new PropertyXml();
            settings.Initialize(dir, "knvws");
            settings.Set("WBVersion", wbVersion);
            // Matches the feature list set in the constructor.
            settings.Set("FeaturesInstalled", "TestFeature");
            settings.Set("LoginUser", owner);
            settings.Save();
            return dir;
        }

        static PropertyXml Settings(string dir)
        {
            PropertyXml settings = new PropertyXml();
            settings.Initialize(dir, "knvws");
            settings.Load();
            return settings;
        }

        static void Execute(string sql, params object[] values)
        {
            using (DbConnection connection = DbControllerFactory.GetDbController().CreateConnection())
            using (DbCommand command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = "@p" + i;
                    parameter.Value = values[i];
                    command.Parameters.Add(parameter);
                }
                command.ExecuteNonQuery();
            }
        }

        static string[] Query(string sql)
        {
            using (DbConnection connection = DbControllerFactory.GetDbController().CreateConnection())
            using (DbCommand command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = sql;
                using (DbDataReader reader = command.ExecuteReader())
                {
                    var rows = new System.Collections.Generic.List<string>();
                    while (reader.Read())
                    {
                        // Each row becomes its column values joined by single spaces;
                        // Convert.ToString turns DBNull into an empty string.
                        rows.Add(String.Join(" ", Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i)))));
                    }
                    return rows.ToArray();
                }
            }
        }

        static bool HasColumn(string column)
        {
            using (DbConnection connection = DbControllerFactory.GetDbController().CreateConnection())
            {
                connection.Open();
                // The restriction array is catalog, schema, table and column, so exactly one
                // matching row means ACC_DEVICE has the column.
                return connection.GetSchema("Columns", new[] { null, null, "ACC_DEVICE", column }).Rows.Count == 1;
            }
        }

        /// <summary>
        /// Answers the modal dialogs that open, in order, from a timer on the test's message loop.
        /// </summary>
        static Timer Answer(params Func<Form, bool>[] answers)
        {
            // next is shared by all ticks and moves on only when an answer reports success, so the
            // answers are used strictly in order. A dialog that does not match is tried again on a
            // later tick.
            int next = 0;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // At most one answer runs per tick, so a form closing while the list is walked
                    // does not take the next answer in the same pass.
                    if (next < answers.Length && form.Modal && form.Visible && answers[next](form))
                    {
                        next++;
                        return;
                    }
                }
            };
            // The timer is returned for a using block, and disposing it stops the answers once the
            // call under test returns.
            timer.Start();
            return timer;
        }

        static bool Click(Form form, string button)
        {
            // The & mnemonic marker is removed, so that "&Save" matches "Save".
            Button found = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == button);
            found?.PerformClick();
            return found != null;
        }

        /// <summary>
        /// Mono's file dialog: the file name goes into its editable combo box.
        /// </summary>
        static bool SaveAs(Form form, string fileName)
        {
            // Only the editable DropDown combo box takes a typed file name; forms without one are
            // not this dialog.
            ComboBox name = form.Controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
            if (name == null)
            {
                return false;
            }
            name.Text = fileName;
            return Click(form, "Save");
        }

        static bool FillImportDialog(Form form, string fileName, string folder)
        {
            // Returning false for any other form keeps the timer waiting for the import dialog.
            if (!(form is ImportToNewWSDlg))
            {
                return false;
            }
            // Controls.Find searches nested containers because of its true argument; the [0] index
            // assumes the named text box exists.
            form.Controls.Find("txtImportFile", true)[0].Text = fileName;
            form.Controls.Find("txtNewWorkspace", true)[0].Text = folder;
            form.AcceptButton.PerformClick();
            return true;
        }
    }
}
