using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Windows.Data.Criterias;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Criteria used to filter only on a specified data type
    /// </summary>
    [XmlRoot]
    public class DataTypeCriteria : Criteria, IEquatable<DataTypeCriteria>
    {
        /// <summary>
        /// Gets or sets the data type to filter on
        /// </summary>
        [XmlElement]
        public List<Guid> DataTypes { get; set; }

        public DataTypeCriteria()
        {
            DataTypes = new List<Guid>();
        }

        /// <summary>
        /// Shares the source's list instead of copying it, so later changes to either list show in
        /// both.
        /// </summary>
        public DataTypeCriteria(DataTypeCriteria value)
        {
            DataTypes = value.DataTypes;
        }

        public static CriteriaSummary BuildSummaryFromEntities(IDatastoreProxy proxy, IList<Guid> dataTypes)
        {
            // The null-conditional chain only covers a null Registrations; a null dataTypes
            // argument would throw inside the Where.
            var registrationNames = proxy.CorrelationManager.Registrations?
                                                            .Where(reg => dataTypes.Contains(reg.DataType))?
                                                            .Select(reg => reg.DataTypeName)?
                                                            .ToList()
                                                            ?? new List<string>();
            // Names are sorted so the summary text does not depend on registration order, e.g.
            // "Alarms, Doors".
            registrationNames.Sort();
            return new CriteriaSummary(null, string.Join(", ", registrationNames));
        }

        public override void InitializeFromFields(IDatastoreProxy proxy, string fieldName, object value, Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection fields)
        {
            base.InitializeFromFields(proxy, fieldName, value, fields);
        }

        #region IEquatable<DataTypeCriteria> implementation
        /// <summary>
        /// Compares the lists as sets of the same size, whatever the order: {A, B} equals {B, A},
        /// {A} does not equal {A, B}.
        /// </summary>
        public bool Equals(DataTypeCriteria other)
        {
            if (other is not null && DataTypes.Count == other.DataTypes.Count && DataTypes.All(x => other.DataTypes.Contains(x)))
            {
                return true;
            }
            return false;
        }
        #endregion IEquatable<DataTypeCriteria> implementation

        /// <summary>
        /// Obtain the summary of the current criteria, using the right parameters based on criteria's parameter type.
        /// </summary>
        public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
        {
            if (DataTypes is not null)
            {
                var summary = BuildSummaryFromEntities(proxy, DataTypes);
                // BuildSummaryFromEntities always returns a new summary, so with a non-null list
                // the base summary is never used.
                if (summary is not null)
                {
                    return summary;
                }
            }
            return base.GetSummary(proxy);
        }
    }
}
