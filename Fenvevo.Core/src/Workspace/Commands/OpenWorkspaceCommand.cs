using Fenvevo.Core.Workbench;

namespace Fenvevo.Core.Workspace.Commands
{
    /// <summary>
    /// File menu command: Opens a workspace folder the user selects.
    /// </summary>
    public class OpenWorkspaceCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            WorkspaceManager.Instance.OpenWorkspace(null);
        }
    }
}
