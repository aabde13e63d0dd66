using System.Collections.Generic;

using DBI = Fenvevo.Core.Services.Soap.DeviceSettingManagement.DocumentBoxInformation;
using WC2 = Fenvevo.Core.Services.Soap.WC2;

namespace Fenvevo.Device.Controllers.DocumentBoxController.ValueObjects
{
    /// <summary>
    /// The documents of a box, in the device's order. The WC3 answers must already hold calendar
    /// years and months (their callers shift the device's year-from-1900 and month-from-0).
    /// </summary>
    public class DocumentListValue
    {
        private readonly List<DocumentValue> documents = new List<DocumentValue>();

        public DocumentListValue()
        {
        }

        /// <summary>
        /// The documents of a fax box (WC3).
        /// </summary>
        public DocumentListValue(DBI.get_document_informationResponse response)
        {
            if (response.document_information != null)
            {
                foreach (DBI.BOX_DOCUMENT_ENTRY document in response.document_information)
                {
                    documents.Add(new DocumentValue(document.common.name, Created(document.common.register_date), document.common.size));
                }
            }
        }

        /// <summary>
        /// The documents of the confirmation box (WC3).
        /// </summary>
        public DocumentListValue(DBI.get_confirmationbox_document_informationResponse response)
        {
            if (response.document_information != null)
            {
                foreach (DBI.CONFIRMATIONBOX_DOCUMENT_ENTRY document in response.document_information)
                {
                    documents.Add(new DocumentValue(document.name, Created(document.register_date), document.size));
                }
            }
        }

        /// <summary>
        /// The documents of a box of a WC2 device.
        /// </summary>
        public DocumentListValue(WC2.get_document_listResponse response)
        {
            if (response.document_list != null)
            {
                foreach (WC2.DOCUMENT_ENTRY document in response.document_list)
                {
                    System.DateTime date = document.register_date;
                    documents.Add(new DocumentValue(document.name,
                        DocumentValue.FormatCreated(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second), document.size));
                }
            }
        }

        public List<DocumentValue> Documents
        {
            get { return documents; }
        }

        private static string Created(DBI.DATE_TIME_ENTRY date)
        {
            return DocumentValue.FormatCreated(date.year, date.month, date.day, date.hour, date.minute, date.second);
        }
    }
}
