// Stand-in for the host's search parameter comparisons.
namespace Lantedor.Synergis.Common.Enumerations.Correlation
{
    public enum ParameterComparison
    {
        None = 0,
        Equal,
        NotEqual,
        LessThan,
        LessThanOrEq,
        GreaterThan,
        GreaterThanOrEq,
        Contains,
        NotContains,
        Like,
    }
}
