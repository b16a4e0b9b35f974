// Stand-in for the host platform's kinds of value a custom field holds.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum CustomFieldValueType : byte
    {
        Entity,
        Embedded,
    }
}
