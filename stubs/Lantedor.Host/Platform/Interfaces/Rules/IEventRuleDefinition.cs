// Stand-in for the host's event rule definition contract.
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Rules
{
    public interface IEventRuleDefinition : IRuleDefinition
    {
        IList<IRuleCondition> InitialConditions { get; }
        IList<IRulePostCondition> PostConditions { get; }
        IEnumerable<Guid> Triggers { get; }
        IList<IRuleState> States { get; }
        IList<Guid> ExtractEntities();
        bool HasValidSourceConditions();
    }
}
