using Fenvevo.Core.Adaptors;
using Fenvevo.Device.Services.DeviceSettings;

namespace Fenvevo.Device.Controllers.DocumentBoxController
{
    public class DocumentBoxController
    {
        /// <summary>
        /// A document box session for the device: the authentication and box information services
        /// (DocumentBoxControllerWC3), with the device's SOAP timeout.
        /// </summary>
        /// <param name="useLoginThread">Whether a thread should keep the login alive; no thread is
        /// started (every caller passes false).</param>
        public static IDocumentBoxController GetController(string modelName, AdaptorParams adaptorParams, bool useLoginThread)
        {
            DocumentBoxControllerWC3 controller = new DocumentBoxControllerWC3();
            controller.Timeout = adaptorParams.AdaptorSoapParams.SoapTimeout;
            return controller;
        }

        /// <summary>
        /// Whether the model has document boxes (the model data's documentBox).
        /// </summary>
        public static bool CheckSupportedModel(string modelName)
        {
            return ModelHandler.getModelHandler().GetModelValue(modelName, "documentBox") == "Yes";
        }
    }
}
