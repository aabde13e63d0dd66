// Placeholder declarations (to be replaced by the real code of this area).
#pragma warning disable CS0067, CS0108, CS0114, CS0169, CS0649
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Resources;
using System.Xml;

namespace Fenvevo.Core.Adaptors
{
    public class Target { }

    public class AdaptorParams
    {
        public AdaptorParams(string address) { throw null; }
        public Fenvevo.Core.Adaptors.Snmp.SnmpParams AdaptorSnmpParams { get { throw null; } }
        public Fenvevo.Core.Adaptors.Soap.SoapParams AdaptorSoapParams { get { throw null; } }
    }

    public class AdaptorFactory
    {
        public enum ADAPTOR_TYPES { snmp }
        public static AdaptorFactory Instance { get { throw null; } }
        public object GetSnmpAdaptor() { throw null; }   // result cast to ISnmpAdaptor: declared return type not determined
        public Target GetTarget(string type, Hashtable parameters) { throw null; }
    }
}

namespace Fenvevo.Core.Adaptors.Interfaces
{
    public interface ISnmpAdaptor
    {
        Fenvevo.Core.Adaptors.Snmp.SnmpData SendGet(Fenvevo.Core.Adaptors.Snmp.SnmpTarget target, string oid);
        Fenvevo.Core.Adaptors.Snmp.SnmpData SendSet(Fenvevo.Core.Adaptors.Snmp.SnmpTarget target, string oid, Fenvevo.Core.Adaptors.Snmp.SnmpValue value);
    }
}

namespace Fenvevo.Core.Adaptors.Snmp
{
    public class SnmpParams
    {
        public string Address { get { throw null; } }
        public Hashtable ToHashtable() { throw null; }
    }

    public class SnmpTarget : Fenvevo.Core.Adaptors.Target
    {
        public SnmpTarget(Hashtable parameters) { throw null; }
        public int Timeout { get; set; }
    }

    public class SnmpAdaptor
    {
        public SnmpAdaptor() { throw null; }
    }

    public class SnmpData
    {
        public SnmpWrapper.OperationStatus OpStatus { get { throw null; } }
        public int ErrorStatus { get { throw null; } }
        public SnmpValue ToValue(int index) { throw null; }
    }

    public class SnmpValue
    {
        public SnmpValue() { throw null; }
        public int Type { get; set; }
        public void SetValue(byte[] value) { throw null; }
        public long Num { get { throw null; } }   // cast (Int32): numeric type not determined
        public byte[] Octet { get { throw null; } }
    }

    public class SnmpWrapper
    {
        public enum OperationStatus { TIMEOUT }
    }
}

namespace Fenvevo.Core.Adaptors.Soap
{
    public class SoapParams
    {
        public enum FeatureList { CONFIRMATION_BOX, KmWsdlSystemVersion, DocumentBox }
        public bool CheckSystemVersion(FeatureList feature) { throw null; }
        public string Uri { get { throw null; } }
        public int SoapTimeout { get { throw null; } }
        public bool IsUseSSL { get { throw null; } }
    }

    public class SoapClientException : Exception
    {
        public SoapClientException(XmlDocument responseXml) { throw null; }
        public int ErrorCode { get { throw null; } }   // only passed to IDocumentBoxController.get_result_code: type not determined
    }
}

// ---- SOAP proxies ----------------------------------------------------------------------
namespace Fenvevo.Core.Services.Soap { }

namespace Fenvevo.Core.Services.Soap.AuthenticationAuthorization
{
    public class USERTOKEN_ENTRY
    {
        public USERTOKEN_ENTRY() { }
    }
}

namespace Fenvevo.Core.Services.Soap.DeviceSettingManagement.DocumentBoxInformation
{
    public enum BOX_TYPE { FAX, FAX_RECEIVE }

    public enum RESULT_CODE_TYPE { GENERATE_NEW_INFO, REFFERENCE_LATER, NOT_SUPPORTED, NOT_READY, FAILED, NOT_ENOUGH_SPACE }

    public class DATE_TIME_ENTRY { public int year; public int month; }   // PLACEHOLDER name: type of register_date is never named

