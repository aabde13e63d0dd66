using Fenvevo.Device.Services.DeviceSettings;

namespace Fenvevo.Device.Data.DeviceInfoData
{
    public static class DeviceInfoMemoryDB
    {
        /// <summary>
        /// The stored model name of the device as the model data spells it (the name that the
        /// generation and document box look-ups take); the stored name itself when the model data
        /// does not know it, null for an unknown device.
        /// </summary>
        public static string GetCorrectModelName(string deviceId)
        {
            string storedName = Fenvevo.Device.Applications.DeviceInfo.DeviceInfo.Instance.GetDevicePropertyByDeviceId(deviceId, "MODEL_NAME");
            return ModelHandler.getModelHandler().GetModelName(storedName) ?? storedName;
        }
    }
}
