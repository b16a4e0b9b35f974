// Stand-in for the host platform's condition on one custom field (a value or a range) as a query takes it.
namespace Lantedor.Sentinel.Common.Interfaces.CustomFields
{
    public interface ICustomFieldRange
    {
    }
}
