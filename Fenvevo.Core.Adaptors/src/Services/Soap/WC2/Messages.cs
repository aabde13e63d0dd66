using System;

namespace Fenvevo.Core.Services.Soap.WC2
{
    /// <summary>
    /// FAX: a fax box (chosen by number and password); CONFIRMATION: the confirmation box.
    /// </summary>
    public enum BOX_KIND_TYPE
    {
        FAX,
        CONFIRMATION
    }

    public enum BOX_PERMISSION_TYPE
    {
        PUBLIC,
        PRIVATE
    }

    public class BOX_ENTRY
    {
        public int number;
        public string name;
        public string owner;
        public BOX_PERMISSION_TYPE permission;
        public bool password_required;
    }

    public class DOCUMENT_ENTRY
    {
        public string name;
        public int size;
        public DateTime register_date;
    }

    /// <summary>
    /// Lists the fax boxes. Every WC2 call carries the user's name and password (a wrong one gives
    /// a fault with AUTHENTICATION_FAILED).
    /// </summary>
    public class get_box_listRequest
    {
        public string user_name;
        public string password;
    }

    public class get_box_listResponse
    {
        public BOX_ENTRY[] box_list;
    }

    /// <summary>
    /// Lists a box's documents. For a fax box the box password is checked unless the user owns the
    /// box (a wrong one gives a fault with WRONG_BOX_PASSWORD).
    /// </summary>
    public class get_document_listRequest
    {
        public string user_name;
        public string password;
        public BOX_KIND_TYPE box_kind;
        public int box_number;
        public string box_password;
    }

    public class get_document_listResponse
    {
        public DOCUMENT_ENTRY[] document_list;
    }
}
