// Stand-in for the host's rule grammar logical operators.
namespace Lantedor.Automation.Grammar.Models.Rules.Enums
{
    public enum LogicalOperator
    {
        None,
        Conjunction,
        Disjunction,
    }
}
