namespace Fenvevo.Core.LoggingManager.Resources
{
    /// <summary>
    /// String table of the logging module (StringResource.resx), registered with ResourceService
    /// by the LoggingManager activator.
    /// </summary>
    internal class StringResource
    {
    }
}
