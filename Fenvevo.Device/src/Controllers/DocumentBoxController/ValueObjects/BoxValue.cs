/*
 * Read-only record of one fax box, built by BoxListValue from either generation's answer. Each
 * field is set once in the constructor and then only read through its property.
 */
namespace Fenvevo.Device.Controllers.DocumentBoxController.ValueObjects
{
    /// <summary>
    /// One fax box of a device.
    /// </summary>
    public class BoxValue
    {
        /// <summary>
        /// The device's box number. WC2 getDocList takes a box number as a string and reads it back
        /// with int.Parse.
        /// </summary>
        private readonly int boxNumber;
        private readonly string boxName;
        private readonly string boxOwner;
        /// <summary>
        /// PRIVATE also covers any permission the device reports other than PUBLIC.
        /// </summary>
        private readonly BoxSecurity boxPermission;
        private readonly PasswordRequired boxPasswordRequired;

        public BoxValue(int boxNumber, string boxName, string boxOwner, BoxSecurity boxPermission, PasswordRequired boxPasswordRequired)
        {
            this.boxNumber = boxNumber;
            this.boxName = boxName;
            this.boxOwner = boxOwner;
            this.boxPermission = boxPermission;
            this.boxPasswordRequired = boxPasswordRequired;
        }

        public int BoxNumber
        {
            get { return boxNumber; }
        }

        public string BoxName
        {
            get { return boxName; }
        }

        public string BoxOwner
        {
            get { return boxOwner; }
        }

        public BoxSecurity BoxPermission
        {
            get { return boxPermission; }
        }

        public PasswordRequired BoxPasswordRequired
        {
            get { return boxPasswordRequired; }
        }
    }
}
