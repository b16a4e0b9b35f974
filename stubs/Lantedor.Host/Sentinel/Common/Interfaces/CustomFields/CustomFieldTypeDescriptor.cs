// Stand-in for the host platform's description of a custom field's data type: its base type, whether it is one of the
// built-in types, and the values a custom (list) type allows.
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.Common.Interfaces.CustomFields
{
    public class CustomFieldTypeDescriptor
    {
        public CustomFieldTypeDescriptor(CustomFieldType type, bool isDefault, IEnumerable<CustomFieldTypeValue> values)
        {
            Type = type;
            IsDefault = isDefault;
            Values = (values ?? Enumerable.Empty<CustomFieldTypeValue>()).ToList();
        }

        public CustomFieldType Type { get; }

        public bool IsDefault { get; }

        /// <summary>The values of a list type, each with its place in the list.</summary>
        public IList<CustomFieldTypeValue> Values { get; }

        /// <summary>The values in list order.</summary>
        public List<string> SupportedValues => Values.OrderBy(v => v.Index).Select(v => v.Value).ToList();
    }
}
