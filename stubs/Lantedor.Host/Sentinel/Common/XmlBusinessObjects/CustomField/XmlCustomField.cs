// Stand-in for the host platform's Lantedor.Sentinel.Common.XmlBusinessObjects.CustomField.XmlCustomField: a custom field as stored in an
// entity's XML; ColumnKeyPair is one field's value, kept in the slot its type uses.
using System;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.CustomField
{
    public class XmlCustomField
    {
        public class ColumnKeyPair
        {
            public Guid CustomFieldGuid { get; set; }

            public CustomFieldType CustomFieldType { get; set; }

            public bool CustomFieldHasDefaultValueList { get; set; }

            public string StringValue { get; set; }

            public int Int32Value { get; set; }

            public double DoubleValue { get; set; }

            public bool BooleanValue { get; set; }

            public DateTime DateValue { get; set; }

            public DateTime DateTimeValue { get; set; }

            public Guid GuidValue { get; set; }

            public Guid ImageValue { get; set; }

            /// <summary>The value in the slot of the field's type.</summary>
            public object Value
            {
                get
                {
                    switch (CustomFieldType)
                    {
                        case CustomFieldType.Integer:
                        case CustomFieldType.Int:
                            return Int32Value;
                        case CustomFieldType.Decimal:
                            return DoubleValue;
                        case CustomFieldType.Date:
                            return DateValue;
                        case CustomFieldType.Boolean:
                            return BooleanValue;
                        case CustomFieldType.DateTime:
                            return DateTimeValue;
                        case CustomFieldType.Entity:
                            return GuidValue;
                        case CustomFieldType.Image:
                            return ImageValue;
                        default:
                            return StringValue;
                    }
                }
            }

            /// <summary>The value as a query condition: a range whose both bounds are the value, inclusive.</summary>
            public CustomFieldRange<object> ToCustomFieldRange() => new CustomFieldRange<object>(CustomFieldGuid, CustomFieldType)
            {
                LowerBound = Value, LowerBoundOperator = FieldRangeType.GreaterThanOrEqual,
                UpperBound = Value, UpperBoundOperator = FieldRangeType.LessThanOrEqual,
            };
        }
    }
}
