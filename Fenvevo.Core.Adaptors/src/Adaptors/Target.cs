namespace Fenvevo.Core.Adaptors
{
    /// <summary>
    /// The device end of an adaptor: where its requests go.
    /// </summary>
    public class Target
    {
        /// <summary>
        /// IP address or host name of the device.
        /// </summary>
        public string Address { get; set; }
    }
}
