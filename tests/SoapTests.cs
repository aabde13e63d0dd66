/*
 * Calls the generated SOAP proxy services against the SoapStandIn fixture at 127.0.0.3. Each
 * proxy's default Url begins with a fixed local prefix. The tests replace that prefix with the
 * base URI that SoapParams builds from the fixture address, with or without SSL, so requests use
 * the program's own URL rule. Services that need a session take the user token from a login call
 * made just before. The tests cover the user level returned by login, the box and confirmation-box
 * listings, document enumeration with box passwords, the print job log read page by page, the WC2
 * box service's password check, and how SOAP fault error codes reach SoapClientException.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Adaptors.Soap;
using Fenvevo.Core.Services.Soap.AuthenticationAuthorization;
using Fenvevo.Core.Services.Soap.DeviceSettingManagement.DocumentBoxInformation;
using Fenvevo.Core.Services.Soap.LogManagement.LogInformation;
using Fenvevo.Core.Services.Soap.WC2;
using Program.Tests.Helpers;
using Xunit;
using Box = Fenvevo.Core.Services.Soap.DeviceSettingManagement.DocumentBoxInformation;
using Log = Fenvevo.Core.Services.Soap.LogManagement.LogInformation;

namespace Program.Tests
{
    /// <summary>The device stand-in of the SOAP tests, on 127.0.0.3.</summary>
    public class SoapStandIn : StandIn
    {
        public SoapStandIn() : base("127.0.0.3") { }
    }

    /// <summary>
    /// The SOAP proxies against the device stand-in, at the URLs the program builds from SoapParams:
    /// login, box and document enumerations, the print job log pages, the WC2 box service, faults.
    /// </summary>
    public class SoapTests : IClassFixture<SoapStandIn>
    {
        /// <summary>
        /// The Replace calls swap only this leading part of a proxy's Url and keep its service
        /// path. A proxy whose Url began differently would keep its default address.
        /// </summary>
        const string DefaultPrefix = "http://127.0.0.1:9090";
        readonly SoapStandIn device;

        public SoapTests(SoapStandIn device)
        {
            this.device = device;
        }

        string Uri(bool ssl)
        {
            // A new AdaptorParams is built on each call, so setting IsUseSSL affects only the URI
            // returned here.
            SoapParams soapParams = new AdaptorParams(device.Address).AdaptorSoapParams;
            soapParams.IsUseSSL = ssl;
            return soapParams.Uri;
        }

        /// <summary>
        /// Rejected credentials come back as a SoapClientException rather than as a response, as
        /// the failing login row expects.
        /// </summary>
        loginResponse Login(string user, string password, bool ssl = false)
        {
            AuthenticationAuthorizationService service = new AuthenticationAuthorizationService();
            service.Url = service.Url.Replace(DefaultPrefix, Uri(ssl));
            return service.login(new loginRequest { user_name = user, password = password });
        }

        DocumentBoxInformationService BoxInformation()
        {
            DocumentBoxInformationService service = new DocumentBoxInformationService();
            service.Url = service.Url.Replace(DefaultPrefix, Uri(false));
            // Each call logs in again as user1, and the token is set before the service is
            // returned, so every later call carries it.
            service.UserToken = Login("user1", "user1pass").user_token;
            return service;
        }

        [Theory]
        [InlineData("user1", "user1pass", false, 0)]
        [InlineData("Admin", "Admin", true, 0)]                                  // HTTPS 9091, self-signed
        [InlineData("user1", "Admin", false, SoapClientException.AUTHENTICATION_FAILED)]
        public void LoginChecksTheUsersPassword(string user, string password, bool ssl, int errorCode)
        {
            // Error rows expect the exception with its ErrorCode and then stop, because there is
            // no response to check.
            if (errorCode != 0)
            {
                Assert.Equal(errorCode, Assert.Throws<SoapClientException>(() => Login(user, password, ssl)).ErrorCode);
                return;
            }

            loginResponse response = Login(user, password, ssl);

            Assert.False(string.IsNullOrEmpty(response.user_token.token));
            // The user level follows the account: Admin is an administrator, and user1 is a
            // general user.
            Assert.Equal(user == "Admin" ? USER_LEVEL_TYPE.ADMINISTRATOR : USER_LEVEL_TYPE.GENERAL_USER, response.user_level);
        }

        [Fact]
        public void FaxBoxesAndConfirmationBoxAreListed()
        {
            DocumentBoxInformationService service = BoxInformation();

            // The enumeration is an opaque object handed back to the get and destroy calls of the
            // same service.
            object boxes = service.create_box_enumeration(new create_box_enumerationRequest { type = BOX_TYPE.FAX }).enumeration;
            get_box_informationResponse boxList = service.get_box_information(new get_box_informationRequest { enumeration = boxes });
            // The box enumeration is destroyed after it is read and before the confirmation box is
            // enumerated.
            service.destroy_box_enumeration(new destroy_box_enumerationRequest { enumeration = boxes });
            object confirmation = service.create_confirmationbox_document_enumeration(new create_confirmationbox_document_enumerationRequest()).enumeration;
            get_confirmationbox_document_informationResponse documents = service.get_confirmationbox_document_information(new get_confirmationbox_document_informationRequest { enumeration = confirmation });

            Assert.Equal(Box.RESULT_CODE_TYPE.OK, boxList.result);
            // Joining number, name and password flag for each box turns the list into one string,
            // so the order of the boxes is checked too.
            Assert.Equal("1 Sales True|2 Support False|3 Management True", string.Join("|", boxList.box_information.Select(b => b.number + " " + b.name + " " + b.password_required)));
            // The register dates are compared field by field, exactly as the proxy returns them.
            Assert.Equal("rx20240304120000 124/2/4|rx20240305083015 124/2/5",
                string.Join("|", documents.document_information.Select(d => d.name + " " + d.register_date.year + "/" + d.register_date.month + "/" + d.register_date.day)));
        }

        /// <summary>
        /// Box 1 takes an empty password. Box 3 needs its own password. Box 99 does not exist and
        /// is reported as an invalid parameter, not as a wrong password.
        /// </summary>
        [Theory]
        [InlineData(3, "9999", 0, 0)]
        [InlineData(1, "", 0, 2)]                                               // user1 owns box 1
        [InlineData(3, "0000", SoapClientException.WRONG_BOX_PASSWORD, 0)]
        [InlineData(99, "", SoapClientException.INVALID_PARAMETER, 0)]
        public void DocumentEnumerationChecksTheBoxPassword(int box, string password, int errorCode, int documents)
        {
            DocumentBoxInformationService service = BoxInformation();
            create_document_enumerationRequest request = new create_document_enumerationRequest();
            // Documents are enumerated with the FAX_RECEIVE type, while the box listing above uses
            // FAX.
            request.identification_information = new BOX_IDENTIFICATION_INFORMATION_ENTRY { number = box, type = BOX_TYPE.FAX_RECEIVE, password = password };

            if (errorCode != 0)
            {
                // The error is raised by create, so get_document_information is never reached on
                // these rows.
                Assert.Equal(errorCode, Assert.Throws<SoapClientException>(() => service.create_document_enumeration(request)).ErrorCode);
                return;
            }

            object enumeration = service.create_document_enumeration(request).enumeration;
            get_document_informationResponse response = service.get_document_information(new get_document_informationRequest { enumeration = enumeration });

            Assert.Equal(documents, response.document_information.Length);
        }

        [Fact]
        public void PrintJobLogComesInPagesAndFollowsTheFile()
        {
            XDocument file = XDocument.Load(device.DeviceFile);
            // AddFirst puts job 38 at the head of the log in the device file just before the
            // request. The first page starts with it, which shows the service reads the file when
            // it answers.
            file.Root.Element("printJobLog").AddFirst(new XElement("job", new XAttribute("number", "38"), new XAttribute("reference", "26"),
                new XAttribute("name", "FAX new"), new XAttribute("kind", "STORED_FAX_RECEIVE"), new XAttribute("start", "2024-03-06 09:00:00")));
            file.Save(device.DeviceFile);
            LogInformationService service = new LogInformationService();
            service.Url = service.Url.Replace(DefaultPrefix, Uri(false));
            // An Admin token is set here; FaultErrorCodeReachesSoapClientException shows that a
            // call with no token fails with INVALID_TOKEN.
            service.UserToken = Login("Admin", "Admin").user_token;

            // With number 3 and five jobs (38 down to 34), the first page holds 38, 37 and 36, and
            // the second holds 35 and 34.
            object enumeration = service.create_print_job_log_enumeration(new create_print_job_log_enumerationRequest { number = 3 }).enumeration;
            get_print_job_log_listResponse first = service.get_print_job_log_list(new get_print_job_log_listRequest { enumeration = enumeration });
            // A second call on the same enumeration continues from where the first call stopped.
            get_print_job_log_listResponse last = service.get_print_job_log_list(new get_print_job_log_listRequest { enumeration = enumeration });
            service.destroy_print_job_log_enumeration(new destroy_print_job_log_enumerationRequest { enumeration = enumeration });

            Assert.Equal(Log.RESULT_CODE_TYPE.OK, first.result);
            // Only job 38 also shows its name, which checks that the new entry's name comes from
            // the file.
            Assert.Equal("38 FAX new|37|36", string.Join("|", first.job_log.Select(j => j.common.job_number + (j.common.job_number == 38 ? " " + j.common.job_name : ""))));
            // The last page still carries its jobs while reporting NO_MORE_DATA.
            Assert.Equal(Log.RESULT_CODE_TYPE.NO_MORE_DATA, last.result);
            Assert.Equal(new uint[] { 35, 34 }, last.job_log.Select(j => j.common.job_number));
        }

        [Theory]
        [InlineData("1234", 0)]
        [InlineData("x", SoapClientException.WRONG_BOX_PASSWORD)]
        public void Wc2BoxServiceChecksTheBoxPassword(string boxPassword, int errorCode)
        {
            BoxService service = new BoxService();
            // This URL is built from the address and PATH directly, not through SoapParams, so it
            // uses the https default port.
            service.Url = "https://" + device.Address + BoxService.PATH;                     // port 443
            // This service takes the user name and password in each request instead of a token.
            get_document_listRequest request = new get_document_listRequest { user_name = "Admin", password = "Admin", box_kind = BOX_KIND_TYPE.FAX, box_number = 1, box_password = boxPassword };

            if (errorCode != 0)
            {
                Assert.Equal(errorCode, Assert.Throws<SoapClientException>(() => service.get_document_list(request)).ErrorCode);
                return;
            }

            Assert.Equal(new[] { "doc20240305100000", "doc20240305140709" }, service.get_document_list(request).document_list.Select(d => d.name));
        }

        [Fact]
        public void FaultErrorCodeReachesSoapClientException()
        {
            // The form NotificationsController and UIController build by hand.
            XmlDocument handMade = new XmlDocument();
            // The hand-built fault follows the path Body, Fault, detail, mfp, errorcode, and the
            // exception's constructor reads the 5 from it.
            handMade.LoadXml("<error><Body><Fault><faultcode></faultcode><detail><mfp><errorcode>5</errorcode><errormsg></errormsg></mfp></detail></Fault></Body></error>");
            LogInformationService service = new LogInformationService();
            service.Url = service.Url.Replace(DefaultPrefix, Uri(false));

            // No UserToken was set on this service, so the device's fault should map to
            // INVALID_TOKEN.
            SoapClientException fromDevice = Assert.Throws<SoapClientException>(() => service.create_print_job_log_enumeration(new create_print_job_log_enumerationRequest { number = 16 }));

            Assert.Equal(5, new SoapClientException(handMade).ErrorCode);
            Assert.Equal(SoapClientException.INVALID_TOKEN, fromDevice.ErrorCode);
        }
    }
}
