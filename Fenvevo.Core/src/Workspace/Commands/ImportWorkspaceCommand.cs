using Fenvevo.Core.Workbench;

namespace Fenvevo.Core.Workspace.Commands
{
    /// <summary>
    /// File menu command: Imports a workspace file into a new workspace.
    /// </summary>
    public class ImportWorkspaceCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            WorkspaceManager.Instance.ImportWorkspace();
        }
    }
}
