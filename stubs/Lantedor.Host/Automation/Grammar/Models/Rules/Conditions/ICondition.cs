// Stand-in for the host's rule grammar model: any condition of a rule.
namespace Lantedor.Automation.Grammar.Models.Rules.Conditions
{
    public interface ICondition
    {
    }
}
