using System.Xml.Serialization;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Criteria to filter vehicle maker
    /// </summary>
    [XmlRoot]
    public class VehicleMakerCriteria : Lantedor.Synergis.Windows.Data.Criterias.Criteria
    {
        /// <summary>
        /// Gets or sets the vehicle maker
        /// </summary>
        [XmlAttribute]
        public string Makers { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VehicleMakerCriteria"/> class
        /// </summary>
        public VehicleMakerCriteria() : base()
        {
        }

        /// <inheritdoc/>
        public override void InitializeFromFields(IDatastoreProxy proxy, string fieldName, object value, FieldsCollection fields)
        {
            // This only forwards to the base, so Makers is not filled from the fields here and
            // comes only from the filter or deserialization.
            base.InitializeFromFields(proxy, fieldName, value, fields);
        }
    }
}
