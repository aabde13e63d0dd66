namespace Fenvevo.Core.Services.Soap.WC2
{
    /// <summary>
    /// Client of the box service of a WC2 device ("https://&lt;ip&gt;" + PATH): fax box list and a
    /// box's documents, the user's credentials in every request.
    /// </summary>
    public class BoxService : SoapClientProtocol
    {
        public const string PATH = "/SOAP/BoxService";

        public BoxService()
            : base("https://127.0.0.1" + PATH)
        {
        }

        public get_box_listResponse get_box_list(get_box_listRequest request)
        {
            return (get_box_listResponse)Invoke("get_box_list", null, request, typeof(get_box_listResponse));
        }

        public get_document_listResponse get_document_list(get_document_listRequest request)
        {
            return (get_document_listResponse)Invoke("get_document_list", null, request, typeof(get_document_listResponse));
        }
    }
}
