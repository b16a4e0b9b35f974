// Stand-in for the host's rule grammar model: a transition taken when a state lasted the given time.
using System;

namespace Lantedor.Automation.Grammar.Models.Rules.Transitions
{
    public class TimeoutTransition : Transition
    {
        public TimeoutTransition(TimeSpan timeout, string target)
            : base(target)
        {
            Timeout = timeout;
        }

        public TimeSpan Timeout { get; }
    }
}
