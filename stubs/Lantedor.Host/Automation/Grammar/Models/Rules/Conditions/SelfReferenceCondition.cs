// Stand-in for the host's rule grammar model: a field compared with a field of the rule's first event (init[n][field]).
namespace Lantedor.Automation.Grammar.Models.Rules.Conditions
{
    public class SelfReferenceCondition : ICondition
    {
        public SelfReferenceCondition(FieldName left, Operator @operator, int index, FieldName right)
        {
            Left = left;
            Operator = @operator;
            Index = index;
            Right = right;
        }

        public FieldName Left { get; }

        public Operator Operator { get; }

        /// <summary>Which of the initial events the right side reads.</summary>
        public int Index { get; }

        public FieldName Right { get; }
    }
}
