// Stand-in for the add-in core library (ICSharpCode.Core): written from the project's calls only.

namespace ICSharpCode.Core
{
    /// <summary>
    /// A menu or toolbar item that refreshes its state from its codon's conditions and its text
    /// from its codon's label/tooltip.
    /// </summary>
    public interface IStatusUpdate
    {
        void UpdateStatus();

        void UpdateText();
    }
}
