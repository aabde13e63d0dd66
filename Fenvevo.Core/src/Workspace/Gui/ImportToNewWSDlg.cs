/*
 * Collects two paths, a file to import and a folder for the new workspace, each typed in or picked
 * through a browse dialog. OK is enabled only while both paths are non-empty. The file dialog
 * offers the filters built up by AddFileFilter, so those calls must come before the user browses.
 * Callers read the result through ImportedFileFullPath and NewWorkspaceFullPath after the dialog
 * closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.Core;

namespace Fenvevo.Core.Workspace.Gui
{
    /// <summary>
    /// Asks for the file to import and the folder of the new workspace that receives it.
    /// </summary>
    public class ImportToNewWSDlg : Form
    {
        private Label lblImportFile;
        private TextBox txtImportFile;
        private Button btnBrowseFile;
        private Label lblNewWorkspace;
        private TextBox txtNewWorkspace;
        private Button btnBrowseFolder;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Filter of the file dialog, one "text|*.ext" pair for each file type added.
        /// </summary>
        private string fileFilter = String.Empty;

        public ImportToNewWSDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Full path of the file to import.
        /// </summary>
        public string ImportedFileFullPath
        {
            // The text is trimmed, so surrounding spaces in a typed path are dropped and a path of
            // only spaces counts as empty.
            get { return txtImportFile.Text.Trim(); }
        }

        /// <summary>
        /// Full path of the folder of the new workspace.
        /// </summary>
        public string NewWorkspaceFullPath
        {
            get { return txtNewWorkspace.Text.Trim(); }
        }

        /// <summary>
        /// Adds a filter for files with the given extension (without the dot) to the file dialog.
        /// </summary>
        public void AddFileFilter(string fileType)
        {
            if (fileFilter.Length > 0)
            {
                fileFilter += "|";
            }
            // Each call appends one pair, separated from earlier pairs by "|": the resource text
            // formatted with the extension, then "|*." and the extension. For example, "kvx"
            // followed by "xml" gives text|*.kvx|text|*.xml.
            fileFilter += String.Format(ResourceService.GetString("ws_file_filter"), fileType) + "|*." + fileType;
        }

        private void InitializeComponent()
        {
            lblImportFile = new Label();
            txtImportFile = new TextBox();
            btnBrowseFile = new Button();
            lblNewWorkspace = new Label();
            txtNewWorkspace = new TextBox();
            btnBrowseFolder = new Button();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            lblImportFile.AutoSize = true;
            lblImportFile.Location = new Point(12, 15);
            lblImportFile.Name = "lblImportFile";
            lblImportFile.Text = ResourceService.GetString("lbl_import_file");

            txtImportFile.Location = new Point(12, 35);
            txtImportFile.Name = "txtImportFile";
            txtImportFile.Size = new Size(370, 20);
            txtImportFile.TextChanged += new EventHandler(OnTextChanged);

            btnBrowseFile.Location = new Point(390, 33);
            btnBrowseFile.Name = "btnBrowseFile";
            btnBrowseFile.Size = new Size(90, 24);
            btnBrowseFile.Text = ResourceService.GetString("ws_btn_browse");
            btnBrowseFile.Click += new EventHandler(OnBrowseFile);

            lblNewWorkspace.AutoSize = true;
            lblNewWorkspace.Location = new Point(12, 70);
            lblNewWorkspace.Name = "lblNewWorkspace";
            lblNewWorkspace.Text = ResourceService.GetString("lbl_new_ws_folder");

            txtNewWorkspace.Location = new Point(12, 90);
            txtNewWorkspace.Name = "txtNewWorkspace";
            txtNewWorkspace.Size = new Size(370, 20);
            txtNewWorkspace.TextChanged += new EventHandler(OnTextChanged);

            btnBrowseFolder.Location = new Point(390, 88);
            btnBrowseFolder.Name = "btnBrowseFolder";
            btnBrowseFolder.Size = new Size(90, 24);
            btnBrowseFolder.Text = ResourceService.GetString("ws_btn_browse");
            btnBrowseFolder.Click += new EventHandler(OnBrowseFolder);

            btnOK.DialogResult = DialogResult.OK;
            btnOK.Enabled = false;
            btnOK.Location = new Point(300, 130);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(85, 26);
            btnOK.Text = ResourceService.GetString("ws_btn_ok");

            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(395, 130);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(85, 26);
            btnCancel.Text = ResourceService.GetString("ws_btn_cancel");

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(492, 168);
            Controls.Add(lblImportFile);
            Controls.Add(txtImportFile);
            Controls.Add(btnBrowseFile);
            Controls.Add(lblNewWorkspace);
            Controls.Add(txtNewWorkspace);
            Controls.Add(btnBrowseFolder);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ImportToNewWSDlg";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = ResourceService.GetString("import_ws_title");
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// OK is possible once both paths are given.
        /// </summary>
        private void OnTextChanged(object sender, EventArgs e)
        {
            // Both text boxes share this handler. Because btnOK carries DialogResult.OK, a click
            // on it once enabled closes the dialog with OK.
            btnOK.Enabled = ImportedFileFullPath.Length > 0 && NewWorkspaceFullPath.Length > 0;
        }

        private void OnBrowseFile(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = ResourceService.GetString("import_ws_title");
                dialog.Filter = fileFilter;
                // Only an existing file can be picked here; the choice replaces the box text,
                // which reruns OnTextChanged.
                dialog.CheckFileExists = true;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtImportFile.Text = dialog.FileName;
                }
            }
        }

        private void OnBrowseFolder(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = ResourceService.GetString("sel_new_ws_folder");
                dialog.ShowNewFolderButton = true;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The chosen folder replaces the box text in the same way and also reruns
                    // OnTextChanged.
                    txtNewWorkspace.Text = dialog.SelectedPath;
                }
            }
        }
    }
}
