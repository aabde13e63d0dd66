using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

using log4net;

using Fenvevo.Core.Adaptors;
using Fenvevo.Device.Services.DeviceConnection;
using Fenvevo.Device.Services.DeviceSettings;

namespace Fenvevo.Device.Controllers.DeviceController
{
    /// <summary>
    /// Device property requests over SNMP: the property ids are mapped to OIDs by conf/DeviceProperties.xml.
    /// </summary>
    public class DeviceController : IDeviceController
    {
        private static readonly ILog Log = LogManager.GetLogger("remotefax.log");

        public const string KX_GEN_WC2 = "WC2";
        public const string KX_GEN_WC3 = "WC3";

        /// <summary>
        /// The answer to a property that the device or the property data does not have.
        /// </summary>
        public const string NOT_SUPPORTED = "NotSupported";

        public const string PROPERTY_FILE_NAME = "DeviceProperties.xml";

        private static readonly object padlock = new object();
        private static Dictionary<int, string> propertyOids;

        private readonly string modelName;
        private readonly AdaptorParams adaptorParams;

        private DeviceController(string modelName, AdaptorParams adaptorParams)
        {
            this.modelName = modelName;
            this.adaptorParams = adaptorParams;
        }

        public static IDeviceController GetController(string modelName, AdaptorParams adaptorParams)
        {
            return new DeviceController(modelName, adaptorParams);
        }

        /// <summary>
        /// "WC2", "WC3" or "GDI3" as the model data gives it; an empty string for an unknown model.
        /// </summary>
        public static string GetDeviceGeneration(string modelName)
        {
            return ModelHandler.getModelHandler().GetModelValue(modelName, "generation") ?? string.Empty;
        }

        /// <summary>
        /// A RequestResult with the device's value of the property, or NOT_SUPPORTED when the
        /// property has no OID or the device gives no value for it.
        /// </summary>
        public object GetProperty(int propertyId)
        {
            string oid;
            string value = null;
            if (GetPropertyOids().TryGetValue(propertyId, out oid))
            {
                value = DeviceSnmp.Get(adaptorParams, oid);
            }

            Log.Debug("DeviceController.GetProperty(" + propertyId + ") of " + modelName + ": " + (value ?? NOT_SUPPORTED));
            return new RequestResult(value ?? NOT_SUPPORTED);
        }

        private static Dictionary<int, string> GetPropertyOids()
        {
            lock (padlock)
            {
                if (propertyOids == null)
                {
                    string binDirectory = Path.GetDirectoryName(typeof(DeviceController).Assembly.Location);
                    Dictionary<int, string> oids = new Dictionary<int, string>();
                    foreach (XElement property in XDocument.Load(Path.Combine(Path.Combine(binDirectory, "../conf"), PROPERTY_FILE_NAME)).Root.Elements("Property"))
                    {
                        oids[(int)property.Attribute("id")] = property.Attribute("oid").Value;
                    }
                    propertyOids = oids;
                }
                return propertyOids;
            }
        }
    }
}
