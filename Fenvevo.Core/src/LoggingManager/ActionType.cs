namespace Fenvevo.Core.LoggingManager
{
    /// <summary>
    /// What an audit log event asks for.
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Add the LaunchOperation records given as arguments.
        /// </summary>
        AddRecord
    }
}
