using Fenvevo.Core.Services.Soap.AuthenticationAuthorization;

namespace Fenvevo.Core.Services.Soap.LogManagement.LogInformation
{
    /// <summary>
    /// Client of the device's log information service: the print job log, page by page. The Url
    /// starts with "http://127.0.0.1:9090", which callers replace with the device's SOAP URI.
    /// UserToken (from a login) goes with every call.
    /// </summary>
    public class LogInformationService : SoapClientProtocol
    {
        public const string PATH = "/ws/km-wsdl/log/log_information";

        public LogInformationService()
            : base("http://127.0.0.1:9090" + PATH)
        {
        }

        public USERTOKEN_ENTRY UserToken { get; set; }

        public create_print_job_log_enumerationResponse create_print_job_log_enumeration(create_print_job_log_enumerationRequest request)
        {
            return (create_print_job_log_enumerationResponse)Invoke("create_print_job_log_enumeration", UserToken, request, typeof(create_print_job_log_enumerationResponse));
        }

        public get_print_job_log_listResponse get_print_job_log_list(get_print_job_log_listRequest request)
        {
            return (get_print_job_log_listResponse)Invoke("get_print_job_log_list", UserToken, request, typeof(get_print_job_log_listResponse));
        }

        public void destroy_print_job_log_enumeration(destroy_print_job_log_enumerationRequest request)
        {
            Invoke("destroy_print_job_log_enumeration", UserToken, request, null);
        }
    }
}
