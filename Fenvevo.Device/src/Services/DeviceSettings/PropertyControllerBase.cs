using System;

namespace Fenvevo.Device.Services.DeviceSettings
{
    public class PropertyControllerBase
    {
        /// <summary>
        /// The generation the model data gives for the model; Unknown when it gives none.
        /// </summary>
        public static DeviceGeneration GetDeviceGeneration(string modelName)
        {
            string generation = ModelHandler.getModelHandler().GetModelValue(modelName, "generation");
            DeviceGeneration result;
            if (generation == null || !Enum.TryParse(generation, out result))
            {
                return DeviceGeneration.Unknown;
            }
            return result;
        }
    }
}
