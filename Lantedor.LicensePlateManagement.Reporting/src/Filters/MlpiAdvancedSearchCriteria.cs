using System.Xml.Serialization;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// A criteria class to search for LPRSearch entities for the Mlpi query
    /// </summary>
    [XmlRoot]
    public sealed class MlpiAdvancedSearchCriteria : Criteria
    {
        /// <summary>
        /// Only query MLPI entities that were manually removed from the inventories
        /// </summary>
        [XmlAttribute]
        public bool QueryManuallyRemovedOnly { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public MlpiAdvancedSearchCriteria()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="queryManuallyRemovedOnly">Only query MLPI entities that were manually removed from the inventories</param>
        public MlpiAdvancedSearchCriteria(bool queryManuallyRemovedOnly)
        {
            // When true, the search is limited to MLPI entities that were manually removed from
            // inventories.
            QueryManuallyRemovedOnly = queryManuallyRemovedOnly;
        }
    }
}
