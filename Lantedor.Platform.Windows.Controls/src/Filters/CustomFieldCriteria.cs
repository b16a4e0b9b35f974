using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Custom field criteria.
    /// </summary>
    [XmlRoot]
    public sealed class CustomFieldCriteria : Criteria
    {
        /// <summary>
        /// A dictionary of the custom fields, indexed by their GUID.
        /// </summary>
        private readonly Dictionary<Guid, CustomFieldCriterionBase> m_mapCustomFields = new Dictionary<Guid, CustomFieldCriterionBase>();

        /// <summary>
        /// Gets the list of the criteria used, not the actual field type value being sent to the sql queries.
        /// </summary>
        [XmlElement]
        public List<CustomFieldCriterionBase> Values { get; }

        /// <summary>
        /// Gets or sets the specified custom field based on it's guid.
        /// </summary>
        [XmlIgnore]
        public CustomFieldCriterionBase this[Guid guid]
        {
            // Reading a GUID that was never added throws KeyNotFoundException.
            get
            {
                SyncMap();
                return m_mapCustomFields[guid];
            }

            set
            {
                // Setting an unknown GUID is silently ignored; use Add to introduce a new field.
                SyncMap();
                if (m_mapCustomFields.ContainsKey(guid))
                {
                    m_mapCustomFields[guid] = value;

                    // The dictionary and Values must stay in step, so the list entry holding the
                    // same GUID is replaced in place to keep its order.
                    for (int i = 0; i < Values.Count; i++)
                    {
                        if (Values[i].CustomFieldGuid == guid)
                        {
                            Values[i] = value;
                            return;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets the actual filters values, this is the set being used in sql queries.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<ICustomFieldRange> FilterValues
        {
            // A new list is built on each read, so relative date ranges are recomputed against the
            // current time every time.
            get
            {
                var values = new List<ICustomFieldRange>();
                foreach (var v in Values)
                {
                    values.Add(v.ToCustomFieldRange());
                }

                return values;
            }
        }

        /// <summary>
        /// Constructor for serialization.
        /// </summary>
        public CustomFieldCriteria()
            : this(null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        public CustomFieldCriteria(IEnumerable<CustomFieldCriterionBase> criteria)
        {
            Values = new List<CustomFieldCriterionBase>();

            if (criteria != null)
            {
                foreach (var c in criteria)
                {
                    // Criteria with an empty GUID are dropped; a duplicate GUID makes Add throw.
                    if (c.CustomFieldGuid != Guid.Empty)
                        Add(c);
                }
            }
        }

        /// <summary>
        /// Adds the specified custom field.
        /// </summary>
        /// <param name="customField">The custom field.</param>
        public void Add(CustomFieldCriterionBase customField)
        {
            // Dictionary.Add throws on a duplicate GUID before the list is touched, so the two
            // collections never diverge.
            SyncMap();
            m_mapCustomFields.Add(customField.CustomFieldGuid, customField);
            Values.Add(customField);
        }

        /// <summary>
        /// Removes the specified custom field.
        /// </summary>
        /// <param name="customField">The custom field.</param>
        public void Remove(CustomFieldCriterionBase customField)
        {
            SyncMap();
            if (m_mapCustomFields.ContainsKey(customField.CustomFieldGuid))
            {
                m_mapCustomFields.Remove(customField.CustomFieldGuid);
                // The list removal uses reference equality, so a different instance with the same
                // GUID leaves the list entry behind while the map entry goes.
                Values.Remove(customField);
            }
        }

        /// <summary>
        /// Clears all the criteria.
        /// </summary>
        public void ClearAll()
        {
            m_mapCustomFields.Clear();
            Values.Clear();
        }

        /// <summary>
        /// Rebuilds the GUID map from Values when the list was filled directly, as by XML deserialization.
        /// </summary>
        private void SyncMap()
        {
            if (m_mapCustomFields.Count == Values.Count)
                return;

            m_mapCustomFields.Clear();
            foreach (var v in Values)
                m_mapCustomFields[v.CustomFieldGuid] = v;
        }

        public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
        {
            if (Values != null)
            {
                var strBuilder = new StringBuilder();
                foreach (var field in Values)
                {
                    var summary = field.GetSummary(proxy);
                    // Criteria returning null or empty, such as range criteria, are left out of
                    // the summary.
                    if (!string.IsNullOrEmpty(summary))
                        strBuilder.AppendFormat("{0}, ", summary);
                }

                // Also remove the last ", " if there was any other fields added.
                if (strBuilder.Length > 2)
                    strBuilder = strBuilder.Remove(strBuilder.Length - 2, 2);

                // With every summary empty the text is an empty string, not the base summary.
                return new CriteriaSummary(null, strBuilder.ToString());
            }

            return base.GetSummary(proxy);
        }
    }
}
