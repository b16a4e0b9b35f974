// Stand-in for the host platform's correlation field value (a value the correlation engine carries in a field).
namespace Lantedor.Platform.Interfaces.Correlation
{
    public interface IFieldValue
    {
        object Value { get; }
    }
}
