using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Sentinel.Common.XmlBusinessObjects.CustomField;
using System;
using sentinelCustomField = Lantedor.Sentinel.Common.XmlBusinessObjects.CustomField.XmlCustomField;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// Item that has a value assigned to it.
    /// </summary>
    public abstract class TypedFieldItemValueBase : TypedFieldItem
    {
        public abstract void SetValue(sentinelCustomField.ColumnKeyPair keyPair);
        public abstract void SetValue(object value);
        protected abstract void GetValue(ref sentinelCustomField.ColumnKeyPair keyPair);
        protected TypedFieldItemValueBase(Guid guidValue, CustomFieldType type) : base(guidValue, type)
        { }

        /// <summary>
        /// Gets the value as a column key pair.
        /// </summary>
        /// <returns>ColumnKeyPair.</returns>
        public sentinelCustomField.ColumnKeyPair ToColumnKeyPair()
        {
            // Identity fields are filled here, then the subclass adds only its own value through
            // GetValue.
            var keyPair = new sentinelCustomField.ColumnKeyPair
            {
                CustomFieldGuid = GuidValue,
                CustomFieldType = Type,
                CustomFieldHasDefaultValueList = HasDefaultValueList
            };

            GetValue(ref keyPair);
            return keyPair;
        }

        /// <summary>
        /// Check if the typed field item has valid value.
        /// </summary>
        /// <returns>True if the value is valid. False if not.</returns>
        public virtual bool IsValueValid()
        {
            // Subclasses tighten this with extra checks, for example a mandatory date rejecting
            // MinValue.
            return IsValid;
        }

        /// <inheritdoc />
        public override ITypedFieldRange ToTypedFieldRange()
        {
            // Built from the same key pair as ToColumnKeyPair, so the range and the stored value
            // always agree.
            return ToColumnKeyPair().ToCustomFieldRange();
        }
    }
}
