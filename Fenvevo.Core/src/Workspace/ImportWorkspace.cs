using System;
using System.IO;
using ICSharpCode.Core;
using log4net;
using Configuration = Fenvevo.Core.Services.Configuration.Configuration;

namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// Runs the import that NewWorkspace recorded in the new workspace's settings ("ImportFile").
    /// </summary>
    public class ImportWorkspace
    {
        internal const string FILE_IMPORT_PATH = "/Fenvevo/Workspace/FileImport";

        internal static ILog logger = LogManager.GetLogger("remotefax.log");

        private static readonly ImportWorkspace instance = new ImportWorkspace();

        public static ImportWorkspace Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Imports the file with the handler registered for its extension. After a successful
        /// import the file is no longer recorded in the workspace settings.
        /// </summary>
        /// <returns>true when the file was imported.</returns>
        public bool StartImport(string importFullName)
        {
            string fileType = Path.GetExtension(importFullName).TrimStart('.');
            foreach (IFileImport handler in AddInTree.BuildItems<IFileImport>(FILE_IMPORT_PATH, null, false))
            {
                if (!handler.FileType.Equals(fileType, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                logger.Debug("ImportWorkspace.StartImport(" + importFullName + ")");
                if (!handler.Import(importFullName))
                {
                    return false;
                }

                Configuration.WorkspaceProperty.Remove("ImportFile");
                Configuration.SaveWorkspace();
                return true;
            }

            logger.Error("ImportWorkspace.StartImport(): no handler for " + importFullName);
            return false;
        }
    }
}
