namespace Fenvevo.Core.Extension
{
    /// <summary>
    /// Receives the status texts shown while the add-ins start.
    /// </summary>
    public interface ISplashUpdator
    {
        void UpdateStatus(string newStatus);
    }
}
