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

namespace Fenvevo.Core.Services.DbController
{
    public class DbController
    {
        public static string DB_NAME { get { throw null; } }
        public static void UpdateDBname(string workspacePath) { throw null; }
    }

    public interface IDbController
    {
        void SetDbSource(string databasePath);
        DbConnection CreateConnection();
        void Close();
    }

    public static class DbControllerFactory
    {
        public static IDbController GetDbController() { throw null; }
    }
}

namespace Fenvevo.Core.Workspace
{
    public static class WorkspaceConst
    {
        public static string WS_PREFERENCE_XML_NAME { get { throw null; } }
        public static string WS_PREFERENCE_XML_ROOTNAME { get { throw null; } }
        public static string WS_PREFERENCE_XML_PROP_LOGIN_USER { get { throw null; } }
        public static string WS_PREFERENCE_XML_PROP_DB_FULLPATH { get { throw null; } }
        public static void UpdateWSname(string workspacePath) { throw null; }
    }

    public class WSLoadUnload
    {
        public static WSLoadUnload Instance { get { throw null; } }
        public void WSLoaded() { throw null; }
        public void WSUnload() { throw null; }
    }

    public class ImportWorkspace
    {
        public static ImportWorkspace Instance { get { throw null; } }
        public bool StartImport(string importFullName) { throw null; }
    }

    public class ExportImportAPI
    {
        public static ExportImportAPI Instance { get { throw null; } }
        public void Export(string fileName) { throw null; }
    }

    public class ExportImportException : Exception { }

    public interface IFileImport
    {
        string FileType { get; }
    }
}

namespace Fenvevo.Core.Workspace.Gui
{
    public class ImportToNewWSDlg : Form
    {
        public void AddFileFilter(string fileType) { throw null; }
        public string NewWorkspaceFullPath { get { throw null; } }
        public string ImportedFileFullPath { get { throw null; } }
    }
}

namespace Fenvevo.Core.Workspace.Migration
{
    public static class MigrationV29AndHigher
    {
        public static string WB_VERSION_29 { get { throw null; } }
    }

    public class RefreshWorkspace
    {
        public static RefreshWorkspace Instance { get { throw null; } }
        public int StartClearOut(ArrayList features) { throw null; }
        public int StartRefresh(ArrayList features) { throw null; }
    }

    public class MigrateWorkspace
    {
        public MigrateWorkspace() { throw null; }
        public bool StartMigration(string wbVersion) { throw null; }
    }
}

namespace Fenvevo.Core.Workspace.Resources
{
    internal class StringResource { }
}

