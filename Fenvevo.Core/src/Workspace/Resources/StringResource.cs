namespace Fenvevo.Core.Workspace.Resources
{
    /// <summary>
    /// String table of the workspace (StringResource.resx: workspace messages, dialog and menu
    /// texts), registered with ResourceService by the WorkspaceManager constructor.
    /// </summary>
    internal class StringResource
    {
    }
}
