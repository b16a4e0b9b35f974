// Stand-in for the host's correlation manager of the datastore proxy.
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Correlation
{
    public interface ICorrelationManager
    {
        IList<IDataSourceRegistration> Registrations { get; }
    }
}
