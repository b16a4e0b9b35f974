// Stand-in for the host platform's entity of a single sign-on endpoint (an address an identity provider answers on) (Lantedor.Platform.Interfaces.DatastoreProxy.Entities.IBOEndpoint).
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Interfaces.DatastoreProxy.Entities
{
    public interface IBOEndpoint : IBOEntity
    {
        /// <summary>The endpoint's address as it was last saved.</summary>
        string OriginalEndpointString { get; }
    }
}
