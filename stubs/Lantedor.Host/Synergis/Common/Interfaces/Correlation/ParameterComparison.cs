// Stand-in for the host platform's comparisons a correlation search parameter allows.
namespace Lantedor.Synergis.Common.Interfaces.Correlation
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
        BeginsWith,
        GreaterThanOrEqual = GreaterThanOrEq
    }
}
