using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// A criteria holding a list of picked items, e.g. the names a generic list filter selected.
    /// </summary>
    [XmlRoot]
    public class GenericListFilterCriteria<T> : Criteria
    {
        /// <summary>
        /// Gets the items stored in the criteria.
        /// </summary>
        [XmlElement]
        public List<T> Value { get; } = new List<T>();

        /// <summary>
        /// Gets the list of items contained in this criteria.
        /// </summary>
        [XmlIgnore]
        public IList ItemsList => Value;

        /// <summary>
        /// Adds an item to the criteria.
        /// </summary>
        /// <param name="item">The item.</param>
        public void AddItem(T item)
        {
            Value.Add(item);
        }
    }
}
