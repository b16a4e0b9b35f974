/*
 * Converts one grammar State into an IRuleState, keeping its name and wrapping each grammar
 * transition in an ExtractedTransition, in source order.
 */
using System.Collections.Generic;
using Lantedor.Automation.Grammar.Models.Rules;
using Lantedor.Platform.Interfaces.Rules;

namespace Lantedor.Platform.Windows.Data.Rules
{
    /// <summary>
    /// This class represents a state found within rule body
    /// </summary>
    public sealed class ExtractedState : IRuleState
    {
        #region Private members

        private readonly List<IRuleTransition> _transitions = new List<IRuleTransition>();

        #endregion

        #region Public properties

        public string Name { get; }

        public IList<IRuleTransition> Transitions => _transitions;
        #endregion

        internal ExtractedState(State state)
        {
            Name = state.Name;

            // A null Transitions on the source leaves the list empty rather than null, so callers
            // can enumerate Transitions without a null check.
            if (state.Transitions != null)
            {
                foreach (var transition in state.Transitions)
                {
                    _transitions.Add(new ExtractedTransition(transition));
                }
            }
        }
    }
}
