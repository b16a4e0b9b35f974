// Stand-in for the host platform's way a correlation field is shown.
namespace Lantedor.Platform.Common.Enumerations.Correlation
{
    public enum FieldType
    {
        Text,
        Entity
    }
}
