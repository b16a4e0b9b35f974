using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// A criteria of EnumCriteria Type.
    /// </summary>
    [XmlRoot]
    public class EnumCriteria<T> : EnumCriteriaBase where T : IConvertible
    {
        /// <summary>
        /// When overriden in a derived class, gets the list of items contained in this criteria.
        /// </summary>
        [XmlIgnore]
        public override IList ItemsList => Value.ToList();

        /// <summary>
        /// Gets the Enum Values Stored in the Criteria
        /// </summary>
        [XmlElement]
        public System.Collections.Generic.List<T> Value { get; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public EnumCriteria()
        {
            Value = new System.Collections.Generic.List<T>();
        }

        /// <summary>
        /// Determines if the criteria contains the given value
        /// </summary>
        /// <param name="value">Value to test</param>
        /// <returns>True if the criteria contains the value, false if not.</returns>
        public bool Contains(T value)
        {
            return Value.Contains(value);
        }

        /// <summary>
        /// Add an item (enum) to the collection
        /// </summary>
        /// <param name="item"></param>
        public override void AddItem(object item)
        {
            // Ignores values of other types and duplicates, so Value stays a set of T enum values.
            if (item is T && item is Enum && !Value.Contains((T)item))
            {
                Value.Add((T)item);
            }
        }

        /// <summary>
        /// When overriden in a derived class, gets summary information about this criteria.
        /// </summary>
        /// <param name="proxy">Proxy.</param>
        /// <returns>A summary object.</returns>
        public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
        {
            if (Value.Count == 0)
            {
                // An empty list falls back to the base summary.
                return base.GetSummary(proxy);
            }

            return GetSummaryFromValueNames();
        }

        /// <summary>
        /// Remove an item (enum) from the collection
        /// </summary>
        /// <param name="item"></param>
        public override void RemoveItem(object item)
        {
            if (item is T && item is Enum && Value.Contains((T)item))
            {
                Value.Remove((T)item);
            }
        }

        /// <summary>
        /// Gets the summary of the criteria
        /// </summary>
        /// <returns></returns>
        private CriteriaSummary GetSummaryFromValueNames()
        {
            List<string> names = new List<string>();
            IList<T> enumerations = new List<T>();

            foreach (T value in Value)
            {
                // Repeated values are named once; values with no enumeration attribute are
                // skipped.
                if (!enumerations.Contains(value))
                {
                    EnumerationAttribute attribute = (value as Enum).GetEnumerationAttribute();
                    if (attribute != null)
                    {
                        string itemValue = Sentinel.Resources.TLanguage.GetString(attribute.ResourceId);
                        enumerations.Add(value);
                        names.Add(itemValue);
                    }
                }
            }


            // Names are sorted by display text, so the summary order does not follow Value's
            // order.
            names.Sort();

            return new CriteriaSummary(null, string.Join(", ", names));
        }
    }
}
