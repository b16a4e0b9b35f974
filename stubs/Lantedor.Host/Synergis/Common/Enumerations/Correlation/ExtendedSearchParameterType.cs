// Stand-in for the host platform's value types of correlation search parameters.
namespace Lantedor.Synergis.Common.Enumerations.Correlation
{
    public enum ExtendedSearchParameterType
    {
        String,
        Integer,
        Category,
        EntityCollection,
        Unknown = 0,
        Boolean,
        Byte,
        Short,
        Long,
        Double,
        RadiusM,
        RegionOption,
        TimeRangeOption,

        Bool = Boolean,
        BoolOption = Boolean,
        IntOption = Integer,
        StringOption = String,
        Entity = EntityCollection,
        Radius = RadiusM,
        CategoryOption = Category,
    }
}
