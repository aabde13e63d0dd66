namespace Fenvevo.Core.Workbench
{
    /// <summary>
    /// Command of a workbench menu item; Owner is the workbench window.
    /// </summary>
    public abstract class AbstractKMMenuCommand : ICSharpCode.Core.AbstractCommand
    {
    }
}
