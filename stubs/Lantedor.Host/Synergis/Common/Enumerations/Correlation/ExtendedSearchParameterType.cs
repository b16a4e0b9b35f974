// Stand-in for the host's search parameter value types. The "Option" names of the rule editor name the same
// values as the correlation types (a category term builds a category condition, an entity collection an entity one).
namespace Lantedor.Synergis.Common.Enumerations.Correlation
{
    public enum ExtendedSearchParameterType
    {
        Unknown = 0,
        Boolean,
        Byte,
        Short,
        Integer,
        Long,
        Double,
        String,
        EntityCollection,
        RadiusM,
        Category,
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
