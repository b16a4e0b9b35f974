// Stand-in for the host platform's range (or value) of a custom field used as a query condition.
namespace Lantedor.Sentinel.Common.Interfaces.CustomFields
{
    public interface ITypedFieldRange
    {
    }
}
