// Stand-in for the host's rule condition contract.
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Rules
{
    public interface IRuleCondition
    {
        IDictionary<string, string> Attributes { get; }
        string FieldName { get; }
        OperatorType Operator { get; }
        object Value { get; }
        string Variable { get; }
    }
}
