namespace Fenvevo.Device.Services.DeviceSettings
{
    /// <summary>
    /// A device property as FlowController loads it.
    /// </summary>
    public class PropertyEntity
    {
        /// <summary>
        /// READ_ONLY: the device has the property; NONE: it does not.
        /// </summary>
        public enum PropertyAccess
        {
            NONE,
            READ_ONLY
        }

        private PropertyAccess access = PropertyAccess.NONE;

        public PropertyAccess Access
        {
            get { return access; }
            internal set { access = value; }
        }
    }
}
