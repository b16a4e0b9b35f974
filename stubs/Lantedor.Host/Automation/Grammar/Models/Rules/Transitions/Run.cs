// Stand-in for the host's rule grammar model: one awaited event of an event transition and its conditions.
using System.Collections.Generic;
using Lantedor.Automation.Grammar.Models.Rules.Conditions;

namespace Lantedor.Automation.Grammar.Models.Rules.Transitions
{
    public class Run
    {
        public Run(IList<ICondition> conditions)
        {
            Conditions = conditions;
        }

        public IList<ICondition> Conditions { get; }
    }
}
