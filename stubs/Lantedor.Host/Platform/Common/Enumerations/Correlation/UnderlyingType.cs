// Stand-in for the host platform's value type of a correlation report column.
namespace Lantedor.Platform.Common.Enumerations.Correlation
{
    public enum UnderlyingType
    {
        String,
        Guid
    }
}
