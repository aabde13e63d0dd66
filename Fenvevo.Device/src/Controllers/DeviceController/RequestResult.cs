namespace Fenvevo.Device.Controllers.DeviceController
{
    /// <summary>
    /// A device's answer to a property request.
    /// </summary>
    public class RequestResult
    {
        private readonly string stringValue;

        public RequestResult(string stringValue)
        {
            this.stringValue = stringValue;
        }

        /// <summary>
        /// The device's value, or DeviceController.NOT_SUPPORTED.
        /// </summary>
        public string StringValue
        {
            get { return stringValue; }
        }
    }
}
