// Stand-in for the host's licence-plate reporting service (metadata fields of its events).
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.Rules;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.AutoVu
{
    public interface IAutoVuReportingService
    {
        IList<IFieldDescriptor> RetrieveMetadataFields(EventType eventType);
    }
}
