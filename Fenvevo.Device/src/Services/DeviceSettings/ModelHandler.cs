using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

using log4net;

namespace Fenvevo.Device.Services.DeviceSettings
{
    /// <summary>
    /// The model facts of conf/DeviceModels.xml (generation, base model name, SUPPORT_JOB_LOG,
    /// SUPPORT_USER_LIST, document box support), loaded once and looked up by model name.
    /// </summary>
    public class ModelHandler
    {
        private static readonly ILog Log = LogManager.GetLogger("remotefax.log");

        public const string MODEL_FILE_NAME = "DeviceModels.xml";

        private static readonly object padlock = new object();
        private static ModelHandler instance;

        private readonly Dictionary<string, XElement> models = new Dictionary<string, XElement>(StringComparer.OrdinalIgnoreCase);

        private ModelHandler(string fileName)
        {
            foreach (XElement model in XDocument.Load(fileName).Root.Elements("Model"))
            {
                models[model.Attribute("name").Value.Trim()] = model;
            }
            Log.Info("ModelHandler: " + models.Count + " models read from " + fileName);
        }

        /// <summary>
        /// The model data, read from the conf folder beside the bin folder of this assembly on the
        /// first call.
        /// </summary>
        public static ModelHandler getModelHandler()
        {
            lock (padlock)
            {
                if (instance == null)
                {
                    string binDirectory = Path.GetDirectoryName(typeof(ModelHandler).Assembly.Location);
                    instance = new ModelHandler(Path.Combine(Path.Combine(binDirectory, "../conf"), MODEL_FILE_NAME));
                }
                return instance;
            }
        }

        /// <summary>
        /// The model's name as the data file writes it, or null for a model the file does not know.
        /// </summary>
        public string GetModelName(string modelName)
        {
            XElement model = Find(modelName);
            return model == null ? null : model.Attribute("name").Value;
        }

        /// <summary>
        /// A fact of the model (an attribute of its Model element), or null when the model or the
        /// fact is unknown.
        /// </summary>
        public string GetModelValue(string modelName, string attributeName)
        {
            XElement model = Find(modelName);
            if (model == null || model.Attribute(attributeName) == null)
            {
                return null;
            }
            return model.Attribute(attributeName).Value;
        }

        private XElement Find(string modelName)
        {
            XElement model = null;
            if (modelName != null)
            {
                models.TryGetValue(modelName.Trim(), out model);
            }
            return model;
        }
    }
}
