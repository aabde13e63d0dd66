using System.Data;

using Fenvevo.Device.Services.DeviceConnection;
using Fenvevo.Device.Services.DeviceSettings;

namespace Fenvevo.Device.Applications.DeviceInfo
{
    /// <summary>
    /// Properties of a stored device: MODEL_NAME from ACC_DEVICE, and the model facts BASE_MODEL_NAME,
    /// SUPPORT_JOB_LOG and SUPPORT_USER_LIST from the model data.
    /// </summary>
    public class DeviceInfo
    {
        private static readonly DeviceInfo instance = new DeviceInfo();

        private DeviceInfo()
        {
        }

        public static DeviceInfo Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The property's value, or null for an unknown device, an unknown model or another property name.
        /// </summary>
        public string GetDevicePropertyByDeviceId(string deviceId, string propertyName)
        {
            DataTable table = AccDeviceTable.Select("SELECT MODEL_NAME FROM ACC_DEVICE WHERE DEVICE_ID = @p0", deviceId);
            if (table.Rows.Count == 0)
            {
                return null;
            }

            string modelName = table.Rows[0]["MODEL_NAME"] as string;
            switch (propertyName)
            {
                case "MODEL_NAME":
                    return modelName;
                case "BASE_MODEL_NAME":
                    return ModelHandler.getModelHandler().GetModelValue(modelName, "baseModel");
                case "SUPPORT_JOB_LOG":
                    return ModelHandler.getModelHandler().GetModelValue(modelName, "supportJobLog");
                case "SUPPORT_USER_LIST":
                    return ModelHandler.getModelHandler().GetModelValue(modelName, "supportUserList");
                default:
                    return null;
            }
        }
    }
}
