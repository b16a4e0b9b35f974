using System;
using System.Xml.Serialization;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// A custom field criterion.
    /// </summary>
    [XmlInclude(typeof(ValueCriterion))]
    [XmlInclude(typeof(RangeCriterion))]
    [XmlInclude(typeof(DateTimeRangeCriterion))]
    public abstract class CustomFieldCriterionBase : ICustomFieldCriterion
    {
        /// <summary>
        /// Gets the criterion type.
        /// </summary>
        [XmlIgnore]
        public abstract CriterionType CriterionType { get; }

        /// <summary>
        /// Gets the GUID of the custom field that is being used in this criteria.
        /// </summary>
        [XmlAttribute]
        public abstract Guid CustomFieldGuid { get; set; }

        /// <summary>
        /// Converts the criterion to a custom field range.
        /// </summary>
        /// <returns>The custom field range.</returns>
        public abstract ICustomFieldRange ToCustomFieldRange();
        
        /// <summary>
        /// Sets the value of the criterion.
        /// </summary>
        /// <param name="newValue">The new value to set on the criterion.</param>
        /// <returns>The clone of the new value set on the criterion.</returns>
        public abstract ICustomFieldCriterion SetValue(ICustomFieldCriterion newValue);

        /// <summary>
        /// The summary to be displayed in the Badge Display located above the report.
        /// </summary>
        /// <returns>The summary.</returns>
        public abstract string GetSummary(IDatastoreProxy proxy);
    }
}
