using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Criteria used by the inventory report to search for details.
    /// </summary>
    [XmlRoot]
    public class InventoryLocationCriteria
        : Criteria
    {
        /// <summary>
        /// List of locations
        /// </summary>
        [XmlElement]
        public List<Guid> Locations { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public InventoryLocationCriteria()
        {
            // Starts with an empty list so callers and XML deserialization can add to it without a
            // null check.
            Locations = new List<Guid>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="locations">List of locations</param>
        public InventoryLocationCriteria(List<Guid> locations)
        {
            // The given list is stored as passed, so later changes by the caller are seen here,
            // and a null argument leaves Locations null.
            Locations = locations;
        }
    }
}
