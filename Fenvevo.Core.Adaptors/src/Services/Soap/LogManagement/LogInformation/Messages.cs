namespace Fenvevo.Core.Services.Soap.LogManagement.LogInformation
{
    /// <summary>
    /// Result of the log calls. A get call answers OK while more pages follow and NO_MORE_DATA
    /// with the last page (and after it, with an empty one).
    /// </summary>
    public enum RESULT_CODE_TYPE
    {
        OK,
        NOT_ENOUGH_RESOURCE,
        NOT_READY,
        NO_MORE_DATA
    }

    /// <summary>
    /// Kind of a print job. PRINT is every job that is no fax.
    /// </summary>
    public enum JOB_KIND_TYPE
    {
        STORED_FAX_SEND,
        STORED_FAX_RECEIVE,
        STORED_FAX_CONFIRMATION,
        PRINT
    }

    /// <summary>
    /// A point in time as the device reports it: year counted from 1900, month from 0.
    /// </summary>
    public class DATE_TIME_ENTRY
    {
        public int year;
        public int month;
        public int day;
        public int hour;
        public int minute;
        public int second;
    }

    public class JOB_LOG_COMMON_ENTRY
    {
        public uint job_number;
        public string job_reference_id;
        public string job_name;
        public JOB_KIND_TYPE job_kind;
        public DATE_TIME_ENTRY start_time;
    }

    public class PRINT_JOB_LOG_ENTRY
    {
        public JOB_LOG_COMMON_ENTRY common;
    }

    /// <summary>
    /// number: entries a get call returns (the page size).
    /// </summary>
    public class create_print_job_log_enumerationRequest
    {
        public int number;
    }

    public class create_print_job_log_enumerationResponse
    {
        public RESULT_CODE_TYPE result;
        public object enumeration;
    }

    public class get_print_job_log_listRequest
    {
        public object enumeration;
    }

    public class get_print_job_log_listResponse
    {
        public RESULT_CODE_TYPE result;
        public PRINT_JOB_LOG_ENTRY[] job_log;
    }

    public class destroy_print_job_log_enumerationRequest
    {
        public object enumeration;
    }
}
