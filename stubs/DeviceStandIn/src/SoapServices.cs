// Stand-in for the fax device's SOAP services: authentication (login/logout with the file's users,
// tokens), box information (fax boxes, a box's documents, the confirmation box), log information
// (the print job log, page by page) and the WC2 box service. Errors are SOAP faults whose
// detail/mfp/errorcode holds one of the SoapClientException codes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Fenvevo.Core.Adaptors.Soap;
using Fenvevo.Core.Services.Soap.AuthenticationAuthorization;
using Fenvevo.Core.Services.Soap.DeviceSettingManagement.DocumentBoxInformation;
using Fenvevo.Core.Services.Soap.LogManagement.LogInformation;
using Fenvevo.Core.Services.Soap.WC2;
using Log = Fenvevo.Core.Services.Soap.LogManagement.LogInformation;
using Wc2 = Fenvevo.Core.Services.Soap.WC2;
using Box = Fenvevo.Core.Services.Soap.DeviceSettingManagement.DocumentBoxInformation;

namespace DeviceStandIn
{
    /// <summary>
    /// Routes each SOAP POST by its path and by the local name of its body element to a handler
    /// registered in the constructor. Add wraps each handler so that it deserializes the body into
    /// its request type and, where a token is needed, rejects callers without a known user's token.
    /// Handle loads the device file under the device lock and puts it and the caller's token in
    /// fields the handlers read, so handlers run only inside that lock. Login tokens map to user
    /// names and hold until logout or until that user is gone from the file. The WC2 calls check a
    /// user name and password on each call instead of a token. Enumerations get increasing numeric
    /// ids and keep a read position, and each get call returns the next page of the file as it
    /// stands at that call. A Fault becomes an HTTP 500 answer carrying its code, and an unknown
    /// path gives 404.
    /// </summary>
    internal class SoapServices
    {
        private class Fault : Exception
        {
            public readonly int Code;

            public Fault(int code, string message)
                : base(message)
            {
                Code = code;
            }
        }

        /// <summary>
        /// An open enumeration: what it lists, the page size (0: all that are left) and how far
        /// the get calls have read.
        /// </summary>
        private class Enumeration
        {
            public string Kind;
            public int Box;
            public int PageSize;
            public int Position;
        }

        private delegate object Operation(XmlElement request, string user);

        private readonly DeviceFile device;
        private readonly Dictionary<string, Dictionary<string, Operation>> services = new Dictionary<string, Dictionary<string, Operation>>();
        private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        private readonly Dictionary<string, Enumeration> enumerations = new Dictionary<string, Enumeration>();
        private int lastEnumeration;

        // The file and the caller's token while a request is answered.
        private XElement root;
        private string token;

        public SoapServices(DeviceFile device)
        {
            this.device = device;

            Add<loginRequest>(AuthenticationAuthorizationService.PATH, false, (r, u) => Login(r));
            Add<logoutRequest>(AuthenticationAuthorizationService.PATH, true, (r, u) => Logout());

            string box = DocumentBoxInformationService.PATH;
            Add<create_box_enumerationRequest>(box, true, (r, u) =>
                new create_box_enumerationResponse { enumeration = Create("box", 0, r.range) });
            Add<get_box_informationRequest>(box, true, (r, u) =>
                new get_box_informationResponse { box_information = Page(r.enumeration, "box", DeviceFile.FaxBoxes(root)).Select(BoxInformation).ToArray() });
            Add<destroy_box_enumerationRequest>(box, true, (r, u) => Destroy(r.enumeration));
            Add<create_document_enumerationRequest>(box, true, (r, u) =>
            {
                CheckBoxPassword(FaxBox(r.identification_information.number), u, r.identification_information.password);
                return new create_document_enumerationResponse { enumeration = Create("document", r.identification_information.number, r.range) };
            });
            Add<get_document_informationRequest>(box, true, (r, u) =>
                new get_document_informationResponse { document_information = Page(r.enumeration, "document", null).Select(BoxDocument).ToArray() });
            Add<destroy_document_enumerationRequest>(box, true, (r, u) => Destroy(r.enumeration));
            Add<create_confirmationbox_document_enumerationRequest>(box, true, (r, u) =>
                new create_confirmationbox_document_enumerationResponse { enumeration = Create("confirmation", 0, r.range) });
            Add<get_confirmationbox_document_informationRequest>(box, true, (r, u) =>
                new get_confirmationbox_document_informationResponse { document_information = Page(r.enumeration, "confirmation", ConfirmationDocuments()).Select(ConfirmationDocument).ToArray() });
            Add<destroy_confirmationbox_document_enumerationRequest>(box, true, (r, u) => Destroy(r.enumeration));

            string log = LogInformationService.PATH;
            Add<create_print_job_log_enumerationRequest>(log, true, (r, u) =>
                new create_print_job_log_enumerationResponse { enumeration = Create("printlog", 0, r.number) });
            Add<get_print_job_log_listRequest>(log, true, (r, u) => PrintJobLog(r.enumeration));
            Add<destroy_print_job_log_enumerationRequest>(log, true, (r, u) => Destroy(r.enumeration));

            Add<get_box_listRequest>(BoxService.PATH, false, (r, u) =>
            {
                Authenticate(r.user_name, r.password);
                return new get_box_listResponse { box_list = DeviceFile.FaxBoxes(root).Select(Wc2Box).ToArray() };
            });
            Add<get_document_listRequest>(BoxService.PATH, false, (r, u) => Wc2Documents(r));
        }

