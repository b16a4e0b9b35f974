// Stand-in for the host's rule grammar model: a transition taken on events, one run per event awaited in turn.
using System.Collections.Generic;

namespace Lantedor.Automation.Grammar.Models.Rules.Transitions
{
    public class EventTransition : Transition
    {
        public EventTransition(IList<Run> runs, string target)
            : base(target)
        {
            Runs = runs;
        }

        public IList<Run> Runs { get; }
    }
}
