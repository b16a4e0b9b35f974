using System.Xml.Serialization;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Criteria to filter vehicle type
    /// </summary>
    [XmlRoot]
    public class VehicleTypeCriteria : Lantedor.Synergis.Windows.Data.Criterias.Criteria
    {
        /// <summary>
        /// Gets or sets the vehicle types
        /// </summary>
        [XmlAttribute]
        public string Types { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VehicleTypeCriteria"/> class
        /// </summary>
        public VehicleTypeCriteria() : base()
        {
        }

        /// <inheritdoc/>
        public override void InitializeFromFields(IDatastoreProxy proxy, string fieldName, object value, FieldsCollection fields)
        {
            // This only forwards to the base, so Types is not filled from the fields here and
            // comes only from the filter or deserialization.
            base.InitializeFromFields(proxy, fieldName, value, fields);
        }
    }
}