        /// <summary>
        /// Answers the POST of <paramref name="body"/> to <paramref name="path"/>.
        /// </summary>
        public HttpServer.Answer Handle(string path, byte[] body)
        {
            Dictionary<string, Operation> operations;
            if (!services.TryGetValue(path, out operations))
            {
                Console.WriteLine("SOAP: no service at " + path);
                return new HttpServer.Answer { Status = 404, Reason = "Not Found", Body = new byte[0] };
            }

            string name = "?";
            try
            {
                XmlDocument envelope = new XmlDocument();
                envelope.LoadXml(Encoding.UTF8.GetString(body));
                XmlElement request = SoapEnvelope.BodyElement(envelope);
                name = request == null ? "?" : request.LocalName;

                Operation operation;
                if (!operations.TryGetValue(name, out operation))
                {
                    throw new Fault(SoapClientException.INVALID_PARAMETER, "No operation " + name + " at " + path);
                }

                XmlElement header = SoapEnvelope.HeaderElement(envelope);
                string token = header == null ? null : ((USERTOKEN_ENTRY)SoapEnvelope.Read(header, typeof(USERTOKEN_ENTRY))).token;

                object response;
                lock (device.Sync)
                {
                    root = device.Load();
                    this.token = token;
                    string user;
                    if (token == null || !tokens.TryGetValue(token, out user) || !DeviceFile.Users(root).Any(u => DeviceFile.Text(u, "name") == user))
                    {
                        user = null;
                    }
                    response = operation(request, user);
                }

                Console.WriteLine("SOAP {0} {1}: OK", path, name);
                return new HttpServer.Answer { Status = 200, Reason = "OK", Body = SoapEnvelope.Build(null, response) };
            }
            catch (Fault fault)
            {
                Console.WriteLine("SOAP {0} {1}: fault {2} {3}", path, name, fault.Code, fault.Message);
                return new HttpServer.Answer { Status = 500, Reason = "Internal Server Error", Body = FaultEnvelope(fault.Code, fault.Message) };
            }
        }

        private void Add<TRequest>(string path, bool needsToken, Func<TRequest, string, object> handler)
        {
            if (!services.ContainsKey(path))
            {
                services[path] = new Dictionary<string, Operation>();
            }
            services[path][typeof(TRequest).Name] = (request, user) =>
            {
                if (needsToken && user == null)
                {
                    throw new Fault(SoapClientException.INVALID_TOKEN, "No valid user token");
                }
                return handler((TRequest)SoapEnvelope.Read(request, typeof(TRequest)), user);
            };
        }

