// Stand-in for the host's rule grammar operators (Lantedor.Automation.Grammar).
namespace Lantedor.Automation.Grammar
{
    public enum Operator
    {
        Equal,
        NotEqual,
        RelationalEqual,
        Less,
        LessOrEqual,
        Greater,
        GreaterOrEqual,
        BeginWith,
        EndWith,
        Like,
        Contains,
        NotContains,
        ContainsAsCategory,
        NotContainsAsCategory,
        ContainsAsStrings,
        In,
        NotIn,
        InAnyOf,
        NotInAnyOf,
        IsContainedIn,
        NotContainsIn,
        Null,
        NotNull,
        Within,
        NotWithin,
    }
}
