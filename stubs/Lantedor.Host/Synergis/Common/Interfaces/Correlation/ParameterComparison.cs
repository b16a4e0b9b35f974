// Stand-in for the host platform's comparisons a correlation search parameter allows.
namespace Lantedor.Synergis.Common.Interfaces.Correlation
{
    public enum ParameterComparison
    {
        Equal,
        GreaterThanOrEqual,
        BeginsWith
    }
}
