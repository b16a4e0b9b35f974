using System;
using System.Xml.Serialization;

using Lantedor.Platform.Common.Core.CustomFields;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Sentinel.Common.XmlBusinessObjects.CustomField;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Custom Field Criterion class that uses a single value for filtering.
    /// </summary>
    [XmlRoot]
    public class ValueCriterion : CustomFieldCriterionBase
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the column key pair object which links the custom field column to the selected custom field value.
        /// </summary>
        [XmlElement]
        public XmlCustomField.ColumnKeyPair Value { get; set; }

        /// <summary>
        /// Gets the Custom Field criterion type.
        /// </summary>
        [XmlIgnore]
        public override CriterionType CriterionType
        {
            get { return CriterionType.Value; }
        }

        [XmlAttribute]
        public override Guid CustomFieldGuid
        {
            // With no Value there is nowhere to keep the guid, so Guid.Empty is reported. The guid
            // is always the one stored on Value.
            get { return Value == null ? Guid.Empty : Value.CustomFieldGuid; }
            set
            {
                // When Value is null the assigned guid is dropped, not kept. XmlSerializer reads
                // attributes before child elements, so on load this attribute arrives while Value
                // is still null. The guid that survives comes from the deserialized Value element.
                if (Value != null)
                {
                    Value.CustomFieldGuid = value;
                }
            }
        }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Initializes an empty value criterion.
        /// </summary>
        public ValueCriterion()
        {
            // A criterion built this way has no guid, GetSummary returns null, and
            // ToCustomFieldRange returns null until Value is assigned.
            Value = null;
        }


        /// <summary>
        /// Initializes a value criterion with the specified value custom field pair
        /// </summary>
        /// <param name="keypairValue">Represents a custom field value in the column.</param>
        public ValueCriterion(XmlCustomField.ColumnKeyPair keypairValue)
        {
            Value = keypairValue;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Get a short label summarizing the filtering done by this column.
        /// </summary>
        /// <param name="proxy">The <see cref="IDatastoreProxy"/> for communication with the Directory's database</param>
        /// <returns>A short label summarizing the filtering done by this column.</returns>
        public override string GetSummary(IDatastoreProxy proxy)
        {
            // Returns null rather than an empty string when the field cannot be found or the value
            // converts to an empty string. Callers must handle null.
            var customField = CustomFieldHelper.GetCustomField(proxy, CustomFieldGuid);
            if (customField != null && Value != null)
            {
                var value = CustomFieldHelper.ConvertValueToString(proxy, Value.Value, customField.ValueType);
                if (!string.IsNullOrEmpty(value))
                {
                    return string.Format("{0} = {1}", customField.FieldName, value);
                }
            }

            return null;
        }

        /// <summary>
        /// Set the value contained in a criterion.
        /// </summary>
        /// <param name="newValue">The new value</param>
        /// <returns>A criterion with the proper value</returns>
        public override ICustomFieldCriterion SetValue(ICustomFieldCriterion newValue)
        {
            // A criterion of another type casts to null. This instance is then returned unchanged.
            return SetValue(newValue as ValueCriterion);
        }

        /// <summary>
        /// Converts the criterion to a Custom Field Range.
        /// </summary>
        /// <returns>The orginial custom field range.</returns>
        public override ICustomFieldRange ToCustomFieldRange()
        {
            return Value == null
                ? null
                : Value.ToCustomFieldRange();
        }

        /// <summary>
        /// Set the value contained in a criterion.
        /// </summary>
        /// <param name="newValue">The new value</param>
        /// <returns>A criterion with the proper value</returns>
        protected virtual ValueCriterion SetValue(ValueCriterion newValue)
        {
            if (newValue != null)
            {
                // This copies the reference, so both criteria share one ColumnKeyPair. Setting
                // CustomFieldGuid on one also changes it on the other.
                Value = newValue.Value;
            }

            // Always returns this, including when newValue is null, so the result can be chained.
            return this;
        }

        #endregion Methods
    }
}
