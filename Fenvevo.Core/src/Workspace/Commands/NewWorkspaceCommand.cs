using Fenvevo.Core.Workbench;

namespace Fenvevo.Core.Workspace.Commands
{
    /// <summary>
    /// File menu command: Creates a new workspace in a folder the user selects.
    /// </summary>
    public class NewWorkspaceCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            WorkspaceManager.Instance.NewWorkspace(null, null);
        }
    }
}
