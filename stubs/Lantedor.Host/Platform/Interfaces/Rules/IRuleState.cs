// Stand-in for the host's rule state contract.
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Rules
{
    public interface IRuleState
    {
        string Name { get; }
        IList<IRuleTransition> Transitions { get; }
    }
}
