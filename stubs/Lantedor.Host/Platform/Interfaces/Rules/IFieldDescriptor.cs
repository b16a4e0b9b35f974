// Stand-in for the host's rule field description contract.
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Enumerations.Correlation;

namespace Lantedor.Platform.Interfaces.Rules
{
    public interface IFieldDescriptor
    {
        OperatorType DefaultOperator { get; }
        string FieldName { get; }
        string MetadataFieldName { get; }
        string DisplayName { get; }
        SmallImage Icon { get; }
        IList<OperatorType> SupportedOperators { get; }
        ExtendedSearchParameterType Type { get; }
    }
}
