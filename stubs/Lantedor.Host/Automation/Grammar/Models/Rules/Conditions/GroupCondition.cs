// Stand-in for the host's rule grammar model: a condition in parentheses.
namespace Lantedor.Automation.Grammar.Models.Rules.Conditions
{
    public class GroupCondition : ICondition
    {
        public GroupCondition(ICondition inner)
        {
            Inner = inner;
        }

        public ICondition Inner { get; }
    }
}
