using Fenvevo.Core.Workbench;

namespace Fenvevo.Core.Workspace.Commands
{
    /// <summary>
    /// File menu command: Exports the devices of the workspace to a file.
    /// </summary>
    public class ExportWorkspaceCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            WorkspaceManager.Instance.ExportWorkspace();
        }
    }
}
