// Stand-in for the host's rule grammar helpers on conditions.
using System.Collections.Generic;
using System.Linq;
using Lantedor.Automation.Grammar.Models.Rules.Enums;

namespace Lantedor.Automation.Grammar.Models.Rules.Conditions
{
    public static class ConditionExtensions
    {
        /// <summary>
        /// The condition as an "or" of "and"s: each item lists the leaf conditions (field, self-reference and
        /// record conditions) that hold together. Groups are opened; "a and (b or c)" gives [a, b] and [a, c].
        /// </summary>
        public static IEnumerable<IEnumerable<ICondition>> ToDisjunctiveNormalForm(this ICondition condition)
        {
            return Dnf(condition).Select(c => (IEnumerable<ICondition>)c).ToList();
        }

        private static List<List<ICondition>> Dnf(ICondition condition)
        {
            switch (condition)
            {
                case null:
                    return new List<List<ICondition>> { new List<ICondition>() };
                case GroupCondition group:
                    return Dnf(group.Inner);
                case LogicalCondition logical when logical.Operator == LogicalOperator.Disjunction:
                    return Dnf(logical.Left).Concat(Dnf(logical.Right)).ToList();
                case LogicalCondition logical:
                    var right = Dnf(logical.Right);
                    return Dnf(logical.Left).SelectMany(l => right.Select(r => l.Concat(r).ToList())).ToList();
                default:
                    return new List<List<ICondition>> { new List<ICondition> { condition } };
            }
        }
    }
}
