/*
 * Fills a ListPropertyEntity from the live device: it looks up the stored connection of deviceId,
 * gets a controller for that model and address, and asks it for each nonzero property id. A
 * NOT_SUPPORTED answer becomes a null Values list or NONE access; any other answer becomes a
 * one-item list or READ_ONLY.
 */
using System.Collections.Generic;

using Fenvevo.Device.Controllers.DeviceController;
using Fenvevo.Device.Services.DeviceConnection.ValueObjects;

namespace Fenvevo.Device.Services.DeviceSettings
{
    /// <summary>
    /// Loads device properties of one stored device.
    /// </summary>
    public class FlowController
    {
        private readonly string deviceId;

        public FlowController(string deviceId)
        {
            this.deviceId = deviceId;
        }

        /// <summary>
        /// Reads ValuesPropertyId into Values and PropertyAccessID into Access, each when set.
        /// </summary>
        public void LoadSingleProperty(ListPropertyEntity property)
        {
            // Looked up anew on each call; a device id the workspace does not know gives null
            // here, so the next line throws a NullReferenceException.
            ConnectionInfo connection = Fenvevo.Device.Services.DeviceConnection.DeviceConnection.Instance.GetPrimaryConnection(deviceId);
            IDeviceController controller = DeviceController.GetController(connection.ModelName, connection.GetAdaptorParams());

            if (property.ValuesPropertyId != 0)
            {
                string value = ((RequestResult)controller.GetProperty(property.ValuesPropertyId)).StringValue;
                property.Values = value == DeviceController.NOT_SUPPORTED ? null : new List<string> { value };
            }

            if (property.PropertyAccessID != 0)
            {
                string value = ((RequestResult)controller.GetProperty(property.PropertyAccessID)).StringValue;
                property.Access = value == DeviceController.NOT_SUPPORTED ? PropertyEntity.PropertyAccess.NONE : PropertyEntity.PropertyAccess.READ_ONLY;
            }
        }
    }
}
