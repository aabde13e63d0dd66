/*
 * Wraps the three enumerations of the box information service. Each is used as create, then get
 * (repeated as needed), then destroy, passing along the enumeration object the create call
 * returned. Every method hands Invoke its operation name, UserToken as header, and the request.
 * Invoke posts the envelope to Url and reads back the body, or throws when the device answers with
 * a fault.
 */
using Fenvevo.Core.Services.Soap.AuthenticationAuthorization;

namespace Fenvevo.Core.Services.Soap.DeviceSettingManagement.DocumentBoxInformation
{
    /// <summary>
    /// Client of the device's box information service (WC3: "http://&lt;ip&gt;:9090" or
    /// "https://&lt;ip&gt;:9091" + PATH): enumerations of the fax boxes, of a box's documents and of
    /// the confirmation box's documents. UserToken (from a login) goes with every call.
    /// </summary>
    public class DocumentBoxInformationService : SoapClientProtocol
    {
        public const string PATH = "/ws/km-wsdl/setting/box_information";

        public DocumentBoxInformationService()
            : base("http://127.0.0.1:9090" + PATH)
        {
        }

        /// <summary>
        /// Copy a login's user_token here before any call; each method sends it as the request
        /// header.
        /// </summary>
        public USERTOKEN_ENTRY UserToken { get; set; }

        public create_box_enumerationResponse create_box_enumeration(create_box_enumerationRequest request)
        {
            // Check result before using enumeration; GENERATE_NEW_INFO or NOT_READY mean ask
            // again.
            return (create_box_enumerationResponse)Invoke("create_box_enumeration", UserToken, request, typeof(create_box_enumerationResponse));
        }

        public get_box_informationResponse get_box_information(get_box_informationRequest request)
        {
            return (get_box_informationResponse)Invoke("get_box_information", UserToken, request, typeof(get_box_informationResponse));
        }

        public void destroy_box_enumeration(destroy_box_enumerationRequest request)
        {
            // With no response type Invoke returns null after its fault check, so a device fault
            // still throws here.
            Invoke("destroy_box_enumeration", UserToken, request, null);
        }

        public create_document_enumerationResponse create_document_enumeration(create_document_enumerationRequest request)
        {
            // A wrong box password comes back as a SoapClientException with WRONG_BOX_PASSWORD,
            // not as a result code.
            return (create_document_enumerationResponse)Invoke("create_document_enumeration", UserToken, request, typeof(create_document_enumerationResponse));
        }

        public get_document_informationResponse get_document_information(get_document_informationRequest request)
        {
            return (get_document_informationResponse)Invoke("get_document_information", UserToken, request, typeof(get_document_informationResponse));
        }

        public void destroy_document_enumeration(destroy_document_enumerationRequest request)
        {
            Invoke("destroy_document_enumeration", UserToken, request, null);
        }

        public create_confirmationbox_document_enumerationResponse create_confirmationbox_document_enumeration(create_confirmationbox_document_enumerationRequest request)
        {
            // This box needs no identification in the request; only range is sent.
            return (create_confirmationbox_document_enumerationResponse)Invoke("create_confirmationbox_document_enumeration", UserToken, request, typeof(create_confirmationbox_document_enumerationResponse));
        }

        public get_confirmationbox_document_informationResponse get_confirmationbox_document_information(get_confirmationbox_document_informationRequest request)
        {
            return (get_confirmationbox_document_informationResponse)Invoke("get_confirmationbox_document_information", UserToken, request, typeof(get_confirmationbox_document_informationResponse));
        }

        public void destroy_confirmationbox_document_enumeration(destroy_confirmationbox_document_enumerationRequest request)
        {
            Invoke("destroy_confirmationbox_document_enumeration", UserToken, request, null);
        }
    }
}
