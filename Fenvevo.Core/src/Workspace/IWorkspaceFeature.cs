namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// A workspace feature that an add-in provides (named in its .addin file under /Fenvevo/Workspace/Features):
    /// its name, and what it does when a workspace is loaded, unloaded, refreshed and cleared out.
    /// </summary>
    public interface IWorkspaceFeature
    {
        string Name { get; }

        void Loaded();

        void Unloaded();

        /// <returns>0 on success</returns>
        int Refresh();

        /// <returns>0 on success</returns>
        int ClearOut();
    }
}
