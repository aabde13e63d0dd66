namespace Fenvevo.Core.Services.Soap.DeviceSettingManagement.DocumentBoxInformation
{
    /// <summary>
    /// Box types of the requests. FAX and FAX_RECEIVE both select the fax boxes.
    /// </summary>
    public enum BOX_TYPE
    {
        FAX,
        FAX_RECEIVE
    }

    /// <summary>
    /// Result of the box calls. OK is the answer of a call that worked; the others tell the client
    /// to wait and ask again (GENERATE_NEW_INFO, NOT_READY for a create call; REFFERENCE_LATER,
    /// NOT_ENOUGH_SPACE for a get call) or that the enumeration failed (NOT_SUPPORTED, FAILED).
    /// </summary>
    public enum RESULT_CODE_TYPE
    {
        OK,
        GENERATE_NEW_INFO,
        REFFERENCE_LATER,
        NOT_SUPPORTED,
        NOT_READY,
        FAILED,
        NOT_ENOUGH_SPACE
    }

    public enum BOX_PERMISSION_TYPE
    {
        PUBLIC,
        PRIVATE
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

    public class BOX_DOCUMENT_COMMON_ENTRY
    {
        public string name;
        public int size;
        public DATE_TIME_ENTRY register_date;
    }

    public class BOX_DOCUMENT_ENTRY
    {
        public BOX_DOCUMENT_COMMON_ENTRY common;
    }

    public class CONFIRMATIONBOX_DOCUMENT_ENTRY
    {
        public string name;
        public int size;
        public DATE_TIME_ENTRY register_date;
    }

    public class BOX_IDENTIFICATION_INFORMATION_ENTRY
    {
        public int number;
        public BOX_TYPE type;
        public string password;
    }

    public class BOX_INFORMATION_ENTRY
    {
        public int number;
        public string name;
        public string owner;
        public BOX_TYPE type;
        public BOX_PERMISSION_TYPE permission;
        public bool password_required;
    }

    // An enumeration is the id (a string) the device hands out; range is the number of entries a
    // get call returns (0: all that are left).
    public class create_box_enumerationRequest
    {
        public BOX_TYPE type;
        public int range;
    }

    public class create_box_enumerationResponse
    {
        public RESULT_CODE_TYPE result;
        public object enumeration;
    }

    public class get_box_informationRequest
    {
        public object enumeration;
    }

    public class get_box_informationResponse
    {
        public RESULT_CODE_TYPE result;
        public BOX_INFORMATION_ENTRY[] box_information;
    }

    public class destroy_box_enumerationRequest
    {
        public object enumeration;
    }

    /// <summary>
    /// The box's password is checked unless the logged-in user owns the box (a wrong one gives a
    /// fault with WRONG_BOX_PASSWORD).
    /// </summary>
    public class create_document_enumerationRequest
    {
        public BOX_IDENTIFICATION_INFORMATION_ENTRY identification_information;
        public int range;
    }

    public class create_document_enumerationResponse
    {
        public RESULT_CODE_TYPE result;
        public object enumeration;
    }

    public class get_document_informationRequest
    {
        public object enumeration;
    }

    public class get_document_informationResponse
    {
        public RESULT_CODE_TYPE result;
        public BOX_DOCUMENT_ENTRY[] document_information;
    }

    public class destroy_document_enumerationRequest
    {
        public object enumeration;
    }

    public class create_confirmationbox_document_enumerationRequest
    {
        public int range;
    }

    public class create_confirmationbox_document_enumerationResponse
    {
        public RESULT_CODE_TYPE result;
        public object enumeration;
    }

    public class get_confirmationbox_document_informationRequest
    {
        public object enumeration;
    }

    public class get_confirmationbox_document_informationResponse
    {
        public RESULT_CODE_TYPE result;
        public CONFIRMATIONBOX_DOCUMENT_ENTRY[] document_information;
    }

    public class destroy_confirmationbox_document_enumerationRequest
    {
        public object enumeration;
    }
}