        private static byte[] FaultEnvelope(int code, string message)
        {
            XNamespace soap = SoapEnvelope.ENVELOPE_NAMESPACE;
            XDocument fault = new XDocument(
                new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", SoapEnvelope.ENVELOPE_NAMESPACE),
                    new XElement(soap + "Body",
                        new XElement(soap + "Fault",
                            new XElement("faultcode", "soap:Client"),
                            new XElement("faultstring", message),
                            new XElement("detail",
                                new XElement("mfp",
                                    new XElement("errorcode", code),
                                    new XElement("errormsg", message)))))));
            return Encoding.UTF8.GetBytes(fault.ToString());
        }

        private XElement Authenticate(string name, string password)
        {
            XElement user = DeviceFile.Users(root).FirstOrDefault(u => DeviceFile.Text(u, "name") == name && DeviceFile.Text(u, "password") == (password ?? string.Empty));
            if (user == null)
            {
                throw new Fault(SoapClientException.AUTHENTICATION_FAILED, "Wrong user name or password");
            }
            return user;
        }

        private loginResponse Login(loginRequest request)
        {
            XElement user = Authenticate(request.user_name, request.password);
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = request.user_name;

            return new loginResponse
            {
                user_token = new USERTOKEN_ENTRY { token = token },
                user_level = (USER_LEVEL_TYPE)Enum.Parse(typeof(USER_LEVEL_TYPE), DeviceFile.Text(user, "level"))
            };
        }

        private object Logout()
        {
            tokens.Remove(token);
            return null;
        }

        private XElement FaxBox(int number)
        {
            XElement box = DeviceFile.FaxBox(root, number);
            if (box == null)
            {
                throw new Fault(SoapClientException.INVALID_PARAMETER, "No fax box " + number);
            }
            return box;
        }

        private static void CheckBoxPassword(XElement box, string user, string password)
        {
            string boxPassword = DeviceFile.Text(box, "password");
            if (boxPassword.Length != 0 && DeviceFile.Text(box, "owner") != user && boxPassword != password)
            {
                throw new Fault(SoapClientException.WRONG_BOX_PASSWORD, "Wrong password of box " + DeviceFile.Text(box, "number"));
            }
        }

        private IEnumerable<XElement> ConfirmationDocuments()
        {
            return root.Elements("confirmationBox").Elements("document");
        }

        private string Create(string kind, int box, int pageSize)
        {
            string id = (++lastEnumeration).ToString();
            enumerations[id] = new Enumeration { Kind = kind, Box = box, PageSize = pageSize };
            return id;
        }

        private Enumeration Find(object id, string kind)
        {
            Enumeration enumeration;
            if (id == null || !enumerations.TryGetValue(id.ToString(), out enumeration) || enumeration.Kind != kind)
            {
                throw new Fault(SoapClientException.INVALID_PARAMETER, "No " + kind + " enumeration " + id);
            }
            return enumeration;
        }

        private object Destroy(object id)
        {
            if (id == null || !enumerations.Remove(id.ToString()))
            {
                throw new Fault(SoapClientException.INVALID_PARAMETER, "No enumeration " + id);
            }
            return null;
        }

        /// <summary>
        /// The next page of the enumeration's entries, as the file holds them now (a document
        /// enumeration lists its box's documents when <paramref name="all"/> is null).
        /// </summary>
        private List<XElement> Page(object id, string kind, IEnumerable<XElement> all)
        {
            Enumeration enumeration = Find(id, kind);
            List<XElement> entries = (all ?? FaxBox(enumeration.Box).Elements("document")).ToList();

            int start = Math.Min(enumeration.Position, entries.Count);
            int count = enumeration.PageSize <= 0 ? entries.Count - start : Math.Min(enumeration.PageSize, entries.Count - start);
            enumeration.Position = start + count;
            return entries.GetRange(start, count);
        }