    public class BOX_DOCUMENT_COMMON_ENTRY   // PLACEHOLDER name: type of BOX_DOCUMENT_ENTRY.common is never named
    { public DATE_TIME_ENTRY register_date; }

    public class BOX_DOCUMENT_ENTRY { public BOX_DOCUMENT_COMMON_ENTRY common; }

    public class CONFIRMATIONBOX_DOCUMENT_ENTRY { public DATE_TIME_ENTRY register_date; }

    public class BOX_IDENTIFICATION_INFORMATION_ENTRY { public int number; public BOX_TYPE type; public string password; }

    // `enumeration` fields: type never named (only copied from a response to the next request) -> object here
    public class create_box_enumerationRequest { public BOX_TYPE type; public int range; }
    public class create_box_enumerationResponse { public RESULT_CODE_TYPE result; public object enumeration; }
    public class get_box_informationRequest { public object enumeration; }
    public class get_box_informationResponse { public RESULT_CODE_TYPE result; }
    public class destroy_box_enumerationRequest { public object enumeration; }

    public class create_document_enumerationRequest { public BOX_IDENTIFICATION_INFORMATION_ENTRY identification_information; public int range; }
    public class create_document_enumerationResponse { public RESULT_CODE_TYPE result; public object enumeration; }
    public class get_document_informationRequest { public object enumeration; }
    public class get_document_informationResponse { public RESULT_CODE_TYPE result; public BOX_DOCUMENT_ENTRY[] document_information; }
    public class destroy_document_enumerationRequest { public object enumeration; }

    public class create_confirmationbox_document_enumerationRequest { public int range; }
    public class create_confirmationbox_document_enumerationResponse { public RESULT_CODE_TYPE result; public object enumeration; }
    public class get_confirmationbox_document_informationRequest { public object enumeration; }
    public class get_confirmationbox_document_informationResponse { public RESULT_CODE_TYPE result; public CONFIRMATIONBOX_DOCUMENT_ENTRY[] document_information; }
    public class destroy_confirmationbox_document_enumerationRequest { public object enumeration; }
}

namespace Fenvevo.Core.Services.Soap.LogManagement.LogInformation
{
    public enum RESULT_CODE_TYPE { OK, NOT_ENOUGH_RESOURCE, NOT_READY, NO_MORE_DATA }

    public enum JOB_KIND_TYPE { STORED_FAX_SEND, STORED_FAX_RECEIVE, STORED_FAX_CONFIRMATION }

    public class DATE_TIME_ENTRY { public int year; public int month; public int day; public int hour; public int minute; public int second; }

    public class JOB_LOG_COMMON_ENTRY
    {
        public uint job_number;
        public string job_reference_id;
        public string job_name;
        public JOB_KIND_TYPE job_kind;
        public DATE_TIME_ENTRY start_time;
    }

    public class PRINT_JOB_LOG_ENTRY { public JOB_LOG_COMMON_ENTRY common; }

    public class create_print_job_log_enumerationRequest { public int number; }
    public class create_print_job_log_enumerationResponse { public RESULT_CODE_TYPE result; public object enumeration; }
    public class get_print_job_log_listRequest { public object enumeration; }
    public class get_print_job_log_listResponse { public RESULT_CODE_TYPE result; public PRINT_JOB_LOG_ENTRY[] job_log; }
    public class destroy_print_job_log_enumerationRequest { public object enumeration; }

    public class LogInformationService
    {
        public LogInformationService() { throw null; }
        public string Url { get; set; }
        public int Timeout { get; set; }
        public Fenvevo.Core.Services.Soap.AuthenticationAuthorization.USERTOKEN_ENTRY UserToken { get; set; }
        public create_print_job_log_enumerationResponse create_print_job_log_enumeration(create_print_job_log_enumerationRequest request) { throw null; }
        public get_print_job_log_listResponse get_print_job_log_list(get_print_job_log_listRequest request) { throw null; }
        public void destroy_print_job_log_enumeration(destroy_print_job_log_enumerationRequest request) { throw null; }
    }
}

// =====================================================================================
// Fenvevo.Device.*
