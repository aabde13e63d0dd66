using System.IO;

namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// Names of the workspace settings file and of its properties.
    /// </summary>
    public static class WorkspaceConst
    {
        private const string WS_NAME = "knvws";

        /// <summary>
        /// Name of the settings file of workspaces made by older versions. Configuration.LoadWorkspace
        /// renames it to knvws.xml when the workspace is loaded.
        /// </summary>
        private const string WS_OLD_NAME = "kmnvws";

        private static string wsName = WS_NAME;

        /// <summary>
        /// Settings file name in the folder given to UpdateWSname.
        /// </summary>
        public static string WS_PREFERENCE_XML_NAME
        {
            get { return wsName + ".xml"; }
        }

        /// <summary>
        /// Root element of the settings file in the folder given to UpdateWSname.
        /// </summary>
        public static string WS_PREFERENCE_XML_ROOTNAME
        {
            get { return wsName; }
        }

        /// <summary>
        /// The login user; the same key holds the user in PropertyService and the workspace owner
        /// in the workspace settings.
        /// </summary>
        public static string WS_PREFERENCE_XML_PROP_LOGIN_USER
        {
            get { return "LoginUser"; }
        }

        /// <summary>
        /// Full path of the database file the loaded workspace works on.
        /// </summary>
        public static string WS_PREFERENCE_XML_PROP_DB_FULLPATH
        {
            get { return "DBFullPath"; }
        }

        /// <summary>
        /// Sets the settings file names for the given workspace folder: the old name when the folder
        /// holds only an old settings file, otherwise the current one.
        /// </summary>
        public static void UpdateWSname(string workspacePath)
        {
            if (!File.Exists(Path.Combine(workspacePath, WS_NAME + ".xml"))
                && File.Exists(Path.Combine(workspacePath, WS_OLD_NAME + ".xml")))
            {
                wsName = WS_OLD_NAME;
            }
            else
            {
                wsName = WS_NAME;
            }
        }
    }
}
