using System;

namespace Fenvevo.Core.LoggingManager
{
    /// <summary>
    /// One start attempt for the audit log: when, its id, its result and whether the local
    /// password was in use.
    /// </summary>
    public class LaunchOperation
    {
        public LaunchOperation(DateTime time, Guid id, OperationResult result, bool isLocalPasswordUsed)
        {
            Time = time;
            Id = id;
            Result = result;
            IsLocalPasswordUsed = isLocalPasswordUsed;
        }

        public DateTime Time { get; private set; }

        public Guid Id { get; private set; }

        public OperationResult Result { get; private set; }

        public bool IsLocalPasswordUsed { get; private set; }
    }
}
