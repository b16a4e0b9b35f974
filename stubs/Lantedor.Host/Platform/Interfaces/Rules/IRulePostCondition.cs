// Stand-in for the host's rule post-condition contract (count of records matching conditions).
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Rules
{
    public interface IRulePostCondition
    {
        LogicalOperatorType BindingOperator { get; }
        IList<IRuleCondition> Conditions { get; }
        int Count { get; }
        OperatorType Operator { get; }
        Guid RecordType { get; }
    }
}
