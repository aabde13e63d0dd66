/*
 * Adapts ExportImportAPI.Import to the IFileImport contract for files with the extension kvx,
 * reporting the outcome as a bool.
 */
using System;
using log4net;

namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// Imports a ".kvx" workspace file (written by ExportImportAPI.Export) into the new workspace.
    /// </summary>
    public class KvxFileImport : IFileImport
    {
        internal static ILog logger = LogManager.GetLogger("remotefax.log");

        public string FileType
        {
            get { return "kvx"; }
        }

        public bool Import(string fileName)
        {
            try
            {
                ExportImportAPI.Instance.Import(fileName);
                return true;
            }
            catch (ExportImportException e)
            {
                // ExportImportAPI.Import wraps every failure in ExportImportException, so any
                // failed import ends here as false after it is logged.
                logger.Error("KvxFileImport.Import(" + fileName + ")", e);
                return false;
            }
        }
    }
}
