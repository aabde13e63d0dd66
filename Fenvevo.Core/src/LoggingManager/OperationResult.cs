namespace Fenvevo.Core.LoggingManager
{
    /// <summary>
    /// Result of a start attempt.
    /// </summary>
    public enum OperationResult
    {
        Failed,
        Success
    }
}
