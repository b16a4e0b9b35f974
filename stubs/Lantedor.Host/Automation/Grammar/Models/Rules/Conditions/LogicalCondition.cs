// Stand-in for the host's rule grammar model: two conditions joined by and / or.
using Lantedor.Automation.Grammar.Models.Rules.Enums;

namespace Lantedor.Automation.Grammar.Models.Rules.Conditions
{
    public class LogicalCondition : ICondition
    {
        public LogicalCondition(ICondition left, LogicalOperator @operator, ICondition right)
        {
            Left = left;
            Operator = @operator;
            Right = right;
        }

        public ICondition Left { get; }

        public LogicalOperator Operator { get; }

        public ICondition Right { get; }
    }
}
