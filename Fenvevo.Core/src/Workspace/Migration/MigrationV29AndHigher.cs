namespace Fenvevo.Core.Workspace.Migration
{
    /// <summary>
    /// The current workspace version. Workspaces with a lower WBVersion are migrated on load.
    /// </summary>
    public static class MigrationV29AndHigher
    {
        public static string WB_VERSION_29
        {
            get { return "29"; }
        }
    }
}
