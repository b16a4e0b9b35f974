// Stand-in for the host platform's operator of one bound of a custom-field range (the code names the inclusive ones two ways).
namespace Lantedor.Sentinel.Common.Interfaces.CustomFields
{
    public enum FieldRangeType
    {
        None,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        GreaterThanOrEquals = GreaterThanOrEqual,
        LessThanOrEquals = LessThanOrEqual,
    }
}
