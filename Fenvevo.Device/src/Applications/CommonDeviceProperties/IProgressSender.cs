namespace Fenvevo.Device.Applications.CommonDeviceProperties
{
    /// <summary>
    /// What a worker started by a LoadingWindow sees of the window: its result, and the calls that
    /// end the wait.
    /// </summary>
    public interface IProgressSender
    {
        object Result { get; set; }

        /// <summary>Marks the work as done.</summary>
        void ThreadFinished();

        /// <summary>Closes the progress window.</summary>
        void CloseProgress();
    }

    /// <summary>
    /// The work a LoadingWindow runs on its worker thread.
    /// </summary>
    public delegate void ProcessParamsHandler(IProgressSender sender, object[] param);
}
