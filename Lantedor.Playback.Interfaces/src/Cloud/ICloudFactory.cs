using System.Collections.Generic;
using System.Threading;

namespace Lantedor.Playback.Interfaces.Cloud
{
    /// <summary>
    ///  Allows conveniently building ICloudService specified by type T (See <see cref="Lantedor.Playback.Agents.Clients.ExpiringItemAccessorFactory.Build"/>)
    /// </summary>
    public interface ICloudFactory<T> : ICloudFactory where T : ICloudService
    {
        /// <summary>
        /// Reads the parameters to build a T service
        /// <exception cref="CloudException">Whenever a required parameter is missing/-or null</exception>
        /// </summary>
        T Build(IDictionary<string, object> parameters, CancellationToken ct = default);

        /// <summary>
        /// Provides default set of parameters required to build a T service (see parameter name in param)
        /// </summary>
        IDictionary<string, object> DefaultParameters { get; }
    }
}
