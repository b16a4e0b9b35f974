// Stand-in for the host's rule operator enumeration (Lantedor.Platform.Interfaces.Rules).
namespace Lantedor.Platform.Interfaces.Rules
{
    public enum OperatorType
    {
        None = 0,
        UnDefined,
        Equal,
        NotEqual,
        LessThan,
        LessThanOrEqual,
        GreaterThan,
        GreaterThanOrEqual,
        BeginsWith,
        EndsWith,
        Like,
        Contains,
        NotContains,
        In,
        NotIn,
        IsNull,
        IsNotNull,
        Within,
        NotWithin,
        IsContainedIn,
        NotContainsIn,

        /// <summary>The count comparisons of post-conditions name the same operators.</summary>
        LessOrEqual = LessThanOrEqual,
        GreaterOrEqual = GreaterThanOrEqual,
    }
}
