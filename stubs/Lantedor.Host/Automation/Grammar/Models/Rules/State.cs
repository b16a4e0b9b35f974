// Stand-in for the host's rule grammar model: a state and its transitions.
using System.Collections.Generic;
using Lantedor.Automation.Grammar.Models.Rules.Transitions;

namespace Lantedor.Automation.Grammar.Models.Rules
{
    public class State
    {
        public State(string name, IList<Transition> transitions)
        {
            Name = name;
            Transitions = transitions;
        }

        public string Name { get; }

        public IList<Transition> Transitions { get; }
    }
}
