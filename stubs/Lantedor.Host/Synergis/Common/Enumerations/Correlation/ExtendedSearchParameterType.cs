// Stand-in for the host platform's value types of correlation search parameters.
namespace Lantedor.Synergis.Common.Enumerations.Correlation
{
    public enum ExtendedSearchParameterType
    {
        String,
        Integer,
        Category,
        EntityCollection
    }
}
