namespace Fenvevo.Core.Manager.Resources
{
    /// <summary>
    /// String table of the core manager (StringResource.resx: launcher messages), registered with
    /// ResourceService by the Manager activator.
    /// </summary>
    internal class StringResource
    {
    }
}
