// Stand-in for the add-in core library (ICSharpCode.Core): written from the project's calls only.

namespace ICSharpCode.Core
{
    /// <summary>
    /// A command created from an add-in codon; Owner is the control that runs it.
    /// </summary>
    public abstract class AbstractCommand
    {
        public virtual object Owner { get; set; }

        public abstract void Run();
    }
}
