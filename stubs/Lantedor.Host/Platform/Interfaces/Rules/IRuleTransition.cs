// Stand-in for the host's rule transition contract.
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Rules
{
    public interface IRuleTransition
    {
        IList<IRuleCondition> Conditions { get; }
        IList<IRulePostCondition> PostConditions { get; }
    }
}
