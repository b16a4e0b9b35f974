// Stand-in for the host's rule grammar model: a rule, its states in the order written.
using System.Collections.Generic;

namespace Lantedor.Automation.Grammar.Models.Rules
{
    public class Rule
    {
        public Rule(string name, IList<State> states)
        {
            Name = name;
            States = states;
        }

        public string Name { get; }

        public IList<State> States { get; }
    }
}
