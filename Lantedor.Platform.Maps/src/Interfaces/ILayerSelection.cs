using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Platform.Maps.Interfaces
{
    /// <summary>
    /// This interface allow layers to interact with their parent interface
    /// </summary>
    public interface ILayerSelection
	{
		/// <summary>
		/// Gives layers the datastore proxy and map id of their parent.
		/// </summary>
		IDatastoreProxy Proxy { get; }
		Guid MapId { get; }
		/// <summary>
		/// Both operations can be cancelled through the token.
		/// </summary>
		Task InitializeLayersAsync(CancellationToken token = default);
		Task RestoreLayersAsync(CancellationToken token = default);
	}
}
