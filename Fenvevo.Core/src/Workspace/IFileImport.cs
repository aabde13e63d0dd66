namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// A handler that imports one kind of file into a new workspace. Handlers are registered in
    /// the add-in tree under /Fenvevo/Workspace/FileImport.
    /// </summary>
    public interface IFileImport
    {
        /// <summary>
        /// Extension of the files the handler reads, without the dot (e.g. "kvx").
        /// </summary>
        string FileType { get; }

        /// <summary>
        /// Imports the file into the loaded workspace.
        /// </summary>
        /// <returns>true when the file was imported.</returns>
        bool Import(string fileName);
    }
}