        private get_print_job_log_listResponse PrintJobLog(object id)
        {
            List<XElement> all = root.Elements("printJobLog").Elements("job").ToList();
            List<XElement> page = Page(id, "printlog", all);

            return new get_print_job_log_listResponse
            {
                result = Find(id, "printlog").Position >= all.Count ? Log.RESULT_CODE_TYPE.NO_MORE_DATA : Log.RESULT_CODE_TYPE.OK,
                job_log = page.Select(job => new PRINT_JOB_LOG_ENTRY
                {
                    common = new JOB_LOG_COMMON_ENTRY
                    {
                        job_number = uint.Parse(DeviceFile.Text(job, "number")),
                        job_reference_id = DeviceFile.Text(job, "reference"),
                        job_name = DeviceFile.Text(job, "name"),
                        job_kind = (JOB_KIND_TYPE)Enum.Parse(typeof(JOB_KIND_TYPE), DeviceFile.Text(job, "kind")),
                        start_time = LogDate(DeviceFile.Date(job, "start"))
                    }
                }).ToArray()
            };
        }

        private get_document_listResponse Wc2Documents(get_document_listRequest request)
        {
            Authenticate(request.user_name, request.password);

            IEnumerable<XElement> documents;
            if (request.box_kind == BOX_KIND_TYPE.CONFIRMATION)
            {
                documents = ConfirmationDocuments();
            }
            else
            {
                XElement box = FaxBox(request.box_number);
                CheckBoxPassword(box, request.user_name, request.box_password);
                documents = box.Elements("document");
            }

            return new get_document_listResponse
            {
                document_list = documents.Select(d => new DOCUMENT_ENTRY
                {
                    name = DeviceFile.Text(d, "name"),
                    size = DeviceFile.Int(d, "size"),
                    register_date = DeviceFile.Date(d, "registered")
                }).ToArray()
            };
        }

        private static BOX_INFORMATION_ENTRY BoxInformation(XElement box)
        {
            return new BOX_INFORMATION_ENTRY
            {
                number = DeviceFile.Int(box, "number"),
                name = DeviceFile.Text(box, "name"),
                owner = DeviceFile.Text(box, "owner"),
                type = BOX_TYPE.FAX,
                permission = DeviceFile.Text(box, "permission") == "PRIVATE" ? Box.BOX_PERMISSION_TYPE.PRIVATE : Box.BOX_PERMISSION_TYPE.PUBLIC,
                password_required = DeviceFile.Text(box, "password").Length != 0
            };
        }

        private static BOX_ENTRY Wc2Box(XElement box)
        {
            return new BOX_ENTRY
            {
                number = DeviceFile.Int(box, "number"),
                name = DeviceFile.Text(box, "name"),
                owner = DeviceFile.Text(box, "owner"),
                permission = DeviceFile.Text(box, "permission") == "PRIVATE" ? Wc2.BOX_PERMISSION_TYPE.PRIVATE : Wc2.BOX_PERMISSION_TYPE.PUBLIC,
                password_required = DeviceFile.Text(box, "password").Length != 0
            };
        }

        private static BOX_DOCUMENT_ENTRY BoxDocument(XElement document)
        {
            return new BOX_DOCUMENT_ENTRY
            {
                common = new BOX_DOCUMENT_COMMON_ENTRY
                {
                    name = DeviceFile.Text(document, "name"),
                    size = DeviceFile.Int(document, "size"),
                    register_date = BoxDate(DeviceFile.Date(document, "registered"))
                }
            };
        }

        private static CONFIRMATIONBOX_DOCUMENT_ENTRY ConfirmationDocument(XElement document)
        {
            return new CONFIRMATIONBOX_DOCUMENT_ENTRY
            {
                name = DeviceFile.Text(document, "name"),
                size = DeviceFile.Int(document, "size"),
                register_date = BoxDate(DeviceFile.Date(document, "registered"))
            };
        }

        // The device counts years from 1900 and months from 0.
        private static Box.DATE_TIME_ENTRY BoxDate(DateTime date)
        {
            return new Box.DATE_TIME_ENTRY
            {
                year = date.Year - 1900, month = date.Month - 1, day = date.Day, hour = date.Hour, minute = date.Minute, second = date.Second
            };
        }

        private static Log.DATE_TIME_ENTRY LogDate(DateTime date)
        {
            return new Log.DATE_TIME_ENTRY
            {
                year = date.Year - 1900, month = date.Month - 1, day = date.Day, hour = date.Hour, minute = date.Minute, second = date.Second
            };
        }
    }
}
