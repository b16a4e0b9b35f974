using System.Xml.Serialization;

using Lantedor.Sentinel.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Criteria object defined by the plugin to filter data.
    /// </summary>
    [XmlRoot]
    public class CustomFilterCriteria : Criteria
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets a custom value that represent the custom filter's criteria.
        /// </summary>
        [XmlAttribute]
        public string Value { get; set; }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Creates a new empty instance of custom filter criteria.
        /// </summary>
        public CustomFilterCriteria()
        {
        }

        /// <summary>
        /// Creates a new instance of custom filter criteria that uses the specified criteria value.
        /// </summary>
        /// <param name="value">A custom filter value.</param>
        public CustomFilterCriteria(string value)
        {
            // Only the owning plugin interprets this string. A null value leaves the attribute out
            // of the XML.
            Value = value;
        }

        #endregion Constructors
    }
}
