// Stand-in for the host's correlation manager of the datastore proxy.
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Correlation
{
    public interface ICorrelationManager
    {
        IList<IDataSourceRegistration> Registrations { get; }

        /// <summary>Whether the user may see the data of that data type.</summary>
        bool HasAccessToDataType(System.Guid dataType);

        /// <summary>Raised when data sources are registered or unregistered.</summary>
        event System.EventHandler RegistrationsChanged;
    }
}
