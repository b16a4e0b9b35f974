using System.Xml.Serialization;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Criteria to filter vehicle color
    /// </summary>
    [XmlRoot]
    public class VehicleColorCriteria : Lantedor.Synergis.Windows.Data.Criterias.Criteria
    {
        /// <summary>
        /// Gets or sets the vehicle colors
        /// </summary>
        [XmlAttribute]
        public string Colors { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VehicleColorCriteria"/> class
        /// </summary>
        public VehicleColorCriteria() : base()
        {
        }

        /// <inheritdoc/>
        public override void InitializeFromFields(IDatastoreProxy proxy, string fieldName, object value, FieldsCollection fields)
        {
            // This only forwards to the base, so Colors is not filled from the fields here and
            // comes only from the filter or deserialization.
            base.InitializeFromFields(proxy, fieldName, value, fields);
        }
    }
}
