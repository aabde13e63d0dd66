using System.Collections.Generic;

namespace Fenvevo.Device.Services.DeviceSettings
{
    /// <summary>
    /// A property whose values (ValuesPropertyId) and/or access (PropertyAccessID) FlowController
    /// loads from the device. An id left at 0 is not loaded.
    /// </summary>
    public class ListPropertyEntity : PropertyEntity
    {
        private readonly int id;
        private List<string> values;

        /// <param name="id">The entity's own property id; -1 for none.</param>
        public ListPropertyEntity(int id)
        {
            this.id = id;
        }

        public int ValuesPropertyId { get; set; }

        public int PropertyAccessID { get; set; }

        /// <summary>
        /// The device's value of ValuesPropertyId as a one-item list; null when the device does not
        /// have the property.
        /// </summary>
        public List<string> Values
        {
            get { return values; }
            internal set { values = value; }
        }
    }
}
