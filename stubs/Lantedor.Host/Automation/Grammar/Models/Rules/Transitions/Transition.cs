// Stand-in for the host's rule grammar model: a transition out of a state.
namespace Lantedor.Automation.Grammar.Models.Rules.Transitions
{
    public abstract class Transition
    {
        protected Transition(string target)
        {
            Target = target;
        }

        /// <summary>The state the transition leads to; null stays in the rule's end.</summary>
        public string Target { get; }
    }
}
