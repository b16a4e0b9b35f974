// Stand-in for the host platform's value of a custom field list type, with its place in the list.
namespace Lantedor.Sentinel.Common.Interfaces.CustomFields
{
    public class CustomFieldTypeValue
    {
        public CustomFieldTypeValue(int index, string value)
        {
            Index = index;
            Value = value;
        }

        public int Index { get; }

        public string Value { get; }
    }
}
