using System;

namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// Raised when a workspace cannot be exported to or imported from a file.
    /// </summary>
    public class ExportImportException : Exception
    {
        public ExportImportException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
