namespace Fenvevo.Device.Controllers.DeviceController
{
    public interface IDeviceController
    {
        /// <summary>
        /// Reads a device property by its id; the result is a RequestResult.
        /// </summary>
        object GetProperty(int propertyId);
    }
}
