// Stand-in for the host's rule grammar model: the rules a text holds.
using System.Collections.Generic;

namespace Lantedor.Automation.Grammar.Models.Rules
{
    public class RuleSet
    {
        public RuleSet(IList<Rule> rules)
        {
            Rules = rules;
        }

        public IList<Rule> Rules { get; }
    }
}
