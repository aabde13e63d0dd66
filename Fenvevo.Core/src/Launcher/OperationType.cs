namespace Fenvevo.Core.Launcher
{
    /// <summary>
    /// Kind of operation a launcher performs. No kind is distinguished yet.
    /// </summary>
    public enum OperationType
    {
    }
}
