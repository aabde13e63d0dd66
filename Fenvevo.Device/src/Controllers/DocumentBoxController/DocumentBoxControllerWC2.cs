using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Services.Soap.WC2;
using Fenvevo.Device.Controllers.DocumentBoxController.ValueObjects;

namespace Fenvevo.Device.Controllers.DocumentBoxController
{
    /// <summary>
    /// Document boxes of a WC2 device through its box service (https://&lt;ip&gt;/SOAP/BoxService);
    /// every call carries the user's name and password.
    /// </summary>
    public class DocumentBoxControllerWC2
    {
        private readonly BoxService service = new BoxService();

        /// <summary>
        /// Works with the device of the login controller last made on this thread
        /// (LoginController.GetLoginController, which the callers run just before).
        /// </summary>
        public DocumentBoxControllerWC2()
        {
            AdaptorParams adaptorParams = Fenvevo.Device.Controllers.LoginController.LoginController.CurrentAdaptorParams;
            service.Url = "https://" + adaptorParams.AdaptorSoapParams.Address + BoxService.PATH;
            service.Timeout = adaptorParams.AdaptorSoapParams.SoapTimeout;
        }

        /// <summary>
        /// The fax boxes, as a BoxListValue.
        /// </summary>
        public object getBoxList(string userName, string userPassword, BoxKindWithAll boxKind)
        {
            get_box_listRequest request = new get_box_listRequest();
            request.user_name = userName;
            request.password = userPassword;
            return new BoxListValue(service.get_box_list(request));
        }

        /// <summary>
        /// The documents of a fax box (chosen by number and password) or of the confirmation box.
        /// </summary>
        public DocumentListValue getDocList(string userName, string userPassword, BoxKind boxKind, string boxNumber, string boxPassword)
        {
            get_document_listRequest request = new get_document_listRequest();
            request.user_name = userName;
            request.password = userPassword;
            request.box_kind = boxKind == BoxKind.FaxRx ? BOX_KIND_TYPE.CONFIRMATION : BOX_KIND_TYPE.FAX;
            request.box_number = int.Parse(boxNumber);
            request.box_password = boxPassword;
            return new DocumentListValue(service.get_document_list(request));
        }
    }
}
