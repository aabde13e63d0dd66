/*
 * Turns either generation's box list answer into BoxValue objects, keeping the answer's order. The
 * wire permission maps to BoxSecurity and the password flag maps to PasswordRequired. Both
 * constructors fill the same list.
 */
using System.Collections.Generic;

using DBI = Fenvevo.Core.Services.Soap.DeviceSettingManagement.DocumentBoxInformation;
using WC2 = Fenvevo.Core.Services.Soap.WC2;

namespace Fenvevo.Device.Controllers.DocumentBoxController.ValueObjects
{
    /// <summary>
    /// The fax boxes a device lists.
    /// </summary>
    public class BoxListValue
    {
        private readonly List<BoxValue> boxes = new List<BoxValue>();

        /// <summary>
        /// The boxes of a WC3 box information answer.
        /// </summary>
        public BoxListValue(DBI.get_box_informationResponse response)
        {
            // A null box list leaves Boxes empty instead of throwing.
            if (response.box_information != null)
            {
                foreach (DBI.BOX_INFORMATION_ENTRY box in response.box_information)
                {
                    // Only PUBLIC maps to BoxSecurity.PUBLIC; any other permission value the
                    // service reports counts as PRIVATE.
                    boxes.Add(new BoxValue(box.number, box.name, box.owner,
                        box.permission == DBI.BOX_PERMISSION_TYPE.PUBLIC ? BoxSecurity.PUBLIC : BoxSecurity.PRIVATE,
                        box.password_required ? PasswordRequired.REQUIRED : PasswordRequired.NOT_REQUIRED));
                }
            }
        }

        /// <summary>
        /// The boxes of a WC2 box list answer.
        /// </summary>
        public BoxListValue(WC2.get_box_listResponse response)
        {
            if (response.box_list != null)
            {
                foreach (WC2.BOX_ENTRY box in response.box_list)
                {
                    boxes.Add(new BoxValue(box.number, box.name, box.owner,
                        box.permission == WC2.BOX_PERMISSION_TYPE.PUBLIC ? BoxSecurity.PUBLIC : BoxSecurity.PRIVATE,
                        box.password_required ? PasswordRequired.REQUIRED : PasswordRequired.NOT_REQUIRED));
                }
            }
        }

        /// <summary>
        /// Returns the list itself, not a copy, so a caller's changes show in this object.
        /// </summary>
        public List<BoxValue> Boxes
        {
            get { return boxes; }
        }
    }
}
