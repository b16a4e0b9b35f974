// Stand-in for the host platform's range of one custom field's values, as a query condition.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.CustomFields
{
    public class CustomFieldRange<T> : ICustomFieldRange, ITypedFieldRange
    {
        public CustomFieldRange(Guid customFieldGuid, CustomFieldType dataType)
        {
            CustomFieldGuid = customFieldGuid;
            DataType = dataType;
        }

        public Guid CustomFieldGuid { get; }

        public CustomFieldType DataType { get; }

        public T LowerBound { get; set; }

        public FieldRangeType LowerBoundOperator { get; set; }

        public T UpperBound { get; set; }

        public FieldRangeType UpperBoundOperator { get; set; }
    }
}
